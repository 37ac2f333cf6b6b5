// Stand-in for Unity's built-in components and assets: Camera (viewport rect and a plain
// orthographic WorldToScreenPoint), AudioSource and ParticleSystem (play state only), renderers,
// meshes, materials, textures (size read from a PNG header) and text assets. Nothing is drawn.
using System;

namespace UnityEngine
{
	public enum TextureFormat { ARGB32 }
	public enum FilterMode { Trilinear }

	public class Camera : Behaviour
	{
		public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
		/// <summary>Half the view's height in world units; by default one world unit is one pixel.</summary>
		public float orthographicSize { get; } = Screen.height / 2f;

		/// <summary>The orthographic mapping: the camera's position is the middle of its viewport.</summary>
		public Vector3 WorldToScreenPoint(Vector3 world)
		{
			float scale = Screen.height * rect.height / (2 * orthographicSize);
			Vector3 d = world - transform.position;
			return new Vector3(Screen.width * (rect.x + rect.width / 2) + d.x * scale, Screen.height * (rect.y + rect.height / 2) + d.y * scale, d.z);
		}
	}

	public class AudioSource : Behaviour
	{
		public bool isPlaying { get; private set; }
		public float pitch { get; set; } = 1f;
		public void Play() { isPlaying = true; }
		public void PlayDelayed(float delay) { Play(); }
		public void Stop() { isPlaying = false; }
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class Renderer : Component
	{
		public Material material { get; set; }
	}
	public class MeshRenderer : Renderer { }
	/// <summary>Unity adds one beside every ParticleSystem.</summary>
	public class ParticleSystemRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh { get; set; }
		public Transform[] bones { get; set; }
	}

	public class MeshFilter : Component
	{
		public Mesh mesh { get; set; } = new Mesh();
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}
	public class BoxCollider : Collider { }

	public class Mesh : Object
	{
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public Vector3[] normals { get; set; } = new Vector3[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public int[] triangles { get; set; } = new int[0];
		public BoneWeight[] boneWeights { get; set; }
		public Matrix4x4[] bindposes { get; set; }
	}

	public class Material : Object
	{
		public Material() { }
		public Material(string name) { this.name = name; }
		public Texture mainTexture { get; set; }
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
		public FilterMode filterMode { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { this.width = width; this.height = height; }
		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, false) { }

		/// <summary>Takes the size from a PNG header; other data leaves the texture as it was and
		/// returns false.</summary>
		public bool LoadImage(byte[] data)
		{
			byte[] png = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
			if (data == null || data.Length < 24) return false;
			for (int i = 0; i < png.Length; i++) if (data[i] != png[i]) return false;
			width = BigEndian(data, 16);
			height = BigEndian(data, 20);
			return true;
		}
		/// <summary>A blank PNG header of this size, which LoadImage reads back.</summary>
		public byte[] EncodeToPNG()
		{
			var png = new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0, 0, 0, 13, 0x49, 0x48, 0x44, 0x52, 0, 0, 0, 0, 0, 0, 0, 0, 8, 6, 0, 0, 0 };
			for (int i = 0; i < 4; i++) { png[16 + i] = (byte)(width >> (24 - 8 * i)); png[20 + i] = (byte)(height >> (24 - 8 * i)); }
			return png;
		}
		static int BigEndian(byte[] d, int at) { return d[at] << 24 | d[at + 1] << 16 | d[at + 2] << 8 | d[at + 3]; }
	}

	public class ScriptableObject : Object { }

	public class TextAsset : Object
	{
		public TextAsset() { }
		public TextAsset(string name, byte[] bytes) { this.name = name; this.bytes = bytes; }
		public byte[] bytes { get; set; } = new byte[0];
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
	}
}
