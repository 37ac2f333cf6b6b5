// Server operations, the key-value store, the single SQLite file and the helpers.
using System;
using System.Collections;
using System.IO;
using Aiming.IteratorTasks;
using Cross;
using ObveZa.Basic;
using UnityEngine;
using Xunit;

/// <summary>
/// Exercises shared library code on a freshly booted player. The areas covered are JSON posts to
/// the server started by Play.StartServer, the typed key-value store, the single SQLite file copied
/// from streaming assets, cancellation tokens, collection and cast helpers, texture loading,
/// message senders, the mesh merger and the singleton components. Server checks read Play.Requests,
/// the log the server writes, and StopServer points GAME_SERVER at a port with no listener to force
/// failures. Store and singleton checks use Play.Restart or a scene change to show what survives.
/// </summary>
public class LibraryTests
{
	[Fact]
	public void OperationPostsOnStartAndParsesTheAnswer()
	{
		Play.StartServer();
		Play.Fresh();
		bool ok = false, failed = false;
		// A null value in the name-value pairs is posted as empty, as user_name= shows below.
		JsonOperation operation = JsonManager.Create("https://game-api.example/jewels9web/rest/battle/loadDateTime", () => ok = true, () => failed = true, "device_id", "D1", "user_name", null);
		Engine.Run(0.1f);
		// Creating the operation sends nothing; the request goes out only after Start.
		Assert.DoesNotContain("D1", Play.Requests);

		operation.Start();
		Engine.Run(0.1f);

		Assert.True(ok);
		Assert.False(failed);
		Assert.Contains("POST /jewels9web/rest/battle/loadDateTime device_id=D1&user_name=", Play.Requests);
		// The parsed year must match the local clock's year, so the answer really is decoded into
		// ServerDateTime fields.
		Assert.Equal(DateTime.Now.Year.ToString(), operation.GetJson<EventWindow.ServerDateTime>().dt_y);
		Assert.NotNull(operation.GetJson<EventWindow.ServerDateTime>());

		JsonOperation text = JsonManager.Create("http://img.promo.example/Icon/Icon_1/url.txt");
		text.Start();
		Engine.Run(0.1f);
		// A plain text answer does not parse, so GetJson returns null instead of throwing.
		Assert.Null(text.GetJson<EventWindow.ServerDateTime>());

		Play.StopServer();
		operation = JsonManager.Create("https://game-api.example/jewels9web/rest/battle/loadDateTime", () => ok = false, () => failed = true);
		operation.Start();
		Engine.Run(0.1f);
		Assert.True(failed);
		// ok is still true from the first operation, because this operation's success handler,
		// which would clear it, never ran.
		Assert.True(ok);
		Assert.Null(operation.GetJson<EventWindow.ServerDateTime>());
	}

	public class Item { public int count; public string label; }

	[Fact]
	public void KeyValueStoreKeepsEveryTypeAcrossRestart()
	{
		Play.Fresh();
		ObveZa.Basic.Data.ZDatabase.Save<bool>("bool", true);
		ObveZa.Basic.Data.ZDatabase.Save<byte[]>("bytes", new byte[] { 1, 2, 3 });
		ObveZa.Basic.Data.ZDatabase.Save<float>("float", 1.5f);
		ObveZa.Basic.Data.ZDatabase.Save<int>("int", 7);
		ObveZa.Basic.Data.ZDatabase.Save<string>("string", "C:\\new\\table\tseven\r\n");
		// An empty key is stored like any other key.
		ObveZa.Basic.Data.ZDatabase.Save<string>("", "blank");
		ObveZa.Basic.Data.ZDatabase.Save<Texture2D>("texture", new Texture2D(4, 8));
		ObveZa.Basic.Data.ZDatabase.Save<Vector2>("v2", new Vector2(1, 2));
		ObveZa.Basic.Data.ZDatabase.Save<Vector3>("v3", new Vector3(1, 2, 3));
		ObveZa.Basic.Data.ZDatabase.Save<Vector4>("v4", new Vector4(1, 2, 3, 4));
		ObveZa.Basic.Data.ZDatabase.Save<Item>("item", new Item { count = 2, label = "gem" });
		// A type other than T is not written.
		ObveZa.Basic.Data.ZDatabase.Save<Item>("wrong", "text");
		// The values are committed before Restart, which reloads the program on the same save
		// folder, so the loads below check what was stored.
		ObveZa.Basic.Data.Serialize.Commit();

		Play.Restart();

		Assert.True(ObveZa.Basic.Data.ZDatabase.LoadBool("bool", false));
		Assert.Equal(new byte[] { 1, 2, 3 }, ObveZa.Basic.Data.ZDatabase.LoadBytes("bytes"));
		Assert.Equal(1.5f, ObveZa.Basic.Data.ZDatabase.LoadFloat("float", 0));
		Assert.Equal(7, ObveZa.Basic.Data.ZDatabase.LoadInt("int", 0));
		// Backslashes, the tab and CRLF must round-trip unchanged.
		Assert.Equal("C:\\new\\table\tseven\r\n", ObveZa.Basic.Data.ZDatabase.LoadString("string"));
		Assert.Equal("blank", ObveZa.Basic.Data.ZDatabase.LoadString(""));
		Assert.Equal(8, ObveZa.Basic.Data.ZDatabase.LoadUnityTexture2D("texture").height);
		Assert.Equal(2f, ObveZa.Basic.Data.ZDatabase.LoadVector2("v2").y);
		Assert.Equal(3f, ObveZa.Basic.Data.ZDatabase.LoadVector3("v3").z);
		Assert.Equal(4f, ObveZa.Basic.Data.ZDatabase.LoadVector4("v4").w);
		Assert.Equal("gem", ObveZa.Basic.Data.ZDatabase.Load<Item>("item", null).label);
		Assert.Null(ObveZa.Basic.Data.ZDatabase.Load<Item>("wrong", null));
		// A missing key returns the given default, here 5.
		Assert.Equal(5, ObveZa.Basic.Data.ZDatabase.Load("missing", 5));
	}

