/*
 * On Android only, calls Execute when Escape is pressed, then ignores further presses for Span
 * seconds; returning from pause clears that wait.
 */
using UnityEngine;

namespace Cross.Android {
	public abstract class AndroidBackButton : MonoBehaviour {
		public const float Span = 1.0f;
		private float span;
		protected abstract void Execute();
		protected void OnApplicationPause(bool pause) {
			if(pause) return;
			span = 0;
		}
		protected void LateUpdate() {
			if(Application.platform != RuntimePlatform.Android) return;
			if(span > 0) span -= Time.deltaTime;
			if(span <= 0 && Input.GetKeyDown(KeyCode.Escape)) {
				span = Span;
				Execute();
			}
		}
	}
}
