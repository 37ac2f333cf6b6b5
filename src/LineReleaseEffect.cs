/*
 * Draws a pooled horizontal flash that stretches out from a block while fading. Create, called on
 * a template instance, reuses an inactive instance from its effectList or clones itself, positions
 * it at the block and plays the line-release sound. OnEnable resets the width and fade; Update
 * widens and fades the flash and deactivates it.
 */
using UnityEngine;
using System.Collections.Generic;

public class LineReleaseEffect : MonoBehaviour {
	private const float scaleMoveSpeed = 10 ;
	private const float alphaMoveSpeed = 3 ;
	
	public UISprite sprite;
	public List<LineReleaseEffect> effectList = new List<LineReleaseEffect>();
	private float scaleMoveX;
	
	/// <summary>
	/// Width multiplier on the whole object's x scale; it starts tiny so the flash begins as a thin
	/// line.
	/// </summary>
	private float scaleX = 0.01f;
	
	private float alpha = 2;
	
	void Start ()
	{
	}
	
	void OnEnable()
	{
		alpha = 2;
		
		sprite.transform.localPosition = Vector3.zero;
		sprite.transform.localEulerAngles = Vector3.zero;
		sprite.transform.localScale = new Vector3(54,54,1);
		
		scaleX = 0.01f;
		scaleMoveX = 0;
		transform.localScale = new Vector3( scaleX, 1, 1 );
	}
	
	void Update ()
	{
		if( alpha <= -10 )
		{
			gameObject.SetActive(false);
		}
		

		scaleMoveX += scaleMoveSpeed*Time.deltaTime;
		// The growth speed itself rises by 10 per second, so width grows faster each frame: at 60
		// fps, frame one adds about 0.167 and frame two about 0.333.
		scaleX += scaleMoveX;
		transform.localScale = new Vector3( scaleX, 1, 1 );
		
		// Alpha starts at 2 and drops 3 per second, so the flash deactivates after about 4
		// seconds.
		alpha -= alphaMoveSpeed*Time.deltaTime;
	    //リリースエフェクトの透明度を変化させる。
	    sprite.color = new Color( sprite.color.r, sprite.color.g, sprite.color.b, alpha);
	}
	
	void OnDestroy()
	{
		effectList.Remove(this);
	}
	
	public void Create( Block block)
	{
	    LineReleaseEffect temporaryEffect = null;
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
		   	temporaryEffect = Instantiate( this ) as LineReleaseEffect;
		   	effectList.Add(temporaryEffect);
	   	}
	   	temporaryEffect.transform.parent = transform.parent;
	   	temporaryEffect.transform.localScale = transform.localScale;
	   	temporaryEffect.transform.position = block.transform.position;
	   	// Offset by scaleMoveSpeed, 10 units along negative local z.
	   	temporaryEffect.transform.localPosition += Vector3.back*scaleMoveSpeed ;
	   	temporaryEffect.gameObject.SetActive(true);
	   	if (SaveData.instance.data.muteFlag == false && block.blockManager.lineReleaseSound.isPlaying == false) {
	   		block.blockManager.lineReleaseSound.Play();
	   	}
	}
}
