/*
 * Static helpers that test arrays, lists and tables for null or emptiness and build arrays, lists,
 * Hashtables and string dictionaries from flat params arguments. The builders read the arguments
 * as alternating key and value, so ("a","1","b","2") gives a→1 and b→2. They return null for no
 * arguments, and for an odd count they log an error and return null. Cast relies on IsNullOrEmpty
 * and AddCollection here.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ObveZa.Basic
{
	public static class Collection
	{
		#region NullableChecker.
		public static bool IsNullOrEmpty<T>(T[] collection)
		{
			return (collection == null || collection.Length == 0);
		}

		public static bool IsNullOrEmpty<T>(T[,] collection)
		{
			return (collection == null || collection.Length == 0);
		}

		public static bool IsNullOrEmpty<T>(List<T> collection)
		{
			return (collection == null || collection.Count == 0);
		}

		public static bool IsNullOrEmpty(Hashtable collection)
		{
			return (collection == null || collection.Count == 0);
		}

		/// <summary>
		/// Returns true when the slot cannot be used: no array, an index past the end, or a null
		/// element. A negative index is not guarded and would throw on the element access.
		/// </summary>
		public static bool IsNullOrExist<T>(T[] collection, int index)
		{
			return (collection == null || collection.Length <= index || collection[index] == null);
		}

		public static bool IsNullOrEmpty<T>(List<T> collection, int index)
		{
			return (collection == null || collection.Count <= index || collection[index] == null);
		}

		public static bool IsNullOrEmpty(Hashtable collection, object index)
		{
			// A Hashtable indexer gives null for a missing key, so a missing key and a key stored
			// with a null value both count as empty here.
			return (collection == null || collection[index] == null);
		}

		public static bool IsNullOrEmpty(Dictionary<string, string> collection, string index)
		{
			// ContainsKey is checked first because the Dictionary indexer throws on a missing key
			// instead of returning null.
			return (collection == null || !collection.ContainsKey(index) || collection[index] == null);
		}
		#endregion

		#region ToCollection.
		public static T[] ToCollection<T>(params T[] type)
		{
			// The params array is returned as is, so passing an existing array hands back that
			// same instance.
			return type;
		}
		#endregion

		#region ToList.
		public static List<T> ToList<T>(params T[] type)
		{
			// Returns null rather than an empty list when there are no arguments.
			if (ObveZa.Basic.Collection.IsNullOrEmpty(type))
			{
				return null;
			}

			return new List<T>(type);
		}

		#endregion

		#region ToHashtable.
		public static Hashtable CollectionToHashtable(params object[] obj)
		{
			if (ObveZa.Basic.Collection.IsNullOrEmpty(obj)) { return null; }

			// Capacity is half the argument count, one entry per key and value pair.
			Hashtable argHash = new Hashtable((int)(obj.Length * 0.5f));

			// 引数がおかしい.
			if (obj.Length % 0x2 != 0x0)
			{
				Debug.LogError("Hash requires an even number of arguments!");
				return null;
			}

			// 引数から作成.
			for (int i = 0x0; i < obj.Length - 0x1; i += 0x2)
			{
				// Hashtable.Add throws on a duplicate or null key, and the exception is not caught
				// here.
				argHash.Add(obj[i], obj[i + 0x1]);
			}

			return argHash;
		}

		public static Hashtable CollectionToHashtable(params string[] text)
		{
			if (ObveZa.Basic.Collection.IsNullOrEmpty(text)) { return null; }

			Hashtable argHash = new Hashtable((int)(text.Length * 0.5f));

			// 引数がおかしい.
			if (text.Length % 0x2 != 0x0)
			{
				Debug.LogError("Hash requires an even number of arguments!");
				return null;
			}

			// 引数から作成.
			for (int i = 0x0; i < text.Length - 0x1; i += 0x2)
			{
				argHash.Add(text[i], text[i + 0x1]);
			}

			return argHash;
		}

		public static Dictionary<string, string> CollectionToDictionary(params string[] text)
		{
			if (ObveZa.Basic.Collection.IsNullOrEmpty(text)) { return null; }

			Dictionary<string, string> argDic = new Dictionary<string, string>();

			// 引数がおかしい.
			if (text.Length % 0x2 != 0x0)
			{
				Debug.LogError("Hash requires an even number of arguments!");
				return null;
			}

			// 引数から作成.
			for (int i = 0x0; i < text.Length - 0x1; i += 0x2)
			{
				// A repeated key makes Dictionary.Add throw, so every key must be distinct.
				argDic.Add(text[i], text[i + 0x1]);
			}

			return argDic;
		}

		public static Dictionary<string, string> CollectionToDictionary(ref Dictionary<string, string> table, params string[] text)
		{
			if (ObveZa.Basic.Collection.IsNullOrEmpty(text)) { return null; }

			if (table == null)
			{
				// The new table is assigned through ref before the parity check, so the caller
				// keeps an empty table even when an odd count returns null.
				table = new Dictionary<string, string>();
			}

			// 引数がおかしい.
			if (text.Length % 0x2 != 0x0)
			{
				Debug.LogError("Hash requires an even number of arguments!");
				return null;
			}

			// 引数から作成.
			for (int i = 0x0; i < text.Length - 0x1; i += 0x2)
			{
				// Entries are added to the caller's existing table, so a key that is already
				// present throws.
				table.Add(text[i], text[i + 0x1]);
			}

			return table;
		}
		#endregion

		#region Add.
		public static List<T> AddCollection<T>(this List<T> list, T[] collection)
		{
			if (ObveZa.Basic.Collection.IsNullOrEmpty(collection)) { return list; }

			if (list == null)
			{
				// A null list is replaced by a copy of the whole array, and the new list is
				// returned for the caller to keep.
				list = new List<T>(collection);
				return list;
			}

			for (int i = 0; i < collection.Length; i++)
			{
				// Null elements are skipped when appending to an existing list.
				if (collection[i] == null) { continue; }
				list.Add(collection[i]);
			}

			return list;
		}
		#endregion
	}
}
