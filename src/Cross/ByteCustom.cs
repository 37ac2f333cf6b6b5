/*
 * Decodes encoded image bytes into a texture through Texture2D.LoadImage and returns null for null
 * or empty input.
 */
namespace Cross
{
	using UnityEngine;
	
	public static class ByteCustom
	{
		public static Texture2D ToTexture2D(this byte[] bytes) { return ToTexture2D(bytes, TextureFormat.ARGB32, FilterMode.Trilinear); }
		public static Texture2D ToTexture2D(this byte[] bytes, TextureFormat textureFormat, FilterMode filterMode)
		{
			if (bytes == null || bytes.Length <= 0) return null;
			
			// LoadImage replaces the 1x1 size with the decoded image's size.
			Texture2D texture2D = new Texture2D(1, 1, TextureFormat.ARGB32, false);
			texture2D.LoadImage(bytes);
			texture2D.filterMode = filterMode;
			return texture2D;
		}
	}
}
