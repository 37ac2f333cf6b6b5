/*
 * Holds an integer referrer type that is loaded from a native class at Start and updated, with an
 * event, whenever SaveType receives a value.
 */
namespace Cross.Android
{
	using System;

	using UnityEngine;

	public class InstallReferrer : AndroidBase<InstallReferrer> 
	{
		protected override string ClassName { get { return "com.syvero.referrer.ReferrerReceiver"; }}

		public static int ReferrerType { get; private set; }

		/// <summary>
		/// リファラータイプを初期化してもう一度アプリを起動しなおしてください。
		/// </summary>
		public static void ResetType()
		{
			CallStatic("resetType");
		}

		public static int LoadType() { return CallStatic<int>("loadType"); }

		public static Action<int> SaveEvent = null;
		void SaveType(string param)
		{
			int referrerType = 0;
			// A value that is not a valid integer yields 0.
			int.TryParse(param, out referrerType);
			ReferrerType = referrerType;
			if (SaveEvent != null) SaveEvent(referrerType);
		}

		void Start() { ReferrerType = LoadType(); }
	}
}
