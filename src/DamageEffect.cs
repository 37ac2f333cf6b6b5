/*
 * Shows a pooled hit flash over a block. Create is called on a template instance and reuses an
 * inactive instance from its effectList, or else clones itself. It then places the instance on the
 * block, copies the block's sprite and plays the damage sound. On enable the sprite springs back
 * from a squashed size, while Update fades it and deactivates it so it can be reused.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DamageEffect : MonoBehaviour {
	private const float alphaMoveSpeed = 6 ;
	
	public UISprite sprite;
	public List<DamageEffect> effectList = new List<DamageEffect>();
	
	private readonly Vector2 goalScale = new Vector2(1.4f,0.6f);
	
	private float alpha = 2;
	
	void Start ()
	{
	}
	
	void OnEnable()
	{
		alpha = 2;
		
		sprite.transform.localPosition = Vector3.zero;
		sprite.transform.localEulerAngles = Vector3.zero;
		
		Hashtable args = new Hashtable();
		// The start size is based on the scale Create copied from the block: a 54×54 sprite starts
		// at 75.6×32.4 and bounces back to 54×54 in 0.3 seconds.
		args.Add( "scale" , new Vector3(sprite.transform.localScale.x*goalScale.x,sprite.transform.localScale.y*goalScale.y,sprite.transform.localScale.z) );
		args.Add("islocal", true);
		args.Add("easetype",iTween.EaseType.easeOutBounce);
		args.Add("time",0.3f);
		args.Add("oncompletetarget", gameObject);
		args.Add("oncomplete", "ScaleTweenComplete");
		iTween.ScaleFrom( sprite.gameObject, args);
	}
	
	void Update ()
	{
		// Alpha starts at 2 and drops 6 per second, so the effect deactivates after about 2
		// seconds. The check runs before the decrement, so one more frame is drawn.
		if( alpha <= -10 )
		{
			gameObject.SetActive(false);
		}
		
		alpha -= alphaMoveSpeed*Time.deltaTime;
	    //ダメージエフェクトの透明度を変化させる。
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
	    DamageEffect temporaryEffect = null;
	   	for( int ii = 0;ii < effectList.Count;ii++ )
	   	{
	   		// A destroyed entry compares equal to null, so the whole list is dropped and a fresh
	   		// clone is made below.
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
		   	temporaryEffect = Instantiate( this ) as DamageEffect;
		   	effectList.Add(temporaryEffect);
	   	}
	   	temporaryEffect.transform.parent = transform.parent;
	   	temporaryEffect.transform.localScale = transform.localScale;
	   	temporaryEffect.transform.position = block.transform.position;
	   	temporaryEffect.transform.localPosition += Vector3.back*10 ;
	   	temporaryEffect.sprite.spriteName = block.sprite.spriteName;
	   	temporaryEffect.sprite.transform.localScale = block.sprite.transform.localScale;
	   	temporaryEffect.gameObject.SetActive(true);
	   	// Plays only when sound is not muted and the sound is not already playing, so hits that
	   	// land together do not restart it.
	   	if (SaveData.instance.data.muteFlag == false && block.blockManager.damageSound.isPlaying == false) {
	   		block.blockManager.damageSound.Play();
	   	}
	}
}
