/*
 * Builds reusable pools of effect objects when the scene starts, so effects can be shown later
 * without creating them during play. The ReleaseEffect, EnemyExplosion and TypeChangeEffect pools
 * are static lists filled from a template found among loaded objects and assets. The other pools
 * are filled from templates that blockManager references. Every copy is parented under this
 * object's transform.
 */
using UnityEngine;


public class BlockEffectManager : MonoBehaviour {

	/// <summary>
	/// Must be assigned before Start runs, because its effect templates each hold the list that
	/// their copies are added to.
	/// </summary>
	public BlockManager blockManager;



	void Start() {
		const int maxCount = 5;

		// Static lists outlive a scene, so clearing first keeps indices 0 to 29 matching the
		// copies added below.
		ReleaseEffect.effectList.Clear();
		if(ReleaseEffect.original == null) {
			// The first match found is used, so at least one ReleaseEffect must exist in the scene
			// or in assets.
			ReleaseEffect.original = Object.FindObjectsOfTypeIncludingAssets(typeof(ReleaseEffect))[0] as ReleaseEffect;
		}
		for(int i = 0; i < 30; ++i) {
			ReleaseEffect.effectList.Add(Instantiate(ReleaseEffect.original) as ReleaseEffect);
			ReleaseEffect.effectList[i].transform.parent = transform;
		}
		
		
		for(int i = 0; i < maxCount; ++i) {
			// Indexing by i assumes this list starts empty, since it is not cleared here.
			blockManager.lineXReleaseEffect.effectList.Add(Instantiate(blockManager.lineXReleaseEffect) as LineReleaseEffect);
			blockManager.lineXReleaseEffect.effectList[i].transform.parent = transform;
		}
		
		for(int i = 0; i < maxCount; ++i) {
			blockManager.lineYReleaseEffect.effectList.Add(Instantiate(blockManager.lineYReleaseEffect) as LineReleaseEffect);
			blockManager.lineYReleaseEffect.effectList[i].transform.parent = transform;
		}
		
		for(int i = 0; i < maxCount; ++i) {
			blockManager.nineReleaseEffect.effectList.Add(Instantiate(blockManager.nineReleaseEffect) as NineReleaseEffect);
			blockManager.nineReleaseEffect.effectList[i].transform.parent = transform;
		}
		
		// Fills 30 copies, as the ReleaseEffect pool does, rather than maxCount (5).
		for(int i = 0; i < 30; ++i) {
			blockManager.rainbowBlockEffect.effectList.Add(Instantiate(blockManager.rainbowBlockEffect) as RainbowBlockEffect);
			blockManager.rainbowBlockEffect.effectList[i].transform.parent = transform;
		}
				
		for(int i = 0; i < maxCount; ++i) {
			blockManager.damageEffect.effectList.Add(Instantiate(blockManager.damageEffect) as DamageEffect);
			blockManager.damageEffect.effectList[i].transform.parent = transform;
		}



		
		EnemyExplosion.effectList.Clear();
		if(EnemyExplosion.original == null) {
			EnemyExplosion.original = Object.FindObjectsOfTypeIncludingAssets(typeof(EnemyExplosion))[0] as EnemyExplosion;
		}
		for(int i = 0; i < maxCount; ++i) {
			EnemyExplosion.effectList.Add(Instantiate(EnemyExplosion.original) as EnemyExplosion);
			EnemyExplosion.effectList[i].transform.parent = transform;
		}
		


		TypeChangeEffect.effectList.Clear();
		if(TypeChangeEffect.original == null) {
			TypeChangeEffect.original = Object.FindObjectsOfTypeIncludingAssets(typeof(TypeChangeEffect))[0] as TypeChangeEffect;
		}
		for(int i = 0; i < maxCount; ++i) {
			TypeChangeEffect.effectList.Add(Instantiate(TypeChangeEffect.original) as TypeChangeEffect);
			TypeChangeEffect.effectList[i].transform.parent = transform;
		}

	
	}
	
	// Update is called once per frame
	void Update() {
	
	}
}
