// Stand-in for the Unity engine's player loop: the host (or a test) calls Engine.Step to run one
// frame: scene loads, Start, Update, coroutines, LateUpdate, end-of-frame coroutines and the
// deferred Destroy, in Unity's order. Scenes are builders that the host registers by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> startQueue = new List<MonoBehaviour>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static AsyncOperation pendingLoad;
		internal static bool building;

		/// <summary>Registers what loading the scene of that name builds.</summary>
		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		/// <summary>Unloads every object not kept with DontDestroyOnLoad and builds the named scene now.</summary>
		public static void LoadScene(string name)
		{
			if (!scenes.TryGetValue(name, out Action build)) { Debug.LogError("Level '" + name + "' is not registered"); return; }
			foreach (GameObject go in objects.Where(o => o.transform.parent == null && !o.keepOnLoad).ToList()) DestroyNow(go);
			Application.loadedLevelName = name;
			Build(build);
		}

		/// <summary>Runs a builder as a scene load does: every field is set before the first Awake, and
		/// the new objects wake in the order they were made.</summary>
		public static void Build(Action build)
		{
			var before = new HashSet<GameObject>(objects);
			building = true;
			try { build(); }
			finally { building = false; }
			foreach (GameObject go in objects.Where(o => !before.Contains(o) && o.transform.parent == null).ToList())
				if (!go.destroyed && go.activeInHierarchy) ActiveChanged(go, true);
		}

		/// <summary>Runs one frame of dt seconds of real time.</summary>
		public static void Step(float dt)
		{
			Time.Advance(dt);
			Input.BeginFrame();
			if (pendingLoad != null && pendingLoad.allowSceneActivation)
			{
				AsyncOperation op = pendingLoad;
				pendingLoad = null;
				LoadScene(op.sceneName);
				op.isDone = true;
			}
			RunStarts();
			ForEachScript(mb => mb.Call("Update"));
			ForEachScript(mb => { foreach (var co in mb.coroutines.ToArray()) if (!(co.waitFor is WaitForEndOfFrame)) co.Resume(); });
			ForEachScript(mb => mb.Call("LateUpdate"));
			ForEachScript(mb => { foreach (var co in mb.coroutines.ToArray()) if (co.waitFor is WaitForEndOfFrame) co.Resume(); });
			while (destroyQueue.Count > 0)
			{
				Object o = destroyQueue[0];
				destroyQueue.RemoveAt(0);
				DestroyNow(o);
			}
		}

		/// <summary>Runs frames of dt until seconds of game time have passed. Frames run faster than
		/// the clock, so before each frame the loop waits (up to 10 s) for the answers of the HTTP
		/// requests on their way: a server answers within a frame.</summary>
		public static void Run(float seconds, float dt = 1f / 60f)
		{
			for (float t = 0; t < seconds - 1e-6f; t += dt)
			{
				var clock = System.Diagnostics.Stopwatch.StartNew();
				while (WWW.Pending > 0 && clock.Elapsed.TotalSeconds < 10) System.Threading.Thread.Sleep(1);
				Step(dt);
			}
		}

		/// <summary>Every live script of an object that is active, in creation order.</summary>
		public static IEnumerable<MonoBehaviour> Scripts()
		{
			return objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();
		}

		static void ForEachScript(Action<MonoBehaviour> action)
		{
			foreach (MonoBehaviour mb in Scripts())
				if (!mb.destroyed && mb.enabledValue && mb.started && mb.gameObject.activeInHierarchy) action(mb);
		}

		static void RunStarts()
		{
			while (startQueue.Count > 0)
			{
				MonoBehaviour mb = startQueue[0];
				startQueue.RemoveAt(0);
				mb.startQueued = false;
				if (mb.destroyed || mb.started || !mb.enabledValue || !mb.gameObject.activeInHierarchy) continue;
				mb.started = true;
				mb.Call("Start");
			}
		}

		internal static void Activate(MonoBehaviour mb)
		{
			if (!mb.awoken) { mb.awoken = true; mb.Call("Awake"); }
			if (!mb.destroyed && mb.enabledValue && mb.gameObject.activeInHierarchy) mb.Enable();
		}

		/// <summary>The object's active-in-hierarchy state changed: wake, enable or disable its scripts
		/// and those of its children that follow it.</summary>
		internal static void ActiveChanged(GameObject go, bool nowActive)
		{
			if (building) return;
			foreach (Component c in go.components.ToArray())
			{
				if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
				if (nowActive) Activate(mb);
				else if (mb.awoken && mb.enabledValue) mb.Disable();
			}
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeSelf) ActiveChanged(child.gameObject, nowActive);
		}

		internal static void DestroyNow(Object o)
		{
			if (o is null || o.destroyed) return;
			if (o is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				bool active = go.activeInHierarchy;
				foreach (Component c in go.components.ToArray()) DestroyComponent(c, active);
				go.transform.parent?.children.Remove(go.transform);
				go.destroyed = true;
				objects.Remove(go);
			}
			else if (o is Transform t) DestroyNow(t.gameObject);
			else if (o is Component c)
			{
				DestroyComponent(c, c.gameObject.activeInHierarchy);
				c.gameObject.components.Remove(c);
			}
			else o.destroyed = true;
		}

		static void DestroyComponent(Component c, bool active)
		{
			if (c is MonoBehaviour mb && mb.awoken)
			{
				if (active && mb.enabledValue) mb.Disable();
				mb.Call("OnDestroy");
			}
			c.destroyed = true;
		}

		/// <summary>Sends a message to every script, as Unity does for OnApplicationQuit and OnApplicationPause.</summary>
		public static void Broadcast(string message, params object[] args)
		{
			foreach (MonoBehaviour mb in Scripts()) if (!mb.destroyed) mb.Call(message, args);
		}

		/// <summary>Forgets every object, scene and queued work: a fresh player for the next test.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.Where(o => o.transform.parent == null).ToList()) DestroyNow(go);
			objects.Clear(); startQueue.Clear(); destroyQueue.Clear(); scenes.Clear();
			pendingLoad = null;
			Time.Reset();
			Input.Reset();
			Application.Reset();
			AndroidJavaObject.Reset();
		}
	}

	public sealed class Coroutine
	{
		readonly MonoBehaviour owner;
		readonly Stack<IEnumerator> routines = new Stack<IEnumerator>();
		internal object waitFor;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; routines.Push(routine); }

		bool Ready()
		{
			switch (waitFor)
			{
				case WWW www: return www.isDone;
				case AsyncOperation op: return op.isDone;
				case Coroutine co: return co.done;
				default: return true;
			}
		}

		int lastStep = -1;

		/// <summary>A yield resumes in a later frame; only WaitForEndOfFrame resumes in the same one.</summary>
		internal void Resume() { if (!done && (lastStep != Time.frameCount || waitFor is WaitForEndOfFrame) && Ready()) Step(); }

		internal void Step()
		{
			lastStep = Time.frameCount;
			waitFor = null;
			while (routines.Count > 0)
			{
				IEnumerator top = routines.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogError(e); routines.Clear(); break; }
				if (!more) { routines.Pop(); continue; }
				if (top.Current is IEnumerator nested) { routines.Push(nested); continue; }
				waitFor = top.Current;
				return;
			}
			done = true;
			owner.coroutines.Remove(this);
		}
	}

	public class YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public class AsyncOperation : YieldInstruction
	{
		internal string sceneName;
		public bool isDone { get; internal set; }
		public bool allowSceneActivation { get; set; } = true;
	}
}
