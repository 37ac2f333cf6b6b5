/*
 * Groups the string constants used to reach a remote REST service. URL holds the full endpoint
 * addresses, and Post holds the form field names, along with a few version values. Nothing here
 * sends a request or parses a reply. Every member is a compile-time constant, so its value is
 * copied into calling code when that code is compiled, and callers in other assemblies must be
 * rebuilt to pick up a change.
 */
using JsonFx.Json;
using LitJson;

namespace ObveZa.MonoBehaviour.WWW.Json
{
	#region URL
	/// <summary>
	/// Each address is a complete literal that begins with the same text as Main followed by a
	/// path. Main is not used to build them, so moving to another host means editing every entry.
	/// </summary>
	public static class URL
	{
		/// <summary>メインPCからの場合の、scoreresultservlet URI</summary>
		public const string Main						= "https://api.score-host.example/jewels9web/rest";
		/// <summary>ユーザ情報の更新要求のPHP</summary>
		public const string UpdateUserStatus			= "https://api.score-host.example/jewels9web/rest/user/updateUserStatus";
		/// <summary>ユーザスコアを登録するPHP</summary>
		public const string InsertUserScore				= "https://api.score-host.example/jewels9web/rest/battle/insertUserScore";
		/// <summary>ランキングリストを取得するPHP</summary>
		public const string LoadRankingList				= "https://api.score-host.example/jewels9web/rest/battle/loadRankingList";
		/// <summary>ユーザログイン情報を記録するPHP</summary>
		public const string InsertUserLogin				= "https://api.score-host.example/jewels9web/rest/history/insertUserLogin";
		/// <summary>ユーザアクション情報を記録するPHP</summary>
		public const string InsertUserAction			= "https://api.score-host.example/jewels9web/rest/history/insertUserAction";
		/// <summary>広告ステータス情報を取得するPHP</summary>
		public const string LoadAdStatus				= "https://api.score-host.example/jewels9web/rest/user/loadAdStatus";
        /// <summary>広告ステータス情報を取得するPHP</summary>
        public const string LoadAdStatusById			= "https://api.score-host.example/jewels9web/rest/user/loadAdStatusById";
		/// <summary>インセンティブ広告情報を返すPHP</summary>
		public const string LoadIncentiveFlgResource	= "https://api.score-host.example/jewels9web/rest/user/loadIncentiveFlgResource";
		/// <summary>コンティニュー簡単げっと、Misc.mapの取得</summary>
		public const string UtilFlags					= "https://api.score-host.example/jewels9web/rest/user/checkUtil";
		/// <summary>コイン、グレード、アイテムなどの所持数を記録するPHP</summary>
		public const string InsertUserPurchase			= "https://api.score-host.example/jewels9web/rest/history/insertUserPurchase";
		/// <summary>アイテム購入数を記録するPHP</summary>
		public const string InsertUserItems				= "https://api.score-host.example/jewels9web/rest/history/insertUserItems";
		/// <summary>スタランキング情報を取得するPHP</summary>
		public const string LoadStarRankingList			= "https://api.score-host.example/jewels9web/rest/battle/loadStarRankingList";
        /// <summary>
        /// These entries carry no summary. The three present endpoints sit under the user path,
        /// while LoadDateTime sits under battle with the ranking and score endpoints.
        /// </summary>
        public const string RequestPresentList		    = "https://api.score-host.example/jewels9web/rest/user/requestPresentList";
        public const string RequestPresentHistory	    = "https://api.score-host.example/jewels9web/rest/user/requestPresentHistory";
        public const string RequestPresentItem		    = "https://api.score-host.example/jewels9web/rest/user/requestPresentItem";
        public const string LoadDateTime		        = "https://api.score-host.example/jewels9web/rest/battle/loadDateTime";

		//イベント系
        //*****************************************
        public const string LoadCurrentEvent		    = "https://api.score-host.example/jewels9web/rest/battle/LoadCurrentEvent";
        /// <summary>
        /// LoadCurrentEvent, LoadEventRewards and LoadEventUserRank use path segments that begin
        /// with an uppercase letter, while insertEventUserScore begins lowercase. Copy the casing
        /// exactly as written when adding or editing entries.
        /// </summary>
        public const string LoadEventRewards		    = "https://api.score-host.example/jewels9web/rest/battle/LoadEventRewards";
        public const string LoadEventUserRank		    = "https://api.score-host.example/jewels9web/rest/battle/LoadEventUserRank";
        public const string InsertEventUserScore		= "https://api.score-host.example/jewels9web/rest/battle/insertEventUserScore";
        //*****************************************
	}

