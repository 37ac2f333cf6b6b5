/*
 * Finds the first text asset with the given name and converts it to a texture with trilinear
 * filtering, or returns null.
 */
namespace Cross.ScriptableObject
{
	using System.Collections.Generic;
	using UnityEngine;

	public class TextAsset : UnityEngine.ScriptableObject
	{
		public List<UnityEngine.TextAsset> asset = null;
		public Texture2D GetTexture2D(string name)
		{
			for (int i = 0; i < this.asset.Count; ++i)
			{
				if (this.asset[i] == null) continue;
				if (this.asset[i].name == name) return this.asset[i].ToTexture2D(FilterMode.Trilinear);
			}
			return null;
		}
	}
}
