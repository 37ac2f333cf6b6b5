/*
 * Shows and closes a native progress dialog and tracks whether it is shown. Show and Close do
 * nothing when Skip is set or the Java object is absent, and they swallow any exception from the
 * native call.
 */
namespace Cross.Android
{
	using UnityEngine;

	public class ProgressDialog : AndroidBase<ProgressDialog>
	{
		protected override string ClassName
		{
			get
			{
				return "com.obveza.utility.ProgressDialog";
			}
		}
		public static bool IsShow { get; private set; }
		public static void Show(Paramater paramater)
		{
			if (paramater == null) return;
			// The icon enum is passed as its integer value.
			Show((int)paramater.Icon, paramater.Title, paramater.Message);
		}
		public static void Show(int icon, string title, string message)
		{
			if (ProgressDialog.Skip) return;
			if (ProgressDialog.ExistAndroidJavaObject == false) return;

			try
			{
				ProgressDialog.Call("show", new object[]
				{
					icon,
					title,
					message
				});

				// Set only after the call returns, so a failed call leaves IsShow unchanged.
				ProgressDialog.IsShow = true;
			}
			catch {}
		}
		public static void Close()
		{
			if (ProgressDialog.Skip) return;
			if (ProgressDialog.ExistAndroidJavaObject == false) return;

			try
			{
				ProgressDialog.Call("close");

				ProgressDialog.IsShow = false;
			}
			catch {}
		}

		[System.Serializable]
		public class Paramater
		{
			/// <summary>
			/// A default-constructed Paramater has the alert icon with an empty title and message.
			/// </summary>
			[SerializeField] private R.drawable			icon 		= R.drawable.ic_dialog_alert;
			[SerializeField] private string				title		= string.Empty;
			[SerializeField] private string				message		= string.Empty;

			public Paramater() {}

			public Paramater(R.drawable icon, string title, string message)
			{
				this.icon		= icon;
				this.title		= title;
				this.message	= message;
			}

			public R.drawable Icon		{ get { return this.icon; }}
			public string     Title		{ get { return this.title; }}
			public string     Message	{ get { return this.message; }}
		}
	}

}
