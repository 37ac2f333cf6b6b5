/*
 * Holds a fixed 9:16 reference aspect and viewport-fitting helpers that mirror
 * AdjustAspect.Adjust. The target's short-to-long side ratio is compared with the screen's, and
 * the camera rect is shrunk on one axis and centered so the visible area keeps the target aspect.
 * The GameObject overloads fetch the Camera component and log a message when it or the object is
 * missing.
 */
namespace Cross
{
	using UnityEngine;
	
	public static class CameraCustom
	{


		public static class Aspect
		{
			public const float Width  = 9f;
			public const float Height = 16f;
			
			/// <summary>
			/// Derived from the fixed height: 800 / 16 * 9 = 450.
			/// </summary>
			public static float LoacalWidth  { get { return LoacalHeight / CameraCustom.Aspect.Height * CameraCustom.Aspect.Width; }}
			public static float LoacalHeight { get { return 800f; }}
			
			public static void AdjustAspect(UnityEngine.Camera camera, float width, float height)
			{
				if (camera == null) { Debug.Log("cameraが設定されていません。"); return; }
				
				Vector3 wh = Vector3.zero;
				if (width > height) wh.Set(width, height, height / width);
				else                wh.Set(width, height, width  / height);
				
				Vector3 screenSize = Vector3.zero;
				if (Screen.width > Screen.height) screenSize.Set(Screen.width, Screen.height, Screen.height / (float)Screen.width);
				else                              screenSize.Set(Screen.width, Screen.height, Screen.width  / (float)Screen.height);
				
				Vector2 rect = Vector2.zero;
				// Example: a 9x16 target on a 1440x2560 screen has equal ratios, so it skips this
				// branch and gets rect (2560/16*9/1440, 1) = (1, 1), the full screen.
				if (wh.z > screenSize.z)
				{
					if (screenSize.x > screenSize.y) rect.Set(screenSize.y / wh.y * wh.x / screenSize.x, 1);
					else                             rect.Set(1, screenSize.x / wh.x * wh.y / screenSize.y);
				}
				else
				{
					if (wh.x > wh.y)      rect.Set(1, screenSize.x / wh.x * wh.y / screenSize.y);
					else if (wh.x <= wh.y) rect.Set(screenSize.y / wh.y * wh.x / screenSize.x, 1);
				}
				
				// Each offset is half the leftover space on its axis, which keeps the rect
				// centered.
				camera.rect = new Rect(((1 - rect.x) * 0.5f), ((1 - rect.y) * 0.5f), rect.x, rect.y);
			}
			
			public static void AdjustAspect(UnityEngine.Camera camera)
			{
				if (camera == null) { Debug.Log("cameraが設定されていません。"); return; }
				AdjustAspect(camera, Width, Height);
			}
			
			public static void AdjustAspect(UnityEngine.GameObject camera)
			{
				if (camera == null) { Debug.Log("cameraが設定されていません。"); return; }
				UnityEngine.Camera c = camera.GetComponent<UnityEngine.Camera>();
				if (c == null) { Debug.Log("gameObjectにCameraのComponentが付いていません。"); return; }
				// Forwards the GameObject, so the overload below fetches the component again.
				AdjustAspect(camera, Width, Height);
			}
			
			public static void AdjustAspect(UnityEngine.GameObject camera, float width, float height)
			{
				if (camera == null) { Debug.Log("cameraが設定されていません。"); return; }
				UnityEngine.Camera c = camera.GetComponent<UnityEngine.Camera>();
				if (c == null) { Debug.Log("gameObjectにCameraのComponentが付いていません。"); return; }
				AdjustAspect(c, width, height);
			}
		}
	}
}
