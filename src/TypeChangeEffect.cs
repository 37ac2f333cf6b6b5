/*
 * Shows a pooled effect with sprite and particles when a block changes type. The static Create
 * caches a template and looks up the sprite names for the block's new type, returning with no
 * effect when there are none. Otherwise it reuses an inactive pooled instance or clones the
 * template, sets the sprite and particle material, and activates it. OnEnable shrinks the sprite
 * into place from double size and from a random angle; Update fades it out fast and deactivates
 * it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TypeChangeEffect : MonoBehaviour {
	private const float alphaMoveSpeed = 15 ;
	
	public static TypeChangeEffect original;
	public UISprite sprite;
	public ParticleSystem particle;
	
	private readonly Vector2 goalScale = new Vector2(2,2);
	
	/// <summary>
	/// Static pool shared by every TypeChangeEffect.
	/// </summary>
	public static List<TypeChangeEffect> effectList = new List<TypeChangeEffect>(); 
	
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
		// ScaleFrom starts at twice the reset size and settles back: from 108×108 down to 54×54 in
		// 0.3 seconds.
		args.Add( "scale" , new Vector3(sprite.transform.localScale.x*goalScale.x,sprite.transform.localScale.y*goalScale.y,sprite.transform.localScale.z) );
		args.Add("islocal", true);
		args.Add("easetype",iTween.EaseType.easeInCirc);
		args.Add("time",0.3f);
		iTween.ScaleFrom( sprite.gameObject, args);
		
		args = new Hashtable();
		args.Add("z",Random.Range(-180,180));
		args.Add("islocal", true);
		args.Add("easetype",iTween.EaseType.easeOutCirc);
		args.Add("time",0.3f);
		// Starts from a random z angle in -180 to 180 and turns back to zero over 0.3 seconds.
		iTween.RotateFrom( sprite.gameObject, args);
	}
	
	void OnDestroy()
	{
		effectList.Remove(this);
	}
	
	void Update ()
	{
		if( alpha <= -10 )
		{
			gameObject.SetActive(false);
		}
		
		// Alpha starts at 5 and drops 15 per second, so the effect deactivates after about a
		// second.
		alpha -= alphaMoveSpeed*Time.deltaTime;
	    //エフェクトの透明度を変化させる。
	    sprite.color = new Color( sprite.color.r, sprite.color.g, sprite.color.b, alpha);
	}
	
	public static void Create(Block block)
	{
		if( original == null )
		{
			original = FindObjectsOfTypeIncludingAssets(typeof(TypeChangeEffect))[0] as TypeChangeEffect;
		}
		
		// Sprite names for the block's new type, taken from the manager's attribute list and
		// indexed by changeType.
		List<string> spriteName = block.blockManager.blockAttributeList[block.changeType].spriteNames;
		if( spriteName.Count <= 0 )
		{
			return;
		}
		
	   TypeChangeEffect temporaryEffect = null;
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
		   	temporaryEffect = Instantiate( original ) as TypeChangeEffect;
		   	effectList.Add(temporaryEffect);
	   	}
	   	temporaryEffect.transform.parent = block.transform.parent;
	   	temporaryEffect.transform.localScale = original.transform.localScale;
	   	temporaryEffect.transform.position = block.transform.position;
	   	temporaryEffect.transform.localPosition += Vector3.back*10 ;
	   	// With more than three names, the block's colour picks the sprite; with one to three
	   	// names, the first one is always used.
	   	temporaryEffect.sprite.spriteName = spriteName[ spriteName.Count > 3 ? block.blockColor : 0 ];
	   	temporaryEffect.sprite.transform.localScale = block.sprite.transform.localScale;
	   	temporaryEffect.particle.renderer.material = block.particle.renderer.material;
	   	temporaryEffect.gameObject.SetActive(true);
	}
}
