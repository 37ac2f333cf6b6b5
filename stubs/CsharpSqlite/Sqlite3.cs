// Stand-in for csharp-sqlite's Community.CsharpSqlite.Sqlite3, handing on to SQLitePCLRaw (the
// SQLite build that comes with sqlite-net-pcl). That build has no codec, so sqlite3_key and
// sqlite3_rekey answer SQLITE_ERROR, as csharp-sqlite does without SQLITE_HAS_CODEC.
namespace Community.CsharpSqlite
{
	using SQLitePCL;

	public class Sqlite3
	{
		public const int SQLITE_ERROR = 1;

		public class sqlite3
		{
			internal SQLitePCL.sqlite3 handle;
		}

		static Sqlite3() { raw.SetProvider(new SQLite3Provider_e_sqlite3()); }

		public static int sqlite3_open(string path, out sqlite3 db)
		{
			int rc = raw.sqlite3_open(path, out SQLitePCL.sqlite3 handle);
			db = new sqlite3 { handle = handle };
			return rc;
		}

		public static int sqlite3_key(sqlite3 db, string key, int length) { return db == null ? SQLITE_ERROR : KeyCall(() => raw.sqlite3_key(db.handle, System.Text.Encoding.UTF8.GetBytes(key.Substring(0, length)))); }
		public static int sqlite3_rekey(sqlite3 db, string key, int length) { return db == null ? SQLITE_ERROR : KeyCall(() => raw.sqlite3_rekey(db.handle, System.Text.Encoding.UTF8.GetBytes(key.Substring(0, length)))); }

		static int KeyCall(System.Func<int> call)
		{
			try { return call(); } catch (System.Exception) { return SQLITE_ERROR; }
		}

		public static long sqlite3_last_insert_rowid(sqlite3 db) { return raw.sqlite3_last_insert_rowid(db.handle); }
		public static int sqlite3_close(sqlite3 db) { return raw.sqlite3_close(db.handle); }
	}
}
