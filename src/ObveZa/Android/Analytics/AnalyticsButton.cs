/*
 * On click, sends one event with the configured category, action and label and a value of 1 to
 * AnalyticsManager, or logs when no instance exists.
 */
using UnityEngine;

namespace ObveZa.Android.Analytics
{
	// アナリティクス有効化用ボタン
	public class AnalyticsButton : UnityEngine.MonoBehaviour
	{
		// カテゴリー
		public string category = "Title";
		// アクション
		public string action = "Click";
		// ラベル
		public string label = "Title_Play";
		
		void OnClick()
		{
			if (AnalyticsManager.Instance == null) {
				Debug.Log ("AnalyticsManager.Instanceが生成されていません。");
				return;
			}
			// トラッキング
			AnalyticsManager.Instance.TrackEvent (category, action, label, 1);
		}
	}
}
