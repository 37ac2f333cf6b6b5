/*
 * Shows a native Android alert dialog with up to three buttons through the Java class named by
 * ClassName. Paramater bundles the icon, title, message, three Button settings and extra values,
 * and all but the extra values can be filled in the Unity inspector. Show(Paramater) unpacks it
 * into the flat Show overload, which encodes the extra values into one string and forwards
 * everything to the Java method show through AndroidBase.Call. Each button is described by its
 * text plus a target GameObject, method and value, all sent on as plain strings.
 */
using UnityEngine;

namespace Cross.Android {
	public class AlertDialog : AndroidBase<AlertDialog> {
		protected override string ClassName {
			get { return "com.obveza.utility.Dialog"; }
		}

		[System.Serializable]
		public class Paramater {
			[SerializeField]
			private R.drawable	icon		= R.drawable.ic_dialog_alert;
			[SerializeField]
			private string		title		= string.Empty;
			[SerializeField]
			private string		message		= string.Empty;
			[SerializeField]
			private Button		positiveButton;
			[SerializeField]
			private Button		neutralButton;
			[SerializeField]
			private Button		negativeButton;
			/// <summary>
			/// Not marked for serialization, so an instance built in the inspector leaves it null,
			/// which the flat Show treats like no extra values.
			/// </summary>
			private object[]		@params;

			[System.Serializable]
			public class Button {
				[SerializeField]
				private string			text		= string.Empty;
				[SerializeField]
				private GameObject	gameObject	= null;
				[SerializeField]
				private string			method		= string.Empty;
				[SerializeField]
				private string			value		= string.Empty;

				public Button() { }
				public Button(string text, GameObject gameObject, string method, string value) {
					this.text		= text;
					this.gameObject	= gameObject;
					this.method	= method;
					this.value		= value;
				}
				public string	Text		{ get { return text; } }
				public GameObject	GameObject	{ get { return gameObject; } }
				public string	Method		{ get { return method; } }
				public string	Value		{ get { return value; } }
			}
			public Paramater() { }
			public Paramater(R.drawable icon, string title, string message, Button positiveButton, Button neutralButton, Button negativeButton, params object[] @params) {
				this.icon				= icon;
				this.title				= title;
				this.message			= message;
				this.positiveButton	= positiveButton;
				this.neutralButton		= neutralButton;
				this.negativeButton	= negativeButton;
				this.@params			= @params;
			}
			public R.drawable	Icon			{ get { return icon; } }
			public string		Title			{ get { return title; } }
			public string		Message		{ get { return message; } }
			public Button		PositiveButton	{ get { return positiveButton; } }
			public Button		NeutralButton	{ get { return neutralButton; } }
			public Button		NegativeButton	{ get { return negativeButton; } }
			public object[]	Params			{ get { return @params; } }
		}
		public AlertDialog() { }
		/// <summary>
		/// A null Paramater does nothing. A missing button leaves its text, method and value as
		/// empty strings and its GameObject null, which the flat overload then sends as an empty
		/// name.
		/// </summary>
		public static void Show(Paramater paramater) {
			if(paramater == null) return;
			var positiveText		= string.Empty;
			var neutralText		= string.Empty;
			var negativeText		= string.Empty;
			GameObject positiveGameObject = null;
			GameObject neutralGameObject = null;
			GameObject negativeGameObject = null;
			var positiveMethod		= string.Empty;
			var neutralMethod		= string.Empty;
			var negativeMethod		= string.Empty;
			var positiveValue		= string.Empty;
			var neutralValue		= string.Empty;
			var negativeValue		= string.Empty;
			var button = paramater.PositiveButton;
			if(button != null) {
				positiveText		= button.Text;
				positiveGameObject = button.GameObject;
				positiveMethod	= button.Method;
				positiveValue		= button.Value;
			}
			button = paramater.NeutralButton;
			if(button != null) {
				neutralText		= button.Text;
				neutralGameObject	= button.GameObject;
				neutralMethod	= button.Method;
				neutralValue		= button.Value;
			}
			button = paramater.NegativeButton;
			if(button != null) {
				negativeText		= button.Text;
				negativeGameObject	= button.GameObject;
				negativeMethod	= button.Method;
				negativeValue		= button.Value;
			}
			Show(
				(int)paramater.Icon, 
				paramater.Title, 
				paramater.Message, 
				positiveText,
				positiveGameObject, 
				positiveMethod, 
				positiveValue, 
				neutralText,
				neutralGameObject,
				neutralMethod, 
				neutralValue, 
				negativeText,
				negativeGameObject,
				negativeMethod, 
				negativeValue, 
				paramater.Params
			);
		}
		public static void Show(int icon, string title, string message, string positiveText, GameObject positiveGameObject, string positiveMethod, string positiveValue, string neutralText, GameObject neutralGameObject, string neutralMethod, string neutralValue, string negativeText, GameObject negativeGameObject, string negativeMethod, string negativeValue, params object[] @params) {
			if(Skip) return;
			// Creates the Java object on first use; if that fails, no dialog is shown and nothing
			// is reported.
			if(!ExistAndroidJavaObject) return;
			var paramData = string.Empty;
			// Joins the extra values with underscores: a null entry appends a bare underscore, and
			// a value added while the string is still empty gets no leading one. So (1, null, "a")
			// gives "1", then "1_", then "1__a", while (null, 2) gives "_" and then "__2".
			if(@params != null && @params.Length > 0) {
				for(int i = 0, j = @params.Length; i < j; i++) {
					var param = @params[i];
					if(param == null) {
						paramData += "_";
						continue;
					}
					if(string.IsNullOrEmpty(paramData)) {
						paramData += param.ToString();
					} else {
						paramData = paramData + "_" + param.ToString();
					}
				}
			}
			// Each button reaches Java as its GameObject's name, or an empty string when none is
			// set; any exception from the call is discarded.
			try {
				Call(
					"show",
					icon,
					title, 
					message,
					positiveText, 
					null == positiveGameObject ? string.Empty : positiveGameObject.name,
					positiveMethod,
					positiveValue,
					neutralText,
					null == neutralGameObject ? string.Empty : neutralGameObject.name,
					neutralMethod,
					neutralValue,
					negativeText,
					null == negativeGameObject ? string.Empty : negativeGameObject.name,
					negativeMethod,
					negativeValue,
					paramData
				);
			} catch { }
		}
	}
}
