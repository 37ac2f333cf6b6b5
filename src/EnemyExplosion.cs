/*
 * Plays a pooled explosion at a block, with sprite, particles and sound. The static Create finds
 * and caches a template and reuses an inactive pooled instance or clones the template. It then
 * copies the block's sprite, sprite scale and particle material and activates the instance. On
 * enable the sprite grows with a bounce and turns to a random angle; Update lifts it along a
 * curve, fades it and deactivates it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemyExplosion : MonoBehaviour {
	private const float alphaMoveSpeed = 1 ;
	
	/// <summary>
	/// Template cached on first Create from the first object the search returns, including assets.
	/// </summary>
	public static EnemyExplosion original;
	public UISprite sprite;
	public ParticleSystem particle;
	
	public AnimationCurve positionYCurve;
	
	private float timer;
	
	private readonly Vector2 goalScale = new Vector2(2,2);
	
	/// <summary>
	/// Static, so every explosion in play shares one pool.
	/// </summary>
	public static List<EnemyExplosion> effectList = new List<EnemyExplosion>(); 
	
	private float alpha = 5;
	
	void Start ()
	{
	}
	
	void OnEnable()
	{
		alpha = 5;
		timer = 0;
		
		sprite.transform.localPosition = Vector3.zero;
		sprite.transform.localEulerAngles = Vector3.zero;
		
		Hashtable args = new Hashtable();
		// Targets twice the sprite's current scale: 54×54 grows to 108×108 in 0.3 seconds.
		args.Add( "scale" , new Vector3(sprite.transform.localScale.x*goalScale.x,sprite.transform.localScale.y*goalScale.y,sprite.transform.localScale.z) );
		args.Add("islocal", true);
		args.Add("easetype",iTween.EaseType.easeOutBounce);
		args.Add("time",0.3f);
		iTween.ScaleTo( sprite.gameObject, args);
		
		args = new Hashtable();
		args.Add("z",Random.Range(-180,180));
		args.Add("islocal", true);
		args.Add("easetype",iTween.EaseType.easeOutBack);
		args.Add("time",0.3f);
		iTween.RotateTo( sprite.gameObject, args);
	}
	
	void Update ()
	{
		if( alpha <= -10 )
		{
			gameObject.SetActive(false);
		}
		
		timer += Time.deltaTime;
		// The curve value is read as a fraction of 800 units of height: a value of 0.5 puts the
		// sprite 400 units above its parent.
		sprite.transform.localPosition = Vector3.up * positionYCurve.Evaluate(timer)*800;
		// Alpha starts at 5 and drops 1 per second, so the effect lasts about 15 seconds before
		// deactivating.
		alpha -= alphaMoveSpeed*Time.deltaTime;
	    //爆発エフェクトの透明度を変化させる。
	    sprite.color = new Color( sprite.color.r, sprite.color.g, sprite.color.b, alpha);
	}
	
	void OnDestroy()
	{
		effectList.Remove(this);
	}
	
	public static void Create(Block block)
	{
		if( original == null )
		{
			original = FindObjectsOfTypeIncludingAssets(typeof(EnemyExplosion))[0] as EnemyExplosion;
		}
		
	   EnemyExplosion temporaryEffect = null;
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
		   	temporaryEffect = Instantiate( original ) as EnemyExplosion;
		   	effectList.Add(temporaryEffect);
	   	}
	   	temporaryEffect.transform.parent = block.transform.parent;
	   	temporaryEffect.transform.localScale = original.transform.localScale;
	   	temporaryEffect.transform.position = block.transform.position;
	   	temporaryEffect.transform.localPosition += Vector3.back*10 ;
	   	temporaryEffect.sprite.spriteName = block.sprite.spriteName;
	   	temporaryEffect.sprite.transform.localScale = block.sprite.transform.localScale;
	   	// The particles take the block's material so they match the destroyed block.
	   	temporaryEffect.particle.renderer.material = block.particle.renderer.material;
	   	temporaryEffect.gameObject.SetActive(true);
	   	if (SaveData.instance.data.muteFlag == false && block.blockManager.EnemyExplosionSound.isPlaying == false) {
	   		block.blockManager.EnemyExplosionSound.Play();
	   	}
	}
}
