/*
 * Opens a native menu with the configured items when the Android Menu key is pressed. Presses are
 * throttled by a one-second cooldown. The items are flattened into four strings, one per field,
 * with values joined by underscores, and sent in one static call.
 */
namespace Cross.Android
{
	using UnityEngine;
	using System.Collections.Generic;
	using System.Collections;
	using JsonFx.Json;

	public class AndroidMenuButton : AndroidBase<AndroidMenuButton>
	{
		public const float Span  = 1f;

		public const int MenuCount = 6;

		float span = 0f;

		protected override string ClassName { get {return "com.obveza.utility.MenuActivity"; }}

		[SerializeField] List<Item> item = new List<Item>(MenuCount);

		/// <summary>
		/// Pads the list up to MenuCount: the loop adds MenuCount minus Count items, so an empty
		/// list gets six.
		/// </summary>
		void OnValidate() { if (AndroidMenuButton.Skip) return; if (this.item == null) this.item = new List<Item>(MenuCount); if (this.item.Count < MenuCount) { for (int i = this.item.Count - 1, iMax = MenuCount - 1; i < iMax; ++i) this.item.Add(new Item()); }}

		/// <summary>
		/// span counts down each frame, and a new key press is accepted only once it has reached
		/// zero.
		/// </summary>
		void LateUpdate() { if (Application.platform != RuntimePlatform.Android) return; if (span > 0f) span -= Time.deltaTime; if (span <= 0f && Input.GetKeyDown(KeyCode.Menu)) { span = Span; StartCoroutine(Thread(this.item.ToArray())); }}

		[System.Serializable]
		public class Item
		{
			public string			text      = null;
			public R.drawable		icon;
			public GameObject		target    = null;
			public string			method    = null;
		}

		IEnumerator Thread(params Item[] item)
		{
			if (item == null || item.Length <= 0) yield break;

			yield return new WaitForEndOfFrame();

			string text   = string.Empty;
			string icon   = string.Empty;
			string target = string.Empty;
			string method = string.Empty;

			bool init = true;

			// Null entries are skipped and take no slot. Every other item adds one slot to each
			// string, even when its fields are empty. For example, items "Save" and "Load" with no
			// icons give text "Save_Load" and icon "_".
			for (int i = 0, iMax = item.Length; i < iMax; ++i)
			{
				if (item[i] == null) continue;

				if (init)
				{
					init = false;

					if (!string.IsNullOrEmpty(item[i].text)) text = item[i].text;
					if ((int)item[i].icon != 0) icon = ((int)item[i].icon).ToString();
					if (item[i].target != null && !string.IsNullOrEmpty(item[i].target.name)) target = item[i].target.name;
					if (!string.IsNullOrEmpty(item[i].method)) method = item[i].method;
				}
				else
				{
					text   = text   + "_" + (string.IsNullOrEmpty(item[i].text) ? string.Empty : item[i].text);
					icon   = icon   + "_" + ((int)item[i].icon == 0 ? string.Empty : ((int)item[i].icon).ToString());
					target = target + "_" + (item[i].target == null || string.IsNullOrEmpty(item[i].target.name) ? string.Empty : item[i].target.name);
					method = method + "_" + (string.IsNullOrEmpty(item[i].method) ? string.Empty : item[i].method);
				}
			}

			CallStatic("Show", text, icon, target, method, "_");
		}

		/// <summary>
		/// Clears the cooldown on resume so the key works right away.
		/// </summary>
		void OnApplicationPause(bool pause) { if (pause) return; span = 0f; }
	}
}
