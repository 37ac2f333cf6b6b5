/*
 * Returns the first non-null pooled asset whose name matches and which is a Texture2D, or null
 * when none does.
 */
namespace Cross.ScriptableObject
{
	using System.Collections.Generic;
	using UnityEngine;
	
	public class ObjectPool : UnityEngine.ScriptableObject
	{
		public List<UnityEngine.Object> asset = null;
		public Texture2D GetTexture2D(string name)
		{
			for (int i = 0; i < this.asset.Count; ++i)
			{
				if (this.asset[i] == null) continue;
				if (this.asset[i].name == name && this.asset[i] as Texture2D) return this.asset[i] as Texture2D;
			}
			return null;
		}
	}
}