	[Fact]
	public void SingleDatabaseIsCopiedOnceOpenedAndClosed()
	{
		Play.Fresh();
		string streaming = Path.Combine(Application.persistentDataPath, "streaming");
		Directory.CreateDirectory(streaming);
		// An empty database file in the streaming folder serves as the copy source.
		File.WriteAllBytes(Path.Combine(streaming, "game.db"), new byte[0]);
		Application.streamingAssetsPath = streaming;
		Cross.SQLite.SingleDatabaseSQLiteManager manager = Cross.SQLite.SingleDatabaseSQLiteManager.Instance;
		manager.databaseFile = new TextAsset("game", new byte[0]);
		string local = Path.Combine(Application.persistentDataPath, "game.db");

		// Open copies game.db from streaming assets into persistentDataPath when no local copy
		// exists.
		manager.Open("game");
		Assert.True(File.Exists(local));
		Assert.NotNull(manager.Connection());
		manager.Key("0011");
		Assert.Equal(0, manager.LastInsertRowId());
		// Opening again while a connection is open throws.
		Assert.Throws<Exception>(() => manager.Open("game"));
		manager.Close();
		Assert.Null(manager.Connection());
		// After Close the manager has no connection, so queries throw.
		Assert.Throws<Exception>(() => manager.LastInsertRowId());

		// The local copy is kept unless overwriteIfExists.
		File.WriteAllText(local, "kept");
		manager.Open("game");
		manager.Close();
		Assert.Equal("kept", File.ReadAllText(local));
		manager.overwriteIfExists = true;
		manager.Open("game");
		manager.Close();
		// With overwriteIfExists set, the empty source replaces the four-byte "kept" file, leaving
		// a length of 0.
		Assert.Equal(0, new FileInfo(local).Length);
		// Instance returns the same manager across every open and close cycle.
		Assert.Same(manager, Cross.SQLite.SingleDatabaseSQLiteManager.Instance);
	}

	[Fact]
	public void CancellationRunsHandlersAndThrowsItsReason()
	{
		var source = new CancellationTokenSource();
		int called = 0;
		source.Token.Register(() => called++);
		// The token is not cancelled yet, so this call must not throw.
		source.Token.ThrowIfCancellationRequested();
		Assert.False(CancellationToken.None.IsCancellationRequested);

		source.Cancel();
		Assert.Equal(1, called);
		Assert.True(source.Token.IsCancellationRequested);
		// Cancel runs the registered handler once, and a plain cancel throws
		// TaskCanceledException.
		Assert.Throws<System.Threading.Tasks.TaskCanceledException>(() => source.Token.ThrowIfCancellationRequested());

		var reasoned = new CancellationTokenSource();
		reasoned.Cancel(new TimeoutException());
		// A reason given to Cancel is thrown as it is, instead of the default exception.
		Assert.Throws<TimeoutException>(() => reasoned.Token.ThrowIfCancellationRequested());
	}

	[Fact]
	public void CollectionHelpersRejectOddAndEmptyInput()
	{
		// Three items cannot form key-value pairs, so the result is null, and so is the result for
		// no input at all.
		Assert.Null(Collection.CollectionToDictionary("a", "1", "b"));
		Assert.Null(Collection.CollectionToDictionary());
		Assert.Equal("2", Collection.CollectionToDictionary("a", "1", "b", "2")["b"]);
		Assert.Null(Collection.CollectionToHashtable("k"));
		Assert.Equal(3, Collection.CollectionToHashtable("k", (object)3)["k"]);
		Assert.True(Collection.IsNullOrEmpty((int[])null));
		// IsNullOrExist answers false for index 0 of a one-item array and true for index 1, which
		// lies past its end.
		Assert.False(Collection.IsNullOrExist(new[] { 1 }, 0));
		Assert.True(Collection.IsNullOrExist(new[] { 1 }, 1));
		Assert.Equal(new[] { 1, 2 }, Collection.ToList(1, 2));

		GameObject labelled = new GameObject("Labelled");
		labelled.AddComponent<UILabel>();
		// The null argument and the GameObject without a UIWidget are skipped, leaving one entry;
		// with no match at all the result is null.
		Assert.Single(Cast.GetUpCastList<UIWidget>(null, new GameObject("Bare"), labelled));
		Assert.Null(Cast.GetUpCastList<UIWidget>(new GameObject("Bare")));
	}

