/*
 * Static facade that saves and loads values by string key through the singleton instance of the
 * global ZDatabase component. Save picks a typed Write overload by the exact runtime type of the
 * data. If the type matches none of them but equals T, it serializes the data to JSON with JsonFx
 * and writes it as a string. Load<T> reads that string back and deserializes it. The typed Load
 * methods pass straight through to the matching Read calls.
 */
using UnityEngine;

namespace ObveZa.Basic.Data
{
	public static class ZDatabase
	{
		#region Save.
		public static void Save<T>(string key, object data)
		{
			// Nullチェック.
			if (string.IsNullOrEmpty(key))
			{
				Debug.Log("keyが設定されていません。");
			}

			if (data == null)
			{
				Debug.Log("dataが設定されていません。");
				return;
			}

			// それぞれに合った保存方法を行う.
			if (data.GetType() == typeof(bool))
			{
				MonoSingleton<global::ZDatabase>.instance.Write(key, (bool)data);
				Debug.Log("Key : " + key + "\n"
						+ "Save : " + ((bool)data).ToString());
			}
			else if (data.GetType() == typeof(byte[]))
			{
				MonoSingleton<global::ZDatabase>.instance.Write(key, (byte[])data);
				Debug.Log("Key : " + key + "\n"
						+ "Save : " + ((byte[])data).ToString());
			}
			else if (data.GetType() == typeof(float))
			{
				MonoSingleton<global::ZDatabase>.instance.Write(key, (float)data);
				Debug.Log("Key : " + key + "\n"
						+ "Save : " + ((float)data).ToString());
			}
			else if (data.GetType() == typeof(int))
			{
				MonoSingleton<global::ZDatabase>.instance.Write(key, (int)data);
				Debug.Log("Key : " + key + "\n"
						+ "Save : " + ((int)data).ToString());
			}
			else if (data.GetType() == typeof(string))
			{
				MonoSingleton<global::ZDatabase>.instance.Write(key, (string)data);
				Debug.Log("Key : " + key + "\n"
						+ "Save : " + ((string)data));
			}
			else if (data.GetType() == typeof(Texture2D))
			{
				MonoSingleton<global::ZDatabase>.instance.Write(key, (Texture2D)data);
				Debug.Log("Key : " + key + "\n"
						+ "Save : " + ((Texture2D)data).ToString());
			}
			else if (data.GetType() == typeof(Vector2))
			{
				MonoSingleton<global::ZDatabase>.instance.Write(key, (Vector2)data);
				Debug.Log("Key : " + key + "\n"
						+ "Save : " + ((Vector2)data).ToString());
			}
			else if (data.GetType() == typeof(Vector3))
			{
				MonoSingleton<global::ZDatabase>.instance.Write(key, (Vector3)data);
				Debug.Log("Key : " + key + "\n"
						+ "Save : " + ((Vector3)data).ToString());
			}
			else if (data.GetType() == typeof(Vector4))
			{
				MonoSingleton<global::ZDatabase>.instance.Write(key, (Vector4)data);
				Debug.Log("Key : " + key + "\n"
						+ "Save : " + ((Vector4)data).ToString());
			}
			else if (typeof(T) == data.GetType())
			{
				try
				{
					// Serialization errors and a null or empty result are logged and end the save
					// without writing anything.
					string str = JsonFx.Json.JsonWriter.Serialize(data);

					if (string.IsNullOrEmpty(str))
					{
						Debug.Log("jsonの生成に失敗しました。");
						return;
					}

					MonoSingleton<global::ZDatabase>.instance.Write(key, str);
					Debug.Log("Key : " + key + "\n"
							+ "Save : " + str);

				}
				catch
				{
					Debug.Log("dataの保存に失敗しました。");
				}
			}
		}
		#endregion

		#region Load.
		public static T Load<T>(string key, T defaultValue)
		{
			// A value stored under the key as a JSON string is deserialized into T here.
			string jsonResult = MonoSingleton<global::ZDatabase>.instance.ReadString(key);

			// An absent or empty string yields the caller's default, and so does a deserialization
			// error.
			if (string.IsNullOrEmpty(jsonResult))
			{
				return defaultValue;
			}

			try
			{
				return JsonFx.Json.JsonReader.Deserialize<T>(jsonResult);
			}
			catch
			{
				Debug.Log("読み込みに失敗しました。");
				return defaultValue;
			}
		}

		public static bool LoadBool(string key, bool defaultValue)
		{
			// The default is forwarded to the store and returned when it has no value for the key.
			return MonoSingleton<global::ZDatabase>.instance.ReadBool(key, defaultValue);
		}

		public static byte[] LoadBytes(string key)
		{
			return MonoSingleton<global::ZDatabase>.instance.ReadBytes(key);
		}

		public static float LoadFloat(string key, float defaultValue)
		{
			return MonoSingleton<global::ZDatabase>.instance.ReadFloat(key, defaultValue);
		}

		public static int LoadInt(string key, int defaultValue)
		{
			return MonoSingleton<global::ZDatabase>.instance.ReadInt(key, defaultValue);
		}

		public static string LoadString(string key)
		{
			return MonoSingleton<global::ZDatabase>.instance.ReadString(key);
		}

		public static Texture2D LoadUnityTexture2D(string key)
		{
			return MonoSingleton<global::ZDatabase>.instance.ReadTexture2D(key);
		}

		public static Vector2 LoadVector2(string key)
		{
			return MonoSingleton<global::ZDatabase>.instance.ReadVector2(key);
		}

		public static Vector3 LoadVector3(string key)
		{
			return MonoSingleton<global::ZDatabase>.instance.ReadVector3(key);
		}

		public static Vector4 LoadVector4(string key)
		{
			return MonoSingleton<global::ZDatabase>.instance.ReadVector4(key);
		}
		#endregion
	}
}
