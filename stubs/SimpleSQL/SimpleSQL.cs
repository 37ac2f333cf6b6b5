// Stand-in for the SimpleSQL plug-in, handing on to sqlite-net-pcl. The database file lives under
// Application.persistentDataPath as databaseFile's name + ".db"; when it does not exist yet it is
// created from databaseFile's text, the schema's SQL statements.
namespace SimpleSQL
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using SQLite;
	using UnityEngine;

	[AttributeUsage(AttributeTargets.Property)]
	public class PrimaryKeyAttribute : Attribute { }

	public class SimpleSQLManager : MonoBehaviour
	{
		public TextAsset databaseFile;
		SQLiteConnection connection;

		SQLiteConnection Connection
		{
			get
			{
				if (connection != null) return connection;
				Directory.CreateDirectory(Application.persistentDataPath);
				string path = Path.Combine(Application.persistentDataPath, databaseFile.name + ".db");
				bool create = !File.Exists(path);
				connection = new SQLiteConnection(path);
				if (create)
					foreach (string statement in databaseFile.text.Split(';'))
						if (statement.Trim().Length > 0) connection.Execute(statement);
				return connection;
			}
		}

		public List<T> Query<T>(string sql, params object[] args) where T : new() { return Connection.Query<T>(sql, args); }
		public int Execute(string sql, params object[] args) { return Connection.Execute(sql, args); }

		void OnDestroy() { connection?.Close(); connection = null; }
	}
}
