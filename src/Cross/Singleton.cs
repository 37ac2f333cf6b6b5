using UnityEngine;

namespace Cross
{
	/// <summary>
	/// One instance per type. Instance stays null until a component registers in Awake; it is never
	/// created on demand.
	/// </summary>
	public abstract class Singleton<T> : MonoBehaviour where T : Singleton<T>
	{
		public static T Instance { get; private set; }

		/// <summary>
		/// Registers the first instance. Returns true when another instance already exists, so the
		/// caller can destroy its copy.
		/// </summary>
		protected bool Awake()
		{
			if (Instance != null && Instance != this) return true;
			Instance = (T)this;
			return false;
		}

		protected void OnDestroy()
		{
			if (Instance == this) Instance = null;
		}
	}
}
