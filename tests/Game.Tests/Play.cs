// Test helpers: a fresh player built as the host builds it, the game server stand-in on a free
// loopback port, and board painting for deterministic stages.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
	static string dir;

	public static StringWriter ServerLog = new StringWriter();
	static int serverPort;

	/// <summary>The game server stand-in, started once, with GAME_SERVER pointing at it.</summary>
	public static string SettingsFile;

	public static void StartServer(string settingsJson = null)
	{
		if (serverPort == 0)
		{
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			serverPort = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			SettingsFile = Path.Combine(Path.GetTempPath(), "game-server-" + serverPort + ".json");
			GameServer.Start(serverPort, SettingsFile, ServerLog);
		}
		File.WriteAllText(SettingsFile, settingsJson ?? File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "settings.json")));
		lock (ServerLog) ServerLog.GetStringBuilder().Clear();
		Environment.SetEnvironmentVariable("GAME_SERVER", "http://127.0.0.1:" + serverPort);
	}

	/// <summary>Points every request at a port where nothing listens.</summary>
	public static void StopServer() { Environment.SetEnvironmentVariable("GAME_SERVER", "http://127.0.0.1:9"); }

	public static string Requests { get { lock (ServerLog) return ServerLog.ToString(); } }

	/// <summary>A new player with an empty save folder, booted to the title.</summary>
	public static void Fresh(bool android = false, string country = "US")
	{
		dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		Restart(android, country);
	}

	/// <summary>Quits and starts the program again on the same save folder.</summary>
	public static void Restart(bool android = false, string country = "US")
	{
		if (Environment.GetEnvironmentVariable("GAME_SERVER") == null) StopServer();
		Debug.output = _ => { };
		Engine.Reset();
		// What a new process starts with.
		SetStatic(typeof(SaveData), "initFlag", true);
		SetStatic(typeof(ORMAccess), "objCreated", false);
		SetStatic(typeof(StageModeManager), "firstClearFlag", false);
		SetStatic(typeof(WorldManager), "stageNumber", -1);
		WorldManager.worldMode = WorldManager.Mode.Normal;
		BlockManager.startCreateBlocks.Clear();
		// PlayerPrefs are read back from their file.
		SetStatic(typeof(PlayerPrefs), "values", null);
		Application.persistentDataPath = dir;
		Application.platform = android ? RuntimePlatform.Android : RuntimePlatform.LinuxPlayer;
		AndroidJavaObject.answers["getCountryCode"] = country;
		UnityEngine.Random.InitState(7);
		Scenes.Register(android);
		Engine.LoadScene("Boot");
		Engine.Run(1f);
	}

	public static void SetStatic(Type type, string field, object value)
	{
		type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).SetValue(null, value);
	}

	public static object Get(object target, string field)
	{
		for (Type t = target.GetType(); t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
			if (f != null) return f.GetValue(target);
		}
		throw new MissingFieldException(field);
	}

	public static T Find<T>() where T : UnityEngine.Object { return (T)UnityEngine.Object.FindObjectOfType(typeof(T)); }
	public static GameObject Obj(string name) { return GameObject.Find(name); }
	public static void Click(string name) { Program.Execute("click " + name); }

	public static BlockManager Board { get { return Find<BlockManager>(); } }
	public static StageModeManager Stage { get { return Find<StageModeManager>(); } }

	/// <summary>Loads the stage and colours its plain blocks so that no row or column holds a run:
	/// colour (x + 2y) mod 5.</summary>
	public static BlockManager LoadStage(int number)
	{
		Program.Execute("stage " + number);
		BlockManager board = Board;
		for (int y = 0; y < board.blockTotalY; y++)
			for (int x = 0; x < board.blockTotalX; x++)
				if (board.blocks[y, x].type == (int)BlockManager.Type.Normal) board.blocks[y, x].ChangeBlockColor((x + 2 * y) % 5);
		return board;
	}

	/// <summary>Row y gets colour c at x0..x0+length-2 and a different colour at x0+length-1, with c
	/// just above that cell: dragging it down makes a run of that length.</summary>
	public static void PaintRun(BlockManager board, int x0, int y, int c, int length)
	{
		for (int x = x0; x < x0 + length - 1; x++) board.blocks[y, x].ChangeBlockColor(c);
		board.blocks[y, x0 + length - 1].ChangeBlockColor((c + 1) % 5);
		board.blocks[y - 1, x0 + length - 1].ChangeBlockColor(c);
	}

	public static void Settle(float seconds = 3f) { Engine.Run(seconds); }
}