	/// <summary>POSTをサーバに接続するための、WWW.Formのキー値定数郡</summary>
	public static class Post
	{
		#region ClientBase
		/// <summary>ユニークデバイスId</summary>
		public const string DeviceID		= "device_id";
		/// <summary>日本語=>"jp", その他 => "other"</summary>
		public const string CountryCode		= "country_code";
		/// <summary>
		/// Only the literal string ends up in a request. The C# name can be renamed freely, but
		/// editing the value changes the field name that is sent.
		/// </summary>
		public const string UserName		= "user_name";
		/// <summary>
		/// Holds the same string as UserValue1 further down, so both constants name the same form
		/// field.
		/// </summary>
		public const string UserValue01		= "user_value01";
		public const string Period			= "period";
		/// <summary>ランキングを取得する時に使用する、数値の降順 = 0, 数値の昇順 = 1</summary>
		public const string SortType		= "sort_type";
		public const string TotalPlaytime	= "total_playtime";
		/// <summary>あげたスター</summary>
		public const string UserState1		= "user_state01";
		/// <summary>もらったスター</summary>
		public const string UserState2		= "user_state02";
		/// <summary>インカム</summary>
		public const string UserState3		= "user_state03";
		/// <summary>プレイヤーのレベル情報</summary>
		public const string UserState4		= "user_state04";
		/// <summary>
		/// UserState5 through UserState15 keep the two-digit numbering of the keys above, padding
		/// numbers below ten with a zero. For example, 5 becomes user_state05 and 10 becomes
		/// user_state10.
		/// </summary>
		public const string UserState5		= "user_state05";
		public const string UserState6		= "user_state06";
		public const string UserState7		= "user_state07";
		public const string UserState8		= "user_state08";
		public const string UserState9		= "user_state09";
		public const string UserState10		= "user_state10";
		public const string UserState11		= "user_state11";
		public const string UserState12		= "user_state12";
		public const string UserState13		= "user_state13";
		public const string UserState14		= "user_state14";
		public const string UserState15		= "user_state15";
		public const string ActionCategory	= "action_category";
		/// <summary>Misc.mapの０番対策、値が数値のままだと、BM側で塗り潰されて正しく表示されない。</summary>
		public const string ActionState01	= "action_state01";
		/// <summary>
		/// Continues the two-digit numbering started by ActionState01, giving action_state02 and
		/// action_state03.
		/// </summary>
		public const string ActionState02	= "action_state02";
		public const string ActionState03	= "action_state03";
		public const string DispType		= "disp_type";
		/// <summary>
		/// AppVerStr is the key, while AppVer holds the string "3" and AppVerCode the int 33. These
		/// are separate literals, so changing one leaves the other as it is.
		/// </summary>
		public const string AppVerStr		= "app_ver";
		public const string AppVer			= "3";
		public const int AppVerCode			= 33;
		public const string ItemCategory	= "item_category";
		public const string ItemRank		= "item_rank";
		/// <summary>変更前</summary>
		public const string ItemBefore		= "item_before";
		/// <summary>
		/// Pairs with ItemBefore. CoinBefore and CoinAfter below follow the same _before/_after
		/// naming for coins.
		/// </summary>
		public const string ItemAfter		= "item_after";
		public const string CompleteStatus	= "complete_status";
		public const string PruductId		= "pruduct_id";
		public const string CashValue		= "cash_value";
		public const string OrderNumber		= "order_number";
		public const string Id				= "id";
		public const string ItemId			= "item_id";
		public const string CoinType		= "coin_type";
		public const string CoinUsage		= "coin_usage";
		public const string CoinBefore		= "coin_before";
		public const string CoinAfter		= "coin_after";
        //**************************************************
        //マルチセッション追加分
		public const string PresentId		= "present_id";
        /// <summary>
        /// EventId and TypeId use the same snake_case form as the older keys.
        /// </summary>
        public const string EventId         = "event_id";
        public const string TypeId          = "type_id";
        //もらったアイテムの種別
		public const string UserValue1		= "user_value01";
		/// <summary>
		/// Continues the padded numbering from UserValue1, giving user_value02 through
		/// user_value05.
		/// </summary>
		public const string UserValue2		= "user_value02";
		public const string UserValue3		= "user_value03";
		public const string UserValue4		= "user_value04";
		public const string UserValue5		= "user_value05";
		#endregion
	}
	#endregion
}
