/*
 * Fits a camera's viewport to a target aspect ratio and centers it, leaving bars either on the
 * sides or on the top and bottom. The component keeps a camera and a width/height pair. Its Reset
 * passes them to the static Adjust, which compares the target's short-to-long side ratio with the
 * screen's and writes a normalized Rect to the camera. The other Adjust overloads log a message
 * when given null, then forward to the camera overload.
 */
namespace Cross
{
	using UnityEngine;

	[ExecuteInEditMode]
	public class AdjustAspect : MonoBehaviour
	{
		public UnityEngine.Camera target = null;

		public const float Width  = 9f;
		public const float Height = 16f;
		
		public float width  = Width;
		public float height = Height;

		/// <summary>
		/// OnEnable and OnValidate also run in edit mode, so enabling the component or editing its
		/// values in the inspector reapplies the viewport. Nothing here reacts to later changes in
		/// screen size.
		/// </summary>
		void OnEnable()   { this.Reset(); }
		void OnValidate() { this.Reset(); }
		void Update() {}

		public void Reset()
		{
			// Falls back to the camera on this same object when none is assigned.
			if (target == null) target = gameObject.camera;
			Adjust(this.target, this.width, this.height);
		}

		private Vector2 oldScreenSize = Vector2.zero;
		public static void Adjust(UnityEngine.Camera camera, float width, float height)
		{
			if (camera == null) { Debug.Log("cameraが設定されていません。"); return; }

			Vector3 wh = Vector3.zero;
			if (width > height) wh.Set(width, height, height / width);
			else                wh.Set(width, height, width  / height);

			Vector3 screenSize = Vector3.zero;
			if (Screen.width > Screen.height) screenSize.Set(Screen.width, Screen.height, Screen.height / (float)Screen.width);
			else                              screenSize.Set(Screen.width, Screen.height, Screen.width  / (float)Screen.height);

			Vector2 rect = Vector2.zero;
			// Example: a 9x16 target (ratio 0.5625) on a 1080x2400 portrait screen (ratio 0.45)
			// takes this branch and gets rect (1, 1080/9*16/2400 = 0.8).
			if (wh.z > screenSize.z)
			{
				if (screenSize.x > screenSize.y) rect.Set(screenSize.y / wh.y * wh.x / screenSize.x, 1);
				else                             rect.Set(1, screenSize.x / wh.x * wh.y / screenSize.y);
			}
			else
			{
				// The screen is squarer, so the target's short axis shrinks. A square target on a
				// square screen fills it.
				if (wh.x > wh.y)      rect.Set(1, screenSize.x / wh.x * wh.y / screenSize.y);
				else if (wh.x <= wh.y) rect.Set(screenSize.y / wh.y * wh.x / screenSize.x, 1);
			}

			// Each offset is half the unused space on its axis, so a height of 0.8 gives y = 0.1,
			// a 10% bar on top and another on the bottom.
			camera.rect = new Rect(((1 - rect.x) * 0.5f), ((1 - rect.y) * 0.5f), rect.x, rect.y);
		}

		public static void Adjust(UnityEngine.Camera camera)
		{
			if (camera == null) { Debug.Log("cameraが設定されていません。"); return; }
			Adjust(camera, AdjustAspect.Width, AdjustAspect.Height);
		}

		public static void Adjust(UnityEngine.GameObject camera)
		{
			if (camera == null) { Debug.Log("cameraが設定されていません。"); return; }
			UnityEngine.Camera c = camera.GetComponent<UnityEngine.Camera>();
			if (c == null) { Debug.Log("gameObjectにCameraのComponentが付いていません。"); return; }
			// Forwards the GameObject, so the overload below fetches the Camera component again.
			Adjust(camera, Width, Height);
		}

		public static void Adjust(UnityEngine.GameObject camera, float width, float height)
		{
			if (camera == null) { Debug.Log("cameraが設定されていません。"); return; }
			UnityEngine.Camera c = camera.GetComponent<UnityEngine.Camera>();
			if (c == null) { Debug.Log("gameObjectにCameraのComponentが付いていません。"); return; }
			Adjust(c, width, height);
		}
	}
}
