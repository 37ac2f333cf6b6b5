/*
 * Shows a confirm-exit dialog in Japanese or English for an Android button and quits the app when
 * the positive button is chosen.
 */
namespace Cross.Android
{
	using UnityEngine;

	[ExecuteInEditMode]
	public class AndroidButtonDialogQuit : AndroidButton
	{
		[SerializeField] private AlertDialog.Paramater jp = null;

		[SerializeField] private AlertDialog.Paramater us = null;

		void Start()
		{
			// Dialog parameters are rebuilt only outside play mode and kept in serialized fields,
			// so play mode uses the stored values.
			if (Application.isPlaying) return;
			this.jp = new AlertDialog.Paramater(
				R.drawable.ic_dialog_alert,
				"確認",
				"アプリを終了しますか？",
				new AlertDialog.Paramater.Button("はい", this.gameObject, "Positive", string.Empty),
				null,
				new AlertDialog.Paramater.Button("いいえ", this.gameObject, "Negative", string.Empty)
			);

			this.us = new AlertDialog.Paramater(
				R.drawable.ic_dialog_alert,
				"Check",
				"App Exit?",
				new AlertDialog.Paramater.Button("Yes", this.gameObject, "Positive", string.Empty),
				null,
				new AlertDialog.Paramater.Button("No", this.gameObject, "Negative", string.Empty)
			);
		}

		protected override void Execute()
		{
			// Any country code other than "jp", including an empty one, gets the English dialog.
			if (UserData.CountryCode.ToLower() == "jp") AlertDialog.Show(this.jp);
			else AlertDialog.Show(this.us);
		}

		void Positive()
		{
			MainManager.instance.ApplicationQuit();
		}

		void Negative()
		{
		}
	}
}
