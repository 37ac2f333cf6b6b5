using UnityEngine;

namespace Cross
{
	/// <summary>
	/// A Singleton whose first instance survives scene loads; a later copy destroys its GameObject.
	/// </summary>
	public abstract class SingletonDontDestroy<T> : Singleton<T> where T : SingletonDontDestroy<T>
	{
		protected new bool Awake()
		{
			if (base.Awake())
			{
				Destroy(gameObject);
				return true;
			}
			DontDestroyOnLoad(gameObject);
			return false;
		}
	}
}
