using UnityEngine;
using Cross.Android;
using Cross;

namespace ObveZa.Android.Analytics
{
	//トラッキング有効化用のクラス
	public class AnalyticsManager : AndroidBase<AnalyticsManager>
	{
		//プロパティ
		
		// 各プラットフォーム毎のアナリティクスID
		public string id;
		
		// Android側のクラス名
		protected override string ClassName
		{
			// Must match the Java class name in the Android plugin, or CallStatic finds no method.
			get { return "com.obveza.unityplugin.AnalyticsManager"; }
		}

		/// <summary>
		/// トラッキング用のページ仮想名を送信
		/// </summary>
		/// <param name="page">Page.</param>
		public static void IsNullTrackPageView(string page){
			// Static wrapper so callers need no null check when no manager is in the scene.
			if (AnalyticsManager.Instance == null) {
				return ;
			}
			Instance.TrackPageView (page);
		}

		/// <summary>
		/// トラッキング用のページ仮想名を送信
		/// </summary>
		/// <param name="page">Page.</param>
		public void TrackPageView (string page)
		{
			// An empty id turns tracking off without an error, so a platform with no id sends
			// nothing.
			if(string.IsNullOrEmpty(id))
			{
				return;
			}
			
			//Androidのオブジェクトからメソッドを呼び出し
			CallStatic("TrackPageView", id, page);
		}
		
		/// <summary>
		/// トラッキング用のイベントを送信
		/// </summary>
		/// <param name="category">カテゴリー</param>
		/// <param name="action">アクション</param>
		/// <param name="label">ラベル</param>
		/// <param name="value">バリュー</param>
		public static void IsNullTrackEvent (string category, string action, string label, int value)
		{
			// Same null guard as the page view wrapper, for events.
			if (AnalyticsManager.Instance == null) {
				return ;
			}
			Instance.TrackEvent (category, action, label, value);
		}

		/// <summary>
		/// トラッキング用のイベントを送信
		/// </summary>
		/// <param name="category">カテゴリー</param>
		/// <param name="action">アクション</param>
		/// <param name="label">ラベル</param>
		/// <param name="value">バリュー</param>
		public void TrackEvent (string category, string action, string label, int value)
		{
			// Same empty-id rule as page views.
			if(string.IsNullOrEmpty(id))
			{
				return;
			}
			//Androidのオブジェクトからメソッドを呼び出し
			CallStatic("TrackEvent", id, category, action, label, value);
		}
	}
}
