/*
 * Maps each value type onto PlayerPrefs ints, floats and strings; every Write has a matching Read,
 * with textures going through the byte overloads and smaller vectors through Vector4.
 */
using UnityEngine;
using Cross;

/// <summary>
/// Key/value store over PlayerPrefs. Bytes and textures are kept as Base64 text, vectors as one
/// float per component under key + "_x", "_y", "_z" and "_w".
/// </summary>
public class ZDatabase : MonoBehaviour {
	/// <summary>
	/// Stored as 1 or 0; ReadBool takes any nonzero value as true.
	/// </summary>
	public void Write(string key, bool value){ PlayerPrefs.SetInt(key, value ? 1 : 0); }
	public void Write(string key, byte[] value){ PlayerPrefs.SetString(key, System.Convert.ToBase64String(value)); }
	public void Write(string key, float value){ PlayerPrefs.SetFloat(key, value); }
	public void Write(string key, int value){ PlayerPrefs.SetInt(key, value); }
	public void Write(string key, string value){ PlayerPrefs.SetString(key, value); }
	/// <summary>
	/// Encoded as PNG, then kept as Base64 through the byte overload.
	/// </summary>
	public void Write(string key, Texture2D value){ Write(key, value.EncodeToPNG()); }
	/// <summary>
	/// Widening sets z and w to zero, so all four keys are written.
	/// </summary>
	public void Write(string key, Vector2 value){ Write(key, (Vector4)value); }
	public void Write(string key, Vector3 value){ Write(key, (Vector4)value); }
	public void Write(string key, Vector4 value){
		Write(key + "_x", value.x);
		Write(key + "_y", value.y);
		Write(key + "_z", value.z);
		Write(key + "_w", value.w);
	}

	/// <summary>
	/// A missing key returns defaultValue, mapped through the same 1/0 encoding.
	/// </summary>
	public bool ReadBool(string key, bool defaultValue){ return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0; }
	/// <summary>
	/// Null when nothing is stored under the key.
	/// </summary>
	public byte[] ReadBytes(string key){
		string text = PlayerPrefs.GetString(key, string.Empty);
		// Both a missing key and an empty stored string give null; non-Base64 text throws.
		return string.IsNullOrEmpty(text) ? null : System.Convert.FromBase64String(text);
	}
	public float ReadFloat(string key, float defaultValue){ return PlayerPrefs.GetFloat(key, defaultValue); }
	public int ReadInt(string key, int defaultValue){ return PlayerPrefs.GetInt(key, defaultValue); }
	public string ReadString(string key){ return PlayerPrefs.GetString(key, string.Empty); }
	public Texture2D ReadTexture2D(string key){ return ReadBytes(key).ToTexture2D(); }
	/// <summary>
	/// Narrowing drops the components beyond the target; missing keys read as 0.
	/// </summary>
	public Vector2 ReadVector2(string key){ return ReadVector4(key); }
	public Vector3 ReadVector3(string key){ return ReadVector4(key); }
	public Vector4 ReadVector4(string key){
		return new Vector4(ReadFloat(key + "_x", 0), ReadFloat(key + "_y", 0), ReadFloat(key + "_z", 0), ReadFloat(key + "_w", 0));
	}
}
