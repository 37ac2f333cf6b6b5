using UnityEngine;

/// <summary>
/// Never null: finds the component in the scene, or makes a kept-alive GameObject that holds it.
/// </summary>
public static class MonoSingleton<T> where T : MonoBehaviour
{
	static T instanceValue;

	public static T instance {
		get {
			if (instanceValue == null) {
				instanceValue = (T)Object.FindObjectOfType(typeof(T));
			}
			if (instanceValue == null) {
				GameObject gameObject = new GameObject(typeof(T).Name);
				Object.DontDestroyOnLoad(gameObject);
				instanceValue = gameObject.AddComponent<T>();
			}
			return instanceValue;
		}
	}
}
