/*
 * Sends a page view for page through AnalyticsManager at Start, on enable, or both, as the two
 * flags choose, and skips silently when no manager exists.
 */
using UnityEngine;

namespace ObveZa.Android.Analytics
{
	// ページビュー有効化用クラス
	public class AnalyticsPageView : UnityEngine.MonoBehaviour
	{
		// メソッドスタートでページビュー送信
		public bool start;
		// メソッドオンイネーブルでページビュー送信
		public bool onEnable;
		// ページ名(仮)
		public string page = "Title";

		void Start()
		{
			if(!start)
			{
				return ;
			}
			// トラッキング
			AnalyticsManager.IsNullTrackPageView(page);
		}

		/// <summary>
		/// With both flags set, the first activation sends twice, because OnEnable runs before
		/// Start.
		/// </summary>
		void OnEnable()
		{
			if(!onEnable)
			{
				return ;
			}
			// トラッキング
			AnalyticsManager.IsNullTrackPageView(page);
		}
	}
}
