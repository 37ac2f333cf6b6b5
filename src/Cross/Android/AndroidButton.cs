/*
 * On Android, runs Execute when the inspector-set KeyCode is pressed or after ForceExecute is
 * called, then ignores both for Span seconds. A forced request made during that wait stays pending
 * until the wait ends.
 */
using UnityEngine;

namespace Cross.Android {
	public abstract class AndroidButton : MonoBehaviour {
		public const float Span = 1.0f;
		[SerializeField]
		private KeyCode keyCode;
		private float span;
		private bool execute;

		protected abstract void Execute();

		protected KeyCode KeyCode {
			get { return keyCode; }
			set { keyCode = value; }
		}
		public void ForceExecute() {
			execute = true;
		}
		protected virtual void OnApplicationPause(bool pause) {
			if(pause) return;
			span = 0;
		}
		protected virtual void LateUpdate() {
			if(Application.platform != RuntimePlatform.Android) return;
			if(span > 0) span -= Time.deltaTime;
			if(span <= 0 && (execute || Input.GetKeyDown(KeyCode))) {
				execute = false;
				span = Span;
				Execute();
			}
		}
	}
}
