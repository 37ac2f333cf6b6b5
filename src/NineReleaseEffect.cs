/*
 * Shows a pooled burst at a block and plays the bomb sound. Create, called on a template instance,
 * reuses an inactive instance from its effectList or clones itself, then copies the block's sprite
 * and activates it. On enable the sprite is reset to 54×54 and bounces up to 160×160; Update fades
 * it quickly and deactivates it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NineReleaseEffect : MonoBehaviour {
	private const float alphaMoveSpeed = 10 ;
	
	public UISprite sprite;
	public List<NineReleaseEffect> effectList = new List<NineReleaseEffect>();
	
	/// <summary>
	/// Absolute target scale, not a multiplier of the current scale.
	/// </summary>
	private readonly Vector3 goalScale = new Vector3( 160 , 160 ,1);
	
	private float alpha = 5;
	
	void Start ()
	{
	}
	
	void OnEnable()
	{
		alpha = 5;
		
		sprite.transform.localPosition = Vector3.zero;
		sprite.transform.localEulerAngles = Vector3.zero;
		sprite.transform.localScale = new Vector3(54,54,1);
		
		Hashtable args = new Hashtable();
		args.Add( "scale" , goalScale );
		args.Add("islocal", true);
		args.Add("easetype",iTween.EaseType.easeOutBounce);
		args.Add("time",0.3f);
		args.Add("oncompletetarget", gameObject);
		args.Add("oncomplete", "ScaleTweenComplete");
		iTween.ScaleTo( sprite.gameObject, args);
	}
	
	void Update ()
	{
		if( alpha <= -10 )
		{
			gameObject.SetActive(false);
		}
		
		// Alpha starts at 5 and drops 10 per second, so the burst lasts about 1.5 seconds.
		alpha -= alphaMoveSpeed*Time.deltaTime;
	    //エフェクトの透明度を変化させる。
	    sprite.color = new Color( sprite.color.r, sprite.color.g, sprite.color.b, alpha);
	}
	
	void OnDestroy()
	{
		effectList.Remove(this);
	}
	
	void ScaleTweenComplete()
	{
	}
	
	public void Create( Block block)
	{
	    NineReleaseEffect temporaryEffect = null;
	   	for( int ii = 0;ii < effectList.Count;ii++ )
	   	{
	   		if( effectList[ii] == null )
	   		{
	   			effectList.Clear();
	   			break;
	   		}
	   		if( !effectList[ii].gameObject.activeSelf )
	   		{
	   			temporaryEffect = effectList[ii];
	   			break;
	   		}
	   	}
	   	if( temporaryEffect == null )
	   	{
		   	temporaryEffect = Instantiate( this ) as NineReleaseEffect;
		   	effectList.Add(temporaryEffect);
	   	}
	   	temporaryEffect.transform.parent = transform.parent;
	   	temporaryEffect.transform.localScale = transform.localScale;
	   	temporaryEffect.transform.position = block.transform.position;
	   	// Offset along negative local z by alphaMoveSpeed, 10 units.
	   	temporaryEffect.transform.localPosition += Vector3.back * alphaMoveSpeed;
	   	temporaryEffect.sprite.spriteName = block.sprite.spriteName;
	   	temporaryEffect.gameObject.SetActive(true);
	   	// Unlike the other effects, this does not check whether the sound is already playing, so
	   	// each call restarts it unless muted.
	   	if (SaveData.instance.data.muteFlag == false)
	   	{
	   		block.blockManager.bombSound.Play();
	   	}
	}
}