	[Fact]
	public void TexturesComeFromPngBytesAndNamedAssets()
	{
		byte[] png = new Texture2D(16, 32).EncodeToPNG();
		Assert.Equal(32, png.ToTexture2D().height);
		// Empty bytes give null rather than an empty texture.
		Assert.Null(new byte[0].ToTexture2D());

		var assets = new Cross.ScriptableObject.TextAsset();
		// The null entry must be skipped while searching by name.
		assets.asset = new System.Collections.Generic.List<TextAsset> { null, new TextAsset("icon", png) };
		Assert.Equal(16, assets.GetTexture2D("icon").width);
		Assert.Null(assets.GetTexture2D("other"));

		var pool = new Cross.ScriptableObject.ObjectPool();
		pool.asset = new System.Collections.Generic.List<UnityEngine.Object> { new Material("icon"), png.ToTexture2D() };
		pool.asset[1].name = "icon";
		// Only the texture is expected back, even though a Material comes first in the list.
		Assert.Same(pool.asset[1], pool.GetTexture2D("icon"));
	}

	[Fact]
	public void CallMethodsSendTheirMessage()
	{
		Play.Fresh();
		Receiver receiver = null;
		Engine.Build(() => receiver = new GameObject("Receiver").AddComponent<Receiver>());

		// global::CallMethod passes one argument, so the receiver records "a";
		// Cross.CallMethod.Call passes none, which is recorded as "".
		new global::CallMethod(receiver.gameObject, "Got", "a").Send();
		new Cross.CallMethod(receiver.gameObject, "Got").Call();
		// Null targets are ignored: nothing is recorded and nothing throws.
		new Cross.CallMethod(null, "Got").Call();
		new global::CallMethod(null, "Got", "c").Send();

		Assert.Equal(new[] { "a", "" }, receiver.got);
	}

	[Fact]
	public void MeshMergerJoinsMeshesWithOffsetTriangles()
	{
		Play.Fresh();
		MeshMerger merger = null;
		MeshFilter a = null, b = null;
		Engine.Build(() =>
		{
			merger = new GameObject("Merged").AddComponent<MeshMerger>();
			merger.meshFilters = new MeshFilter[0];
			a = new GameObject("A").AddComponent<MeshFilter>();
			b = new GameObject("B").AddComponent<MeshFilter>();
			a.gameObject.AddComponent<MeshRenderer>().material = new Material("stone");
			a.mesh.vertices = new Vector3[3];
			a.mesh.triangles = new[] { 0, 1, 2 };
			b.mesh.vertices = new Vector3[3];
			// B's triangle lists its vertices in reverse order, so the index offset is visible
			// after merging.
			b.mesh.triangles = new[] { 2, 1, 0 };
		});

		merger.Regist(new Component[] { a, b });

		SkinnedMeshRenderer skin = merger.GetComponent<SkinnedMeshRenderer>();
		// B's indices 2,1,0 are shifted by A's 3 vertices to 5,4,3, and the two vertex arrays are
		// joined into 6.
		Assert.Equal(new[] { 0, 1, 2, 5, 4, 3 }, skin.sharedMesh.triangles);
		Assert.Equal(6, skin.sharedMesh.vertices.Length);
		// The merged renderer takes A's material.
		Assert.Equal("stone", skin.material.name);
	}

	[Fact]
	public void SingletonsKeepOneInstance()
	{
		Play.Fresh();
		GameObject second = null, third = null, lastObject = null;
		Engine.Build(() =>
		{
			new GameObject("Unique").AddComponent<UniqueGameobject>();
			second = new GameObject("Unique2");
			second.AddComponent<UniqueGameobject>();
			new GameObject("Db").AddComponent<DBManagerBasic>();
			third = new GameObject("Db2");
			third.AddComponent<DBManagerBasic>();
			new GameObject("Android2").AddComponent<Cross.Android.AndroidManager>();
			lastObject = new GameObject("Last");
			lastObject.AddComponent<UnityObjectSingleton>();
		});
		// One step gives the duplicate singletons time to destroy themselves.
		Engine.Step(0.1f);

		// Unity's bool operator is false for destroyed objects, so the second copies are gone.
		Assert.False(second);
		Assert.False(third);
		Assert.Null(GameObject.Find("Android2"));
		Assert.Same(lastObject.GetComponent<UnityObjectSingleton>(), UnityObjectSingleton.GetInstance());
		// The manager created at boot, named Android, stays the instance, and the new Android2
		// object is destroyed.
		Assert.Equal("Android", Cross.Android.AndroidManager.Instance.name);

		// Leaving the title loads another scene, where the Db manager and AndroidManager persist
		// but the Unique object does not.
		Play.Click("StartButton");
		Assert.NotNull(GameObject.Find("Db"));
		Assert.NotNull(Cross.Android.AndroidManager.Instance);
		Assert.Null(GameObject.Find("Unique"));
	}
}
