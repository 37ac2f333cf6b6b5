/*
 * Enables the position and scale tweens and UI labels on its own object and replays particle
 * systems under it. This runs directly through OnActiveAll, or for a whole subtree through
 * OnActiveTweenAll. The static skip methods walk a subtree and set each descendant's first
 * position and scale tween duration to zero. Every recursive walk visits children only, handling
 * each child's descendants before the child, and never touches the object it starts from.
 */
using UnityEngine;

/// <summary>
/// 子要素が演出されているときに子要素と同時に読んで修正する
/// </summary>
public class TweenManager : MonoBehaviour {
	/// <summary>
	/// Only the particle step reaches children. The position, scale and label steps act on this
	/// object's own components.
	/// </summary>
	public void OnActiveAll () {
		OnActivePosition();
		OnActiveScale();
		OnActiveLabel();
		OnActiveParticleAllPlay();
	}
	
	/// <summary>
	/// 子要素が演出されているときに子要素と同時に読んで修正する
	/// </summary>
	public void OnActivePosition() {
		// GetComponents covers every TweenPosition on this object, so several tweens on one object
		// are all enabled.
		TweenPosition[] tweenPositions = GetComponents<TweenPosition>();
		if( tweenPositions != null ) {
			for( int i = 0; i < tweenPositions.Length; i++ ) {
				if( tweenPositions[i] != null ) {
					tweenPositions[i].enabled = true;
				}
			}
		}
	}
	
	/// <summary>
	/// 子要素が演出されているときに子要素と同時に読んで修正する
	/// </summary>
	public void OnActiveScale() {
		TweenScale[] tweenScales = GetComponents<TweenScale>();
		if( tweenScales != null ) {
			for( int i = 0; i < tweenScales.Length; i++ ) {
				if( tweenScales[i] != null ) {
					tweenScales[i].enabled = true;
				}
			}
		}
	}
	
	/// <summary>
	/// UILabelを有効にする
	/// </summary>
	public void OnActiveLabel() {
		UILabel[] uiLabels = GetComponents<UILabel>();
		if( uiLabels != null ) {
			for( int i = 0; i < uiLabels.Length; i++ ) {
				if( uiLabels[i] != null ) {
					uiLabels[i].enabled = true;
				}
			}
		}
	}
	
	/// <summary>
	/// 子要素が演出されているときに子要素と同時に読んで修正する
	/// </summary>
	public void OnActiveParticleAllPlay() {
		OnActiveParticleAllPlayRoop( gameObject );
	}
	
	/// <summary>
	/// Depth-first: a child's descendants are played before the child itself. The parameter hides
	/// the inherited gameObject, so the walk starts wherever the caller points it.
	/// </summary>
	public void OnActiveParticleAllPlayRoop( GameObject gameObject ) {
		for( int i = 0; i < gameObject.transform.childCount; i++ ) {
			Transform tr = gameObject.transform.GetChild(i);
			if( tr != null ) {
				OnActiveParticleAllPlayRoop( tr.gameObject );
				if( tr.particleSystem != null ) {
					tr.particleSystem.Play();
				}
			}
		}
	}
	
	public void OnActiveTweenAll() {
		OnActiveTweenAllRoop( gameObject );
	}
	
	/// <summary>
	/// Calls OnActiveAll on each descendant TweenManager, deepest first. The starting object's own
	/// manager is not called, so call its OnActiveAll too if it needs activating.
	/// </summary>
	public void OnActiveTweenAllRoop( GameObject gameObject ) {
		for( int i = 0; i < gameObject.transform.childCount; i++ ) {
			Transform tr = gameObject.transform.GetChild(i);
			if( tr != null ) {
				OnActiveTweenAllRoop( tr.gameObject );
				
				TweenManager tManager = tr.GetComponent<TweenManager>();
				if( tManager != null ) {
					tManager.OnActiveAll();
				}
			}
		}
	}
	
	/// <summary>
	/// 演出をキャンセルしGameObjectの位置、大きさを変える
	/// </summary>
	public static void TweenSkipAll( GameObject gameObject ) {
		TweenSkipAllRoop( gameObject );
	}
	
	public static void TweenSkipAllRoop( GameObject gameObject ) {
		for( int i = 0; i < gameObject.transform.childCount; i++ ) {
			Transform tr = gameObject.transform.GetChild(i);
			if( tr != null ) {
				TweenSkipAllRoop( tr.gameObject );
				//子から親
				PositionSkip( tr );
				ScaleSkip( tr );
									
			}
		}
	}
	
	/// <summary>
	/// 演出をキャンセルしGameObjectの大きさを変える
	/// </summary>
	public static void ScaleSkip( Transform transform ) {
		if( transform == null ) {
			return;
		}
		
		// GetComponent returns only the first TweenScale, so any further ones on the same object
		// keep their duration.
		TweenScale tweenScale = transform.GetComponent<TweenScale>();
		if( tweenScale == null ) {
			return;
		}
		
		tweenScale.duration = 0;
	}
	
	/// <summary>
	/// 演出をキャンセルしGameObjectの位置を変える
	/// </summary>
	public static void PositionSkip( Transform transform ) {
		if( transform == null ) {
			return;
		}
		
		// Only the first TweenPosition is changed; its from and to values are left as they are.
		TweenPosition tweenPosition = transform.GetComponent<TweenPosition>();
		if( tweenPosition == null ) {
			return;
		}
		
		tweenPosition.duration = 0;
	}
}
