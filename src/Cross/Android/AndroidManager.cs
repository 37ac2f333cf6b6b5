namespace Cross.Android
{
	using UnityEngine;
	
	/// <summary>
	/// Only brings in the persistent singleton behaviour from its base class.
	/// </summary>
	public class AndroidManager : SingletonDontDestroy<AndroidManager>
	{
		
	}
}
