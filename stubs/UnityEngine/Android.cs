// Stand-in for the Android device behind Unity's AndroidJavaObject / AndroidJavaClass: there is no
// Java here. Off Android (Application.platform) construction throws, as in Unity's editor. On
// Android every call is recorded with its arguments and answered from a table that the host or a
// test fills ("Class.method" or "method"), else "" for strings and the default for other types.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		/// <summary>Every call that reached the device, as "Class.method(arg, ...)".</summary>
		public static readonly List<string> calls = new List<string>();
		/// <summary>Answers by "Class.method" or by "method".</summary>
		public static readonly Dictionary<string, object> answers = new Dictionary<string, object>();
		public static Action<string> onCall;

		readonly string className;

		public AndroidJavaObject(string className, params object[] args)
		{
			if (Application.platform != RuntimePlatform.Android) throw new Exception("AndroidJavaObject needs an Android device");
			this.className = className;
			Record("new", args);
		}

		void Record(string method, object[] args)
		{
			string line = className + "." + method + "(" + string.Join(", ", (args ?? new object[0]).Select(a => a?.ToString() ?? "null")) + ")";
			calls.Add(line);
			onCall?.Invoke(line);
		}

		T Answer<T>(string method)
		{
			if (answers.TryGetValue(className + "." + method, out object v) || answers.TryGetValue(method, out v))
				return (T)Convert.ChangeType(v, typeof(T));
			return typeof(T) == typeof(string) ? (T)(object)"" : default(T);
		}

		public void Call(string method, params object[] args) { Record(method, args); }
		public T Call<T>(string method, params object[] args) { Record(method, args); return Answer<T>(method); }
		public void CallStatic(string method, params object[] args) { Record(method, args); }
		public T CallStatic<T>(string method, params object[] args) { Record(method, args); return Answer<T>(method); }

		internal static void Reset() { calls.Clear(); answers.Clear(); onCall = null; }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
