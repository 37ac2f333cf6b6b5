/*
 * Fits a camera's viewport to a fixed target aspect ratio, 9:16 by default, by shrinking its
 * normalized rect and centring it, so a screen with a different shape gets bars on two sides.
 * Every overload checks its input, logs and returns early on a null camera or a GameObject without
 * a Camera component, then routes into the overload taking a Camera and explicit width and height,
 * which does the maths from Screen.width and Screen.height at call time. It only sets the rect
 * once, so it has to be called again if the screen size changes.
 */
using UnityEngine;

namespace ObveZa.Basic
{
	public static class Camera
	{
		public static class Aspect
		{
			public const float Width = 9.0f;
			public const float Height = 16.0f;

			public static void AdjustAspect(UnityEngine.Camera camera, float width, float height)
			{
				if (camera == null)
				{
					Debug.Log("cameraが設定されていません。");
					return;
				}

				// The z component holds the short side divided by the long side, so a 9x16 target
				// and a 16x9 target both give 0.5625 whatever their orientation.
				Vector3 baseAspect = Vector3.zero;

				if (width > height)
				{
					baseAspect.Set(width, height, height / width);
				}
				else
				{
					baseAspect.Set(width, height, width / height);
				}

				Vector3 screenAspect = Vector3.zero;

				if (Screen.width > Screen.height)
				{
					screenAspect.Set(Screen.width, Screen.height, Screen.height / (float)Screen.width);
				}
				else
				{
					screenAspect.Set(Screen.width, Screen.height, Screen.width / (float)Screen.height);
				}

				Vector2 cameraSize = Vector2.zero;

				// A smaller screen z means the screen is more elongated than the target. For
				// example, a 1080x2400 portrait screen gives 0.45 against 0.5625. Its portrait
				// branch then sets height to ((1080/9)*16)/2400 = 0.8, which leaves 0.1 bars at
				// top and bottom.
				if (baseAspect.z > screenAspect.z)
				{
					if (screenAspect.x > screenAspect.y)
					{
						cameraSize.Set(((screenAspect.y / baseAspect.y) * baseAspect.x) / screenAspect.x, 1.0f);
					}
					else
					{
						cameraSize.Set(1.0f, ((screenAspect.x / baseAspect.x) * baseAspect.y) / screenAspect.y);
					}
				}
				else
				{
					// For example, a 9x16 target on a 1920x1080 landscape screen (z equal, so this
					// branch) gives width ((1080/16)*9)/1920 ≈ 0.316 and an x offset of about
					// 0.342 on each side.
					if (baseAspect.x > baseAspect.y)
					{
						cameraSize.Set(1.0f, ((screenAspect.x / baseAspect.x) * baseAspect.y) / screenAspect.y);
					}
					else if (baseAspect.x <= baseAspect.y)
					{
						cameraSize.Set(((screenAspect.y / baseAspect.y) * baseAspect.x) / screenAspect.x, 1.0f);
					}
				}

				// Whichever side stays at 1.0 fills the screen, and the other is centred by
				// splitting the leftover space equally.
				camera.rect = new UnityEngine.Rect((1.0f - cameraSize.x) * 0.5f, (1.0f - cameraSize.y) * 0.5f, cameraSize.x, cameraSize.y);
			}

			public static void AdjustAspect(UnityEngine.Camera camera)
			{
				if (camera == null)
				{
					Debug.Log("cameraが設定されていません。");
					return;
				}

				AdjustAspect(camera, Width, Height);
			}

			public static void AdjustAspect(GameObject camera)
			{
				if (camera == null)
				{
					Debug.Log("cameraが設定されていません。");
					return;
				}

				Component component = camera.GetComponent<UnityEngine.Camera>();

				if (component == null)
				{
					Debug.Log("gameObjectにCameraのComponentが付いていません。");
					return;
				}

				// The GameObject itself is passed on, so this goes through the GameObject overload
				// below, which repeats the checks before reaching the Camera overload.
				AdjustAspect(camera, Width, Height);
			}

			public static void AdjustAspect(GameObject camera, float width, float height)
			{
				if (camera == null)
				{
					Debug.Log("cameraが設定されていません。");
					return;
				}

				Component component = camera.GetComponent<UnityEngine.Camera>();

				if (component == null)
				{
					Debug.Log("gameObjectにCameraのComponentが付いていません。");
					return;
				}

				AdjustAspect(component as UnityEngine.Camera, width, height);
			}
		}
	}
}
