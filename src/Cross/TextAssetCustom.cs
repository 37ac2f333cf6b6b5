namespace Cross
{
	using UnityEngine;

	public static class TextAssetCustom
	{
		/// <summary>
		/// Decodes the asset's bytes; a null asset gives null.
		/// </summary>
		public static Texture2D ToTexture2D(this UnityEngine.TextAsset textAsset, FilterMode filterMode)
		{
			if (textAsset == null) return null;
			return textAsset.bytes.ToTexture2D(TextureFormat.ARGB32, filterMode);
		}
	}
}
