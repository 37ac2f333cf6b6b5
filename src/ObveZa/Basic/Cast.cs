/*
 * Gathers every component assignable to Base from a list of GameObjects into one list. Null
 * objects and objects with no match are skipped, and the list is created only when the first match
 * appears, so the result is null if nothing matched.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ObveZa.Basic
{
	public static class Cast
	{
		/// <summary>
		/// 下の個数分だけGetComponentを呼ぶので要注意。
		/// </summary>
		public static List<Base> GetUpCastList<Base>(params GameObject[] gameObject) where Base : Component
		{
			// 引数がなかったら何もしない.
			if (Collection.IsNullOrEmpty(gameObject)) { Debug.Log("GameObjectが設定されていません。"); return null; }

			// キャスト済みのリスト.
			List<Base> retList = null;

			for (int i = 0; i < gameObject.Length; i++)
			{
				// nullだったら何もしない.
				if (gameObject[i] == null) { continue; }

				// targetクラスからのアップキャストを全て取ってくる.
				Base[] generates = gameObject[i].GetComponents<Base>();

				// 一つもヒットしなかったら何もしない.
				if (Collection.IsNullOrEmpty(generates)) { continue; }

				// Creating the list lazily is what keeps the result null rather than empty when no
				// object contributes a component.
				if (retList == null)
				{
					// 新しくインスタンス.
					retList = new List<Base>();
				}

				Collection.AddCollection(retList, generates);
			}

			return retList;
		}
	}
}
