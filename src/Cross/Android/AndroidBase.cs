/*
 * Base for singletons that reach a Java class through Unity's Android bridge. ClassName names the
 * class, and the first Exist check builds and caches an AndroidJavaObject for instance calls or an
 * AndroidJavaClass for static calls on the Singleton Instance. Call and CallStatic run a Java
 * method only when that check succeeds. They swallow any exception, and the typed overloads then
 * return default(U).
 */
using UnityEngine;

namespace Cross.Android {
	public abstract class AndroidBase<T> : Singleton<T> where T : AndroidBase<T> {
		protected const string Split = "_";
		private AndroidJavaObject ajo;
		private AndroidJavaClass ajc;
		protected abstract string ClassName { get; }

		private static AndroidJavaObject AJO {
			get { return null != Instance ? Instance.ajo : null; }
		}
		protected static bool ExistAndroidJavaObject {
			get {
				if(null == Instance) return false;
				if(null == Instance.ajo) {
					// A failed constructor leaves the field null, so the next check tries again.
					try {
						Instance.ajo = new AndroidJavaObject(Instance.ClassName);
					} catch {
						return false;
					}
				}
				return null != Instance.ajo;
			}
		}
		private static AndroidJavaObject AJC {
			get { return null != Instance ? Instance.ajc : null; }
		}
		/// <summary>
		/// Cached apart from the instance object, so static calls never construct a Java instance
		/// and instance calls never need the class handle.
		/// </summary>
		protected static bool ExistAndroidJavaClass {
			get {
				if(null == Instance) return false;
				if(null == Instance.ajc) {
					try {
						Instance.ajc = new AndroidJavaClass(Instance.ClassName);
					} catch {
						return false;
					}
				}
				return null != Instance.ajc;
			}
		}
		protected static void Call(string methodName, params object[] args) {
			if(!ExistAndroidJavaObject) return;
			try {
				AJO.Call(methodName, args);
			} catch { }
		}
		protected static U Call<U>(string methodName, params object[] args) {
			if(!ExistAndroidJavaObject) return default(U);
			try {
				return AJO.Call<U>(methodName, args);
			} catch {
				return default(U);
			}
		}
		protected static void CallStatic(string methodName, params object[] args) {
			if(!ExistAndroidJavaClass) return;
			try {
				AJC.CallStatic(methodName, args);
			} catch { }
		}
		protected static U CallStatic<U>(string methodName, params object[] args) {
			if(!ExistAndroidJavaClass) return default(U);
			try {
				return AJC.CallStatic<U>(methodName, args);
			} catch {
				return default(U);
			}
		}
		protected static bool Skip { get { return false; } }
	}
}
