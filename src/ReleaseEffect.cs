/*
 * Shows a pooled effect with sprite and particles when a block is released; it plays no sound. The
 * static Create caches a template and reuses an inactive pooled instance or clones the template.
 * It then copies the block's sprite, sprite scale and particle material and activates the
 * instance. OnEnable resets the sprite and starts scale, rotation and move tweens; Update fades
 * the sprite and deactivates it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ReleaseEffect : MonoBehaviour {
	private const float alphaMoveSpeed = 6 ;
	
	/// <summary>
	/// Template found on first Create as the first object the search returns, including assets,
	/// then cached for later calls.
	/// </summary>
	public static ReleaseEffect original;
	public UISprite sprite;
	public ParticleSystem particle;
	
	private readonly Vector2 goalScale = new Vector2(1,1);
	
	/// <summary>
	/// Static pool shared by every ReleaseEffect.
	/// </summary>
	public static List<ReleaseEffect> effectList = new List<ReleaseEffect>(); 
	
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
		
		Hashtable args = new Hashtable();
		// goalScale of 1×1 makes the scale target equal to the current sprite scale, 54×54 after
		// the reset above.
		args.Add( "scale" , new Vector3(sprite.transform.localScale.x*goalScale.x,sprite.transform.localScale.y*goalScale.y,sprite.transform.localScale.z) );
		args.Add("islocal", true);
		args.Add("easetype",iTween.EaseType.easeOutBounce);
		args.Add("time",0.3f);
		iTween.ScaleTo( sprite.gameObject, args);
		
		args = new Hashtable();
		// Turns to a random angle between -90 and 90 degrees over 0.3 seconds.
		args.Add("rotation",new Vector3(0,0,Random.Range(-90,90)) );
		args.Add("islocal", true);
		args.Add("easetype",iTween.EaseType.easeInCirc);
		args.Add("time",0.3f);
		iTween.RotateTo( sprite.gameObject, args);
		
		args = new Hashtable();
		// Rises to 10 units above the parent's origin and 1 unit along negative z over 0.7
		// seconds.
		args.Add("position",new Vector3(0,10,-1) );
		args.Add("islocal", true);
		args.Add("easetype",iTween.EaseType.easeOutBack);
		args.Add("time",0.7f);
		iTween.MoveTo( sprite.gameObject, args);
	}
	
	void Update ()
	{
		if( alpha <= -10 )
		{
			gameObject.SetActive(false);
		}
		
		// Alpha starts at 2 and drops 6 per second, so the effect deactivates after about 2
		// seconds.
		alpha -= alphaMoveSpeed*Time.deltaTime;
	    //エフェクトの透明度を変化させる。
	    sprite.color = new Color( sprite.color.r, sprite.color.g, sprite.color.b, alpha);
	}
	
	public static void Create(Block block)
	{
		if( original == null )
		{
			original = FindObjectsOfTypeIncludingAssets(typeof(ReleaseEffect))[0] as ReleaseEffect;
		}
		
	   ReleaseEffect temporaryEffect = null;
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
		   	temporaryEffect = Instantiate( original ) as ReleaseEffect;
		   	effectList.Add(temporaryEffect);
	   	}
	   	temporaryEffect.transform.parent = block.transform.parent;
	   	temporaryEffect.transform.localScale = original.transform.localScale;
	   	temporaryEffect.transform.position = block.transform.position;
	   	// Offset only 3 units along negative local z, less than the 10 used by the other effects.
	   	temporaryEffect.transform.localPosition += Vector3.back*3 ;
	   	temporaryEffect.sprite.spriteName = block.sprite.spriteName;
	   	temporaryEffect.sprite.transform.localScale = block.sprite.transform.localScale;
	   	temporaryEffect.particle.renderer.material = block.particle.renderer.material;
	   	temporaryEffect.gameObject.SetActive(true);
	}
}
