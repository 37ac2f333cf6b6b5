// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// Behaviour, MonoBehaviour, Transform). Nothing is rendered: objects live in a list, their
// messages are called by reflection, and the frame loop in Engine.cs calls them as Unity would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }

	public class Object
	{
		internal bool destroyed;
		string nameValue;
		/// <summary>A component's name is its GameObject's.</summary>
		public string name
		{
			get { return this is Component c && c.go != null ? c.go.name : nameValue; }
			set { if (this is Component c && c.go != null) c.go.name = value; else nameValue = value; }
		}

		static bool IsNull(Object o) { return o is null || o.destroyed; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b) { return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object other ? this == other : o == null && IsNull(this); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		/// <summary>Destroyed at the end of the frame, as Unity does.</summary>
		public static void Destroy(Object o) { if (!IsNull(o)) Engine.destroyQueue.Add(o); }
		public static void DontDestroyOnLoad(Object o)
		{
			GameObject go = o as GameObject ?? (o as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.keepOnLoad = true;
		}

		/// <summary>Clones a GameObject (or a component's GameObject) with its children and components;
		/// references inside the clone point at the clone, as Unity's serialisation does.</summary>
		public static Object Instantiate(Object original)
		{
			if (original is GameObject go) return Cloner.Clone(go, null);
			if (original is Component c)
			{
				var map = new Dictionary<Object, Object>();
				Cloner.Clone(c.gameObject, map);
				return map[c];
			}
			// Anything but a GameObject or a component throws here, while Unity's Instantiate also
			// clones other objects such as materials and ScriptableObjects.
			throw new ArgumentException("Instantiate: " + original);
		}

		/// <summary>Every live object of the type, active or not.</summary>
		public static Object[] FindObjectsOfTypeIncludingAssets(Type type)
		{
			// Only objects in the engine's list are searched, so prefabs and other assets never
			// appear here, unlike Unity, whose IncludingAssets variant returns them too.
			var found = new List<Object>();
			foreach (GameObject go in Engine.objects.ToArray())
			{
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.components) if (type.IsInstanceOfType(c)) found.Add(c);
			}
			return found.ToArray();
		}

		/// <summary>The first active object of the type, or null.</summary>
		public static Object FindObjectOfType(Type type)
		{
			// A GameObject always passes this filter even when inactive, whereas Unity's
			// FindObjectOfType skips inactive objects.
			return FindObjectsOfTypeIncludingAssets(type).FirstOrDefault(o => !(o is Component c) || c.gameObject.activeInHierarchy);
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public Renderer renderer { get { return go.renderer; } }
		public ParticleSystem particleSystem { get { return go.particleSystem; } }
		public Camera camera { get { return go.camera; } }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
		public void SendMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { go.SendMessage(method, value, options); }
	}

	public class Behaviour : Component
	{
		internal bool enabledValue = true;
		public bool enabled
		{
			get { return enabledValue; }
			set
			{
				if (enabledValue == value) return;
				enabledValue = value;
				if (this is MonoBehaviour mb && go != null && go.activeInHierarchy && mb.awoken)
				{
					if (value) mb.Enable(); else mb.Disable();
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, startQueued;
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();

		/// <summary>
		/// The object's activity is not checked, so a coroutine starts here on an inactive object,
		/// where Unity logs an error and starts nothing.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var co = new Coroutine(this, routine);
			coroutines.Add(co);
			co.Step();
			return co;
		}
		internal void StopAllCoroutines() { foreach (var c in coroutines) c.done = true; coroutines.Clear(); }

		internal bool Call(string message, params object[] args) { return Messages.Invoke(this, message, args); }
		internal void Enable()
		{
			Call("OnEnable");
			if (!started && !startQueued) { startQueued = true; Engine.startQueue.Add(this); }
		}
		/// <summary>
		/// Coroutines stop on every disable, including enabled = false through the Behaviour
		/// setter; Unity stops them only when the GameObject goes inactive or the script is
		/// destroyed.
		/// </summary>
		internal void Disable() { Call("OnDisable"); StopAllCoroutines(); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeValue = true, keepOnLoad;
		public Transform transform { get; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { go = this };
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public bool activeSelf { get { return activeValue; } }
		public bool activeInHierarchy { get { return activeValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (activeValue == value) return;
			bool before = activeInHierarchy;
			activeValue = value;
			if (before != activeInHierarchy) Engine.ActiveChanged(this, !before);
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
		public T GetComponentInChildren<T>()
		{
			if (!activeInHierarchy) return default(T);
			T own = GetComponent<T>();
			if (own != null) return own;
			foreach (Transform child in transform.children)
			{
				T found = child.gameObject.GetComponentInChildren<T>();
				if (found != null) return found;
			}
			return default(T);
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			Cloner.Fill(c);
			c.go = this;
			components.Add(c);
			if (c is ParticleSystem && GetComponent<Renderer>() == null) AddComponent<ParticleSystemRenderer>();
			if (c is MonoBehaviour mb && activeInHierarchy && !Engine.building) Engine.Activate(mb);
			return c;
		}

		/// <summary>Calls every method of that name on the object's scripts, private ones too, with the
		/// value when the method takes one.</summary>
		public void SendMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			if (activeInHierarchy)
				foreach (var mb in components.OfType<MonoBehaviour>().ToArray())
					received |= Messages.Invoke(mb, method, value == null ? new object[0] : new[] { value });
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + method + " has no receiver!");
		}

		/// <summary>An active object by name, or by a path of names such as "Root/Child".</summary>
		public static GameObject Find(string name)
		{
			// A leading '/' gives an empty first name, so a path such as "/Root/Child" is not
			// found when Root has no parent, while Unity reads that form as a path from a scene
			// root.
			string[] path = name.Split('/');
			foreach (GameObject go in Engine.objects)
			{
				if (!go.activeInHierarchy || go.name != path[path.Length - 1]) continue;
				Transform t = go.transform;
				int i = path.Length - 2;
				while (i >= 0 && t.parent != null && t.parent.name == path[i]) { t = t.parent; i--; }
				if (i < 0) return go;
			}
			return null;
		}
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentValue;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		public Vector3 localEulerAngles { get; set; }
		public Quaternion localRotation { get { return Quaternion.Euler(localEulerAngles); } set { localEulerAngles = value.eulerAngles; } }

		public Transform parent
		{
			get { return parentValue; }
			set
			{
				// Local position, scale and angles stay as they were, so the world position moves
				// with the new parent; Unity's parent setter keeps the world position instead.
				bool before = gameObject.activeInHierarchy;
				parentValue?.children.Remove(this);
				parentValue = value;
				value?.children.Add(this);
				if (before != gameObject.activeInHierarchy) Engine.ActiveChanged(gameObject, !before);
			}
		}
		public Transform root { get { return parentValue == null ? this : parentValue.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public Transform FindChild(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

		Vector3 lossyScale { get { return parentValue == null ? localScale : Vector3.Scale(parentValue.lossyScale, localScale); } }
		/// <summary>World position from the parents' positions and scales; rotation does not move children here.</summary>
		public Vector3 position
		{
			get { return parentValue == null ? localPosition : parentValue.position + Vector3.Scale(parentValue.lossyScale, localPosition); }
			set
			{
				if (parentValue == null) { localPosition = value; return; }
				Vector3 s = parentValue.lossyScale, d = value - parentValue.position;
				localPosition = new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
			}
		}
		public Vector3 eulerAngles
		{
			// World angles are plain sums of the parents' angles and are never wrapped; Unity
			// combines rotations as quaternions and reports angles between 0 and 360.
			get { return parentValue == null ? localEulerAngles : parentValue.eulerAngles + localEulerAngles; }
			set { localEulerAngles = parentValue == null ? value : value - parentValue.eulerAngles; }
		}
	}

	/// <summary>Finds and calls a script's message methods (Awake, Update, SendMessage targets) by name.</summary>
	static class Messages
	{
		static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();

		static MethodInfo Find(Type type, string name, int args)
		{
			var key = (type, name, args);
			if (cache.TryGetValue(key, out MethodInfo found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args && !m.IsGenericMethodDefinition);
			return cache[key] = found;
		}

		public static bool Invoke(MonoBehaviour mb, string name, object[] args)
		{
			MethodInfo m = Find(mb.GetType(), name, args.Length);
			if (m == null && args.Length == 1) m = Find(mb.GetType(), name, 0);
			if (m == null) return false;
			object[] pass = m.GetParameters().Length == 0 ? null : args;
			try
			{
				object result = m.Invoke(mb, pass);
				if (result is IEnumerator routine && m.ReturnType == typeof(IEnumerator)) mb.StartCoroutine(routine);
			}
			catch (TargetInvocationException e)
			{
				// As Unity does, the exception is logged and the other scripts go on.
				Debug.LogError(e.InnerException);
			}
			return true;
		}
	}

	/// <summary>Instantiate's copy: every object of the hierarchy is made again, then each component's
	/// serialised fields (public, or marked SerializeField) are copied, pointing inside the clone where
	/// the original pointed inside the original.</summary>
	static class Cloner
	{
		public static GameObject Clone(GameObject original, Dictionary<Object, Object> map)
		{
			map = map ?? new Dictionary<Object, Object>();
			GameObject root = MakeObjects(original, null, map);
			root.name = original.name + "(Clone)";
			foreach (var pair in map.ToList())
				if (pair.Key is Component src && !(src is Transform)) CopyFields(src, (Component)pair.Value, map);
			if (root.activeInHierarchy) Engine.ActiveChanged(root, true);
			return root;
		}

		static GameObject MakeObjects(GameObject original, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(original.name) { activeValue = original.activeValue };
			map[original] = go;
			map[original.transform] = go.transform;
			Transform t = go.transform, o = original.transform;
			t.parentValue = parent;
			parent?.children.Add(t);
			t.localPosition = o.localPosition; t.localScale = o.localScale; t.localEulerAngles = o.localEulerAngles;
			foreach (Component c in original.components)
			{
				if (c is Transform) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.go = go;
				if (c is Behaviour b) ((Behaviour)copy).enabledValue = b.enabledValue;
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in o.children) MakeObjects(child.gameObject, t, map);
			return go;
		}

		static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in SerializedFields(src.GetType())) f.SetValue(dst, Copy(f.GetValue(src), map));
		}

		static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsNotSerialized || f.Name.Contains("<")) continue;
					if (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null || IsStandIn(t)) yield return f;
				}
		}

		/// <summary>As Unity's serialiser leaves a new component: serialised strings, lists, arrays and
		/// [Serializable] objects are never null.</summary>
		public static void Fill(object o, int depth = 0)
		{
			if (depth > 6) return;
			foreach (FieldInfo f in SerializedFields(o.GetType()))
			{
				Type type = f.FieldType;
				if (f.GetValue(o) != null || typeof(Object).IsAssignableFrom(type) || typeof(Delegate).IsAssignableFrom(type)) continue;
				object value = null;
				if (type == typeof(string)) value = "";
				else if (type.IsArray && type.GetArrayRank() == 1) value = Array.CreateInstance(type.GetElementType(), 0);
				else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) value = Activator.CreateInstance(type);
				else if (type.IsClass && !type.IsAbstract && type.IsSerializable && type.Namespace?.StartsWith("System") != true && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
				{
					value = Activator.CreateInstance(type, true);
					Fill(value, depth + 1);
				}
				if (value != null) f.SetValue(o, value);
			}
		}

		// The stand-ins' own private state (a label's text, a tween's ends) is copied too, as Unity copies
		// what their serialised fields hold.
		static bool IsStandIn(Type t) { return t.Assembly == typeof(Cloner).Assembly; }

		static object Copy(object value, Dictionary<Object, Object> map)
		{
			if (value == null || value is string || value.GetType().IsValueType) return value;
			if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
			if (value is Array a)
			{
				// Arrays of more than one dimension become null in the clone; Unity does not
				// serialise them, so its clone keeps the value its own field initialiser gives.
				if (a.Rank != 1) return null;
				Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(Copy(a.GetValue(i), map), i);
				return copy;
			}
			Type type = value.GetType();
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value) list.Add(Copy(item, map));
				return list;
			}
			if (type.IsSerializable && (type.Namespace == null || !type.Namespace.StartsWith("System")) && !(value is Delegate))
			{
				object copy = Activator.CreateInstance(type, true);
				CopyFields(value, copy, map);
				return copy;
			}
			// Any other object, such as a public Dictionary, ends up shared by original and clone
			// here; Unity does not serialise it, leaving the clone's field as its initialiser made
			// it.
			return value;
		}
	}
}
