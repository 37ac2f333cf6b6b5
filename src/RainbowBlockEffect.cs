/*
 * Shows a pooled effect for a rainbow block that spins, grows and drops while fading. Create,
 * called on a template instance, reuses the first inactive instance in its effectList or clones
 * itself, then copies the block's sprite and plays the rainbow sound if not muted. OnEnable resets
 * the sprite and starts a scale tween and a move tween; Update adds spin and fade and deactivates
 * the effect.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RainbowBlockEffect : MonoBehaviour {
	private const float alphaMoveSpeed = 3 ;
	
	public UISprite sprite;
	public List<RainbowBlockEffect> effectList = new List<RainbowBlockEffect>();
	
	private readonly Vector3 goalScale = new Vector3(140,140,1);
	
	private float alpha = 3;
	
	void Start ()
	{
	}
	
	void OnEnable()
	{
		alpha = 3;
		
		sprite.transform.localPosition = Vector3.zero;
		sprite.transform.localEulerAngles = Vector3.zero;
		sprite.transform.localScale = new Vector3(54,54,1);
		
		Hashtable args = new Hashtable();
		// The sprite is reset to 54×54 and grows to 140×140 over 1.5 seconds, starting slowly and
		// speeding up.
		args.Add( "scale" , goalScale );
		args.Add("islocal", true);
		args.Add("easetype",iTween.EaseType.easeInCirc);
		args.Add("time",1.5f);
		args.Add("oncompletetarget", gameObject);
		args.Add("oncomplete", "ScaleTweenComplete");
		iTween.ScaleTo( sprite.gameObject, args);
		
		                                             
		args = new Hashtable();
		// Drops 500 units and moves 1 unit along negative z within its parent over 1 second, with
		// a slight backward pull at the start.
		args.Add( "position" , sprite.transform.localPosition + new Vector3(0,-500,-1) );
		args.Add("islocal", true);
		args.Add("easetype",iTween.EaseType.easeInBack);
		args.Add("time",1.0f);
		args.Add("oncompletetarget", gameObject);
		iTween.MoveTo( sprite.gameObject, args);

	}
	
	void Update ()
	{
		if( alpha <= -10 )
		{
			gameObject.SetActive(false);
		}
		
		// Spins two full turns per second about z, on top of the tweens.
		sprite.transform.localEulerAngles += Vector3.forward*Time.deltaTime*360*2;
		
		// Alpha starts at 3 and drops 3 per second, so the effect deactivates after about 4.3
		// seconds.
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
	    RainbowBlockEffect temporaryEffect = null;
	   	for( int ii = 0;ii < effectList.Count;ii++ )
	   	{
	   		if( !effectList[ii].gameObject.activeSelf )
	   		{
	   			temporaryEffect = effectList[ii];
	   			break;
	   		}
	   	}
	   	if( temporaryEffect == null )
	   	{
		   	temporaryEffect = Instantiate( this ) as RainbowBlockEffect;
		   	effectList.Add(temporaryEffect);
	   	}
	   	temporaryEffect.transform.parent = transform.parent;
	   	temporaryEffect.transform.localScale = transform.localScale;
	   	temporaryEffect.transform.position = block.transform.position;
	   	temporaryEffect.transform.localPosition += Vector3.back*10 ;
	   	temporaryEffect.sprite.spriteName = block.sprite.spriteName;
	   	temporaryEffect.gameObject.SetActive(true);
	   	if (SaveData.instance.data.muteFlag == false && block.blockManager.rainbowSound.isPlaying == false) {
	   		block.blockManager.rainbowSound.Play();
	   	}
	}
}
