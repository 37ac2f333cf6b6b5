// Stand-in for Unity's runtime services: Time, Input, Screen, Debug, Application (scenes that the
// host registers, a settable platform and data folder), PlayerPrefs kept in a file, and WWW/WWWForm
// doing real HTTP. The environment variable GAME_SERVER (for example http://127.0.0.1:8080) rewrites
// the scheme, host and port of every URL, so that runs and tests reach the game server stand-in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public enum KeyCode { None, Escape, Menu }
	public enum RuntimePlatform { LinuxPlayer, Android }

	public static class Time
	{
		public static float deltaTime { get; private set; }
		public static float smoothDeltaTime { get; private set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1f;
		public static float time { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }

		internal static void Advance(float dt)
		{
			deltaTime = dt * timeScale;
			smoothDeltaTime = frameCount == 0 ? deltaTime : smoothDeltaTime * 0.8f + deltaTime * 0.2f;
			time += deltaTime;
			// In this stub, realtimeSinceStartup advances by the simulated frame step, as
			// deltaTime does, but ignores timeScale; in Unity it follows the wall clock.
			realtimeSinceStartup += dt;
			frameCount++;
		}
		internal static void Reset() { deltaTime = smoothDeltaTime = time = realtimeSinceStartup = 0; timeScale = 1; frameCount = 0; }
	}

	/// <summary>The host sets the mouse and presses keys; Down and Up hold for the one frame in which
	/// the state changed.</summary>
	public static class Input
	{
		static bool held, wasHeld, pressedThisFrame, releasedThisFrame;
		static readonly HashSet<KeyCode> keysQueued = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();
		public static Vector3 mousePosition { get; set; }

		public static void SetMouseButton(bool down) { held = down; }
		public static void PressKey(KeyCode key) { keysQueued.Add(key); }

		/// <summary>
		/// Only button 0, the left button, can ever report true in this stub, unlike Unity, which
		/// also tracks buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && pressedThisFrame; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && releasedThisFrame; }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

		internal static void BeginFrame()
		{
			pressedThisFrame = held && !wasHeld;
			releasedThisFrame = !held && wasHeld;
			wasHeld = held;
			keysDown.Clear();
			keysDown.UnionWith(keysQueued);
			keysQueued.Clear();
		}
		internal static void Reset() { held = wasHeld = pressedThisFrame = releasedThisFrame = false; keysQueued.Clear(); keysDown.Clear(); mousePosition = Vector3.zero; }
	}

	public static class Screen
	{
		/// <summary>
		/// Here width and height are settable and start at fixed values, unlike Unity, where they
		/// are read-only and come from the real window.
		/// </summary>
		public static int width { get; set; } = 640;
		public static int height { get; set; } = 1136;
	}

	public static class Debug
	{
		public static Action<string> output = Console.WriteLine;
		public static void Log(object message) { output(message?.ToString()); }
		public static void LogError(object message) { output("Error: " + message); }
	}

	public static class Application
	{
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
		/// <summary>
		/// This is always true in this stub; in Unity it is false in the editor outside Play mode.
		/// </summary>
		public static bool isPlaying { get { return true; } }
		public static string loadedLevelName { get; internal set; } = "";
		public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "unity-player");
		public static string streamingAssetsPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
		/// <summary>Every URL that OpenURL was asked to open, in order.</summary>
		public static readonly List<string> openedUrls = new List<string>();
		public static bool quitRequested { get; private set; }

		/// <summary>
		/// The URL is only recorded and logged here, unlike Unity, which opens it in the browser or
		/// handler of the platform.
		/// </summary>
		public static void OpenURL(string url) { openedUrls.Add(url); Debug.Log("OpenURL: " + url); }

		/// <summary>Loads when the returned operation allows scene activation, at the next frame.</summary>
		public static AsyncOperation LoadLevelAsync(string name)
		{
			var op = new AsyncOperation { sceneName = name };
			Engine.pendingLoad = op;
			return op;
		}

		public static void Quit()
		{
			if (quitRequested) return;
			quitRequested = true;
			Engine.Broadcast("OnApplicationQuit");
			PlayerPrefs.Save();
		}
		internal static void Reset() { quitRequested = false; openedUrls.Clear(); loadedLevelName = ""; platform = RuntimePlatform.LinuxPlayer; }
	}

	/// <summary>Key/value pairs kept in prefs.txt under Application.persistentDataPath, written on
	/// every change.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string loadedFrom;

		static Dictionary<string, string> Values
		{
			get
			{
				string file = FilePath;
				if (values == null || loadedFrom != file)
				{
					values = new Dictionary<string, string>();
					loadedFrom = file;
					if (File.Exists(file))
						foreach (string line in File.ReadAllLines(file))
						{
							int tab = line.IndexOf('\t');
							if (tab >= 0) values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
						}
				}
				return values;
			}
		}
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "prefs.txt"); } }
		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			return System.Text.RegularExpressions.Regex.Replace(s, @"\\(.)", m => m.Groups[1].Value switch { "n" => "\n", "t" => "\t", "r" => "\r", var other => other });
		}
		/// <summary>
		/// Each Set writes the whole file at once in this stub, whereas Unity keeps changes in
		/// memory until Save or quit.
		/// </summary>
		static void Set(string key, string value) { Values[key] = value; Save(); }

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0) { return Values.TryGetValue(key, out string v) && float.TryParse(v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float f) ? f : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out string v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { Set(key, value.ToString()); }
		public static void SetFloat(string key, float value) { Set(key, value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllLines(FilePath, Values.Select(p => Escape(p.Key) + "\t" + Escape(p.Value)));
		}
	}

	/// <summary>Assets under a Resources folder: a file of that name with any extension, loaded as a
	/// TextAsset, from the folder Resources beside the program.</summary>
	public static class Resources
	{
		public static string path { get; } = Path.Combine(AppContext.BaseDirectory, "Resources");

		/// <summary>
		/// This stub always returns a TextAsset holding the raw bytes of the first file it finds
		/// with that name, whatever its type. Unity instead loads assets built into the player and
		/// returns them as their own types.
		/// </summary>
		public static Object Load(string name)
		{
			string dir = Path.GetDirectoryName(Path.Combine(path, name));
			string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(name) + ".*").FirstOrDefault() : null;
			return file == null ? null : new TextAsset(Path.GetFileName(name), File.ReadAllBytes(file));
		}
	}

	public sealed class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string name, string value) { fields.Add(new KeyValuePair<string, string>(name, value ?? "")); }
		public void AddField(string name, int value) { AddField(name, value.ToString()); }
	}

	/// <summary>An HTTP request that runs in the background; isDone turns true when the answer (or the
	/// error) has arrived.</summary>
	public sealed class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		static int pending;
		readonly Task<(byte[] bytes, string error)> request;

		public WWW(string url) : this(url, (WWWForm)null) { }
		/// <summary>Told of every request: its URL and its form fields.</summary>
		public static Action<string, string> onRequest;

		public WWW(string url, WWWForm form)
		{
			this.url = Rewrite(url);
			onRequest?.Invoke(this.url, form == null ? "" : string.Join("&", form.fields.Select(f => f.Key + "=" + f.Value)));
			System.Threading.Interlocked.Increment(ref pending);
			request = Send(this.url, form);
		}

		/// <summary>Requests still on their way, over every WWW.</summary>
		public static int Pending { get { return pending; } }

		/// <summary>Points the URL at GAME_SERVER's scheme, host and port when that is set.</summary>
		public static string Rewrite(string url)
		{
			string server = Environment.GetEnvironmentVariable("GAME_SERVER");
			if (string.IsNullOrEmpty(server) || !Uri.TryCreate(url, UriKind.Absolute, out Uri uri)) return url;
			var to = new Uri(server);
			return new UriBuilder(uri) { Scheme = to.Scheme, Host = to.Host, Port = to.Port }.Uri.ToString();
		}

		static async Task<(byte[], string)> Send(string url, WWWForm form)
		{
			try
			{
				HttpResponseMessage response = form == null
					? await client.GetAsync(url).ConfigureAwait(false)
					: await client.PostAsync(url, new FormUrlEncodedContent(form.fields)).ConfigureAwait(false);
				byte[] body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
				return (body, response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase);
			}
			catch (Exception e)
			{
				return (new byte[0], e.InnerException?.Message ?? e.Message);
			}
			finally
			{
				System.Threading.Interlocked.Decrement(ref pending);
			}
		}

		public string url { get; }
		public bool isDone { get { return request.IsCompleted; } }
		public string error { get { return isDone ? request.Result.error : null; } }
		public byte[] bytes { get { return isDone ? request.Result.bytes : new byte[0]; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
		public Texture2D texture
		{
			get
			{
				var t = new Texture2D(2, 2, TextureFormat.ARGB32, false);
				t.LoadImage(bytes);
				return t;
			}
		}
	}
}
