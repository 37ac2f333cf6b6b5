/*
 * Manages one SQLite connection for the app. Open copies a database file from StreamingAssets to
 * the persistent data folder when the copy is missing or overwriting is enabled, then opens that
 * copy. Key, Rekey, LastInsertRowId and Close act on the resulting handle. The component lives on
 * a GameObject that is found or created by name and kept across scene loads.
 */
namespace Cross.SQLite
{
	using System;
	using System.IO;
	using Community.CsharpSqlite;
	using JsonFx.Json;
	using UnityEngine;

	public class SingleDatabaseSQLiteManager : MonoBehaviour
	{
		// Singleton Pattern
		private static SingleDatabaseSQLiteManager instance = null;
		/// <summary>
		/// Looks the object up by name first so an existing one is reused; otherwise it creates the
		/// object, and it adds the component only if it is absent.
		/// </summary>
		public static SingleDatabaseSQLiteManager Instance
		{
			get
			{
				if(instance == null)
				{
					GameObject obj = GameObject.Find("SingleDatabaseSQLiteManager");

					// prevent creating copies of singletons when referencing from another object
					if(obj == null)
						obj = new GameObject("SingleDatabaseSQLiteManager");

					instance = obj.GetComponent<SingleDatabaseSQLiteManager>();

					if(instance == null)
						instance = obj.AddComponent<SingleDatabaseSQLiteManager>();
				}

				return instance;
			}
		}

		public const string DatabeseFileUnit = ".db";

		public UnityEngine.Object databaseFile   = null;
		public bool               overwriteIfExists = false;

		private string databaseFilePath = null;

		private Sqlite3.sqlite3 db = null;

		private SingleDatabaseSQLiteManager() {}

		// Use this for initialization
		void Start()
		{
			DontDestroyOnLoad(this.gameObject);
		}

		// ファイル名で Open
		// 注： databaseファイル はinspectorで指定する
		public void Open(string filename)
		{
			// Only one connection may be open at a time, so call Close before opening again.
			if (db != null) throw new Exception("Error database already open!");

			if (this.databaseFile == null) { Debug.Log("データベースが設定されていません。"); return; }

			// The file name comes from the inspector asset's name plus ".db"; the filename
			// argument appears only in the error message.
			string source      = Application.streamingAssetsPath + "/" + this.databaseFile.name + DatabeseFileUnit;
			string destination = Application.persistentDataPath  + "/" + this.databaseFile.name + DatabeseFileUnit;

			bool exists = File.Exists(destination);
			if (!exists || overwriteIfExists) File.Copy(source, destination, true);
			
			// Open the DB
			int result = Sqlite3.sqlite3_open(destination, out db);
			
			if (result != 0)
			{
				// Clears the handle so a later Open is allowed.
				db = null;
				throw new IOException("Error with opening database " + filename + " !");
			}
		}

		public void Key(string hexkey)
		{
			// Acts on the handle from Open, so call it after opening.
			Sqlite3.sqlite3_key(db, hexkey, hexkey.Length);
		}

		public void Rekey(string hexkey)
		{
			Sqlite3.sqlite3_rekey(db, hexkey, hexkey.Length);
		}

		public Sqlite3.sqlite3 Connection() { return db; }

		public long LastInsertRowId()
		{
			if (db == null) throw new Exception("Error database not ready!");

			return Sqlite3.sqlite3_last_insert_rowid(db);
		}

		public void Close()
		{
			// Repeated calls do nothing once the handle is cleared.
			if (db != null) 
			{
				Sqlite3.sqlite3_close(db);
				db = null;
			}
		}
	}
}
