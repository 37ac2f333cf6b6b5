/*
 * Schedules and cancels local notifications through a native class. Times are milliseconds since
 * the Unix epoch in UTC. The delay overloads add the delay to the current time and use the result
 * for both when and time. Each native call is skipped when the Java object is absent or Skip is
 * set.
 */
namespace Cross.Android
{
	using System;

	using UnityEngine;

	public class Notification : AndroidBase<Notification>
	{
		/// <summary>
		/// <para>通知を予約登録するには、</para>
		/// <para>
		///		SetNotificationSchedule(new Notification.Parameter(id, ticker, title, text, delay));
		/// </para>
		/// <para>通知IDを指定してキャンセルするには、</para>
		/// <para>
		///		CancelNotificationSchedule(id);
		/// </para>
		/// <para>を実行してください。</para>
		/// </summary>
		public class Parameter
		{
			private long now = (long)((DateTime.UtcNow - new DateTime(1970,1,1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds);

			public int        id   ;
			public string     ticker;
			public string     title ;
			public string     text  ;
			public long  when;
			public long  time;

			/// <summary>
			/// Example: a delay of 60000 sets when and time to one minute after the moment of
			/// construction.
			/// </summary>
			public Parameter(int id, string ticker, string title, string text, long delay)
			{
				this.id   = id;
				this.ticker = ticker;
				this.title  = title;
				this.text   = text;
				long t = Notification.CurrentTimeMillis + delay;
				this.when = t;
				this.time = t;
			}

			/// <summary>
			/// Takes absolute epoch milliseconds, unlike the delay overload.
			/// </summary>
			public Parameter(int id, string ticker, string title, string text, long when, long time)
			{
				this.id   = id;
				this.ticker = ticker;
				this.title  = title;
				this.text   = text;
				this.when   = when;
				this.time   = time;
			}
		}

		protected override string ClassName { get{ return "com.obveza.notification.Notification"; } }

		public static void SetNotificationSchedule(Parameter parameter)
		{
			// A null parameter is ignored.
			if (parameter == null) return;
			SetNotificationSchedule(parameter.id, parameter.ticker, parameter.title, parameter.text, parameter.when, parameter.time);
		}

		/// <summary>
		/// delay is in milliseconds, so 3600000 means one hour from now.
		/// </summary>
		public static void SetNotificationSchedule(int id, string ticker, string title, string text, long delay) { long time = CurrentTimeMillis + delay; SetNotificationSchedule(id, ticker, title, text, time, time); }

		/// <summary>
		/// Both other scheduling overloads funnel into this one, and it alone makes the native
		/// call.
		/// </summary>
		public static void SetNotificationSchedule(int id, string ticker, string title, string text, long when, long time)
		{
			if (ExistAndroidJavaObject == false || Skip) return;
			Call("setNotificationSchedule", id, ticker, title, text, when, time);
		}

		public static void CancelNotificationAll()
		{
			if (ExistAndroidJavaObject == false || Skip) return;
			Call("cancelNotificationAll");
		}

		public static void CancelNotification(int id)
		{
			if (ExistAndroidJavaObject == false || Skip) return;
			Call("cancelNotification", id);
		}

		public static void CancelNotificationSchedule(int id)
		{
			if (ExistAndroidJavaObject == false || Skip) return;
			Call("cancelNotificationSchedule", id);
		}

		/// <summary>
		/// Recomputed on each read, so two reads can differ.
		/// </summary>
		private static long CurrentTimeMillis { get { return ((long)((DateTime.UtcNow - new DateTime(1970,1,1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds)); } }
	}
}
