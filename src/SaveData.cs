/*
 * Holds the player's progress in one Data object behind the static instance. It loads that object
 * from a local database at startup and writes it back on save, pause and quit. Each integer or
 * string field maps to a row id given by the two index enums: Load switches on each row id it
 * reads, and Save walks every id from zero up to total. Dialog flags and counters are kept apart
 * in PlayerPrefs. Other classes read and change instance.data directly and call Save to persist
 * it.
 */
using UnityEngine;
using System.Collections.Generic;
using Cross;
using Cross.Android;

public class SaveData : MonoBehaviour {
	/// <summary>
	/// Row ids for integer fields. The position of each entry is the id stored in the database, so
	/// entries cannot be reordered. A new field needs an entry before total and a case in both Load
	/// and Save, or it is neither read nor written.
	/// </summary>
	public enum tbl_data_int_index{
		user_id=0,
		loginTotal,
		chancePoint,
		continuePoint,
		endressScore,
		hammerPoint,
		rainbowPoint,
		continueLoginTotal,
		totalLoginDay,
		muteFlag,
		notificationFlag,
		addchance,
		diamondPoint,
		slowPoint,
		bombPoint,
		crossPoint,
		playLockStage,
		playLockTimer,
		
		releaseHistoryColor0,
		releaseHistoryColor1,
		releaseHistoryColor2,
		releaseHistoryColor3,
		releaseHistoryColor4,
		releaseHistoryLineX,
		releaseHistoryLineY,
		releaseHistoryBomb,
		releaseHistoryRainbow,
		releaseHistorySlow,
		blockReleasePoint,
		
		total,
	};
	/// <summary>
	/// Row ids for values stored as text; total ends the range that Save writes.
	/// </summary>
	public enum tbl_data_str_index{
		deviceId=0,
		userName,
		playTime,
		addChanceTimer,
		logoutTime,
		total,
	};

	public const string plesentIconActive_key = "plesentIconActive";

	[SerializeField]MainManager mainManager;
	public ORMAccess oRMAccess;
	public static SaveData instance;
	public Data data;
	public StageStarsData stageStarsData;
	/// <summary>
	/// Defaults apply whenever Load finds no row for a field: a new player starts with 5 life
	/// points, 1 continue ticket and 1 hammer, with playLockStage at playLockStageBegin and
	/// playLockTimer at -1.
	/// </summary>
	[System.Serializable]
	public class Data{
		public int user_id;
		
		public string userName = "Player";
		public string deviceId;
		public double playTime;
		public int loginTotal;
		public List<int> stageStars = new List<int>();
		public float addChanceTimer;
		public long logoutTime;
		public int endressScore;
		public int chancePoint = 5;
		public int continuePoint = 1;
		public int hammerPoint = 1;
		public int rainbowPoint;
		public int continueLoginTotal;
		public int totalLoginDay;
		public bool muteFlag;
		public bool notificationFlag;
		public int addChance;
		public int diamondPoint;
		public int slowPoint;
		public int bombPoint;
		public int crossPoint;
		public int playLockStage=playLockStageBegin;
		public float playLockTimer=-1f;
		public List<RankingManager.RankList.Rank> localScoreList = new List<RankingManager.RankList.Rank>();
		
		
		//*** ブロック開放チェック用 ***
		public int releaseHistoryColor0;
		public int releaseHistoryColor1;
		public int releaseHistoryColor2;
		public int releaseHistoryColor3;
		public int releaseHistoryColor4;
		public int releaseHistoryLineX;
		public int releaseHistoryLineY;
		public int releaseHistoryBomb;
		public int releaseHistoryRainbow;
		public int releaseHistorySlow;
		
		//*** ボーナス無しで開放したブロック数 ***
		public int blockReleasePoint;
	}
	[System.Serializable]
	public class StageStarsData{
		public List<int> difficult = new List<int>();
		public List<int> eventStage1 = new List<int>();
		public List<int> eventStage2 = new List<int>();
		public List<int> eventStage3 = new List<int>();
		public List<int> eventStage4 = new List<int>();
		public List<int> eventStage5 = new List<int>();
		public List<int> saturday_sunday = new List<int>();
		public List<int> monday = new List<int>();
		public List<int> tuesday = new List<int>();
		public List<int> wednesday = new List<int>();
		public List<int> thursday = new List<int>();
		public List<int> friday = new List<int>();
	}

	/// <summary>
	/// playLockStageBegin seeds Data.playLockStage; playLockStageSpan is the stage range reported
	/// when a stage unlock is bought.
	/// </summary>
	public const int playLockStageBegin = 50;
	public const int playLockStageSpan  = 25;
	public const float playLockStageUnlockStar = 2.4f;
	public const float playLockTime = 172800f;
	
	
	/// <summary>
	/// GetDialogNoIdList turns true once a dialog's No count reaches this value.
	/// </summary>
	public const int NoSumMax=5;
	public int chanceMax = 5;
	public float addChanceTime = 1800f;//規定回数増える時間

	public static readonly string dialoginsentiveParam = "dialog_insenttiveparam";
	public static readonly string dialogOkIdListKey = "dialog_ok_id_list_Key";
	public static readonly string dialogNoIdListKey = "dialog_no_id_list_Key";
	
	/// <summary>
	/// Because initFlag is static and cleared afterwards, only the first SaveData awakened in the
	/// process initializes globals and loads. InitGlobal runs first so that a saved device id found
	/// by Load can replace the one read from the device.
	/// </summary>
	void Awake () {
		AwakeInstance();
		if(initFlag){
			InitGlobal();
			InitData();
			initFlag = false;
		}
	}
	
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		
	}
	/// <summary>
	/// Only the pause transition saves; resuming does nothing here.
	/// </summary>
	void OnApplicationPause (bool pause) {
		if(pause){
			Save();
		}
	}
	void OnApplicationQuit () {
		Save();
	}
	
	/// <summary>
	/// A second SaveData removes only this component (Destroy(this)), leaving its game object in
	/// place, and the first instance stays.
	/// </summary>
	void AwakeInstance(){
		if(instance == null){
			instance = this;
		}else{
			Destroy(this);
		}
	}
	
	void InitData(){
		Load();
	}
	static bool initFlag = true;
	
	/// <summary>
	/// Load returns before touching instance.data when debug or clear mode is on or no database is
	/// available, so the data set in the Inspector stays. Otherwise a fresh Data is filled from the
	/// rows read, and any field without a row keeps its default.
	/// </summary>
	void Load(){
		
		if(mainManager.debugFlag || mainManager.clearFlag || oRMAccess == null || oRMAccess.dbManager == null)return;
		Data buffData = new Data();
		
		List<Tbl_Data_Int> outDatas = oRMAccess.GetDataInt();
		for(int i=0; i<outDatas.Count; ++i){
			switch(outDatas[i].Id){
				case (int)tbl_data_int_index.user_id:			buffData.user_id 			= outDatas[i].Data;break;
				case (int)tbl_data_int_index.loginTotal:		buffData.loginTotal 		= outDatas[i].Data;break;
				case (int)tbl_data_int_index.continuePoint:	buffData.continuePoint 	= outDatas[i].Data;break;
				case (int)tbl_data_int_index.endressScore:		buffData.endressScore 	= outDatas[i].Data;break;
				case (int)tbl_data_int_index.chancePoint:		buffData.chancePoint 		= outDatas[i].Data;break;
				case (int)tbl_data_int_index.hammerPoint:		buffData.hammerPoint 		= outDatas[i].Data;break;
				case (int)tbl_data_int_index.rainbowPoint:		buffData.rainbowPoint 		= outDatas[i].Data;break;
				case (int)tbl_data_int_index.continueLoginTotal:buffData.continueLoginTotal	= outDatas[i].Data;break;
				case (int)tbl_data_int_index.totalLoginDay:		buffData.totalLoginDay 		= outDatas[i].Data;break;
				// Stored inverted: 0 means the flag is on and any other value means off. Save
				// writes 0 for true and 1 for false, and notificationFlag follows the same rule.
				case (int)tbl_data_int_index.muteFlag:
					if(outDatas[i].Data == 0){
						buffData.muteFlag = true;
					}else{
						buffData.muteFlag = false;
					}
				break;
				case (int)tbl_data_int_index.notificationFlag:
					if(outDatas[i].Data == 0){
						buffData.notificationFlag = true;
					}else{
						buffData.notificationFlag = false;
					}
				break;
				case (int)tbl_data_int_index.addchance:
					buffData.addChance			= outDatas[i].Data;
				break;
				case (int)tbl_data_int_index.diamondPoint:
					buffData.diamondPoint		= outDatas[i].Data;
				break;
				case (int)tbl_data_int_index.slowPoint:
					buffData.slowPoint			= outDatas[i].Data;
				break;
				case (int)tbl_data_int_index.bombPoint:
					buffData.bombPoint			= outDatas[i].Data;
				break;
				case (int)tbl_data_int_index.crossPoint:
					buffData.crossPoint			= outDatas[i].Data;
				break;
				case (int)tbl_data_int_index.playLockStage:
					buffData.playLockStage		= outDatas[i].Data;
				break;
				case (int)tbl_data_int_index.playLockTimer:
					buffData.playLockTimer		= outDatas[i].Data;
				break;
				
				case (int)tbl_data_int_index.releaseHistoryColor0:
					buffData.releaseHistoryColor0		= outDatas[i].Data;
				break;
				case (int)tbl_data_int_index.releaseHistoryColor1:
					buffData.releaseHistoryColor1		= outDatas[i].Data;
				break;
				case (int)tbl_data_int_index.releaseHistoryColor2:
					buffData.releaseHistoryColor2		= outDatas[i].Data;
				break;
				case (int)tbl_data_int_index.releaseHistoryColor3:
					buffData.releaseHistoryColor3		= outDatas[i].Data;
				break;
				case (int)tbl_data_int_index.releaseHistoryColor4:
					buffData.releaseHistoryColor4		= outDatas[i].Data;
				break;
				case (int)tbl_data_int_index.releaseHistoryLineX:
					buffData.releaseHistoryLineX		= outDatas[i].Data;
				break;
				case (int)tbl_data_int_index.releaseHistoryLineY:
					buffData.releaseHistoryLineY		= outDatas[i].Data;
				break;
				case (int)tbl_data_int_index.releaseHistoryBomb:
					buffData.releaseHistoryBomb		= outDatas[i].Data;
				break;
				case (int)tbl_data_int_index.releaseHistoryRainbow:
					buffData.releaseHistoryRainbow		= outDatas[i].Data;
				break;
				case (int)tbl_data_int_index.releaseHistorySlow:
					buffData.releaseHistorySlow		= outDatas[i].Data;
				break;
				case (int)tbl_data_int_index.blockReleasePoint:
					buffData.blockReleasePoint		= outDatas[i].Data;
				break;

			}
		}
		List<Tbl_Data_Str> outDatasStr = oRMAccess.GetDataStr();
		for(int i=0; i<outDatasStr.Count; ++i){
			switch(outDatasStr[i].Id){
				case (int)tbl_data_str_index.deviceId:
					buffData.deviceId = 			outDatasStr[i].Data;
				break;
				case (int)tbl_data_str_index.userName:			buffData.userName = outDatasStr[i].Data; break;
				// Parse uses the invariant culture, the same one ToString uses in Save, so a change of
				// region does not change the separator; a row that is not a number throws here and
				// stops the rest of Load.
				case (int)tbl_data_str_index.playTime:			buffData.playTime = double.Parse(outDatasStr[i].Data, System.Globalization.CultureInfo.InvariantCulture); break;
				case (int)tbl_data_str_index.addChanceTimer:		buffData.addChanceTimer = float.Parse(outDatasStr[i].Data, System.Globalization.CultureInfo.InvariantCulture); break;
				// Parsed without a culture argument. Save writes DateTime.Now.Ticks into this row
				// rather than the loaded value, so it holds the time of the last save.
				case (int)tbl_data_str_index.logoutTime:			buffData.logoutTime = long.Parse(outDatasStr[i].Data); break;
			}
		}
		
		//グローバル変数に格納
		if(buffData!=null){
			// Replaces the whole object, so the lists in Data, such as stageStars and
			// localScoreList, are the new empty ones from the fresh Data.
			instance.data = buffData;
		}
		
		//全ステージのデータをロード
		WorldManager.LoadStageData();
		
		// A saved, non-empty device id overrides the one InitGlobal took from the device; a
		// missing or empty one leaves it unchanged.
		if(instance.data.deviceId != null && 0 < instance.data.deviceId.Length) {
			Global.deviceId = instance.data.deviceId;
		}
	}
	/// <summary>
	/// Does nothing when no database is open.
	/// </summary>
	public void StageSave(int gameMode , int stage , int data){
		if(oRMAccess != null && oRMAccess.dbManager != null){
			oRMAccess.UpdateStage(gameMode,stage,data);
		}
	}
	
	public void Save(){
		Save(true);
	}
	
	/// <summary>
	/// Writes every id from 0 to total - 1 in order, and an id with no case is skipped. Unlike
	/// Load, clearFlag does not stop saving.
	/// </summary>
	public void Save(bool commitFlag){
		if(mainManager.debugFlag || oRMAccess == null || oRMAccess.dbManager == null)return;
		
		for(int i=0; i<(int)tbl_data_int_index.total; ++i){
			
			switch(i){
				case (int)tbl_data_int_index.user_id:		oRMAccess.UpdateDataInt(i,instance.data.user_id);break;
				case (int)tbl_data_int_index.loginTotal:	oRMAccess.UpdateDataInt(i,instance.data.loginTotal);break;
				case (int)tbl_data_int_index.chancePoint:	oRMAccess.UpdateDataInt(i,instance.data.chancePoint);break;
				case (int)tbl_data_int_index.continuePoint:oRMAccess.UpdateDataInt(i,instance.data.continuePoint);break;
				case (int)tbl_data_int_index.endressScore:	oRMAccess.UpdateDataInt(i,instance.data.endressScore);break;
				case (int)tbl_data_int_index.hammerPoint:	oRMAccess.UpdateDataInt(i,instance.data.hammerPoint);break;
				case (int)tbl_data_int_index.rainbowPoint:	oRMAccess.UpdateDataInt(i,instance.data.rainbowPoint);break;
				case (int)tbl_data_int_index.continueLoginTotal:oRMAccess.UpdateDataInt(i,instance.data.continueLoginTotal);break;
				case (int)tbl_data_int_index.totalLoginDay:	oRMAccess.UpdateDataInt(i,instance.data.totalLoginDay);break;
				case (int)tbl_data_int_index.muteFlag:
					if(instance.data.muteFlag){
						oRMAccess.UpdateDataInt(i,0);
					}else{
						oRMAccess.UpdateDataInt(i,1);
					}
				break;
				case (int)tbl_data_int_index.notificationFlag:
					if(instance.data.notificationFlag){
						oRMAccess.UpdateDataInt(i,0);
					}else{
						oRMAccess.UpdateDataInt(i,1);
					}
				break;
				case (int)tbl_data_int_index.addchance:
					oRMAccess.UpdateDataInt(i,instance.data.addChance);
				break;
				case (int)tbl_data_int_index.diamondPoint:
					oRMAccess.UpdateDataInt(i,instance.data.diamondPoint);
				break;
				case (int)tbl_data_int_index.slowPoint:
					oRMAccess.UpdateDataInt(i,instance.data.slowPoint);
				break;
				case (int)tbl_data_int_index.bombPoint:
					oRMAccess.UpdateDataInt(i,instance.data.bombPoint);
				break;
				case (int)tbl_data_int_index.crossPoint:
					oRMAccess.UpdateDataInt(i,instance.data.crossPoint);
				break;
				case (int)tbl_data_int_index.playLockStage:
					oRMAccess.UpdateDataInt(i,instance.data.playLockStage);
				break;
				case (int)tbl_data_int_index.playLockTimer:
					// The timer is stored as a whole number, so the fraction is dropped; e.g. 1.75
					// is saved as 1 and read back as 1.
					oRMAccess.UpdateDataInt(i,(int)instance.data.playLockTimer);
				break;
				
				
				case (int)tbl_data_int_index.releaseHistoryColor0:
					oRMAccess.UpdateDataInt(i,instance.data.releaseHistoryColor0);
				break;
				case (int)tbl_data_int_index.releaseHistoryColor1:
					oRMAccess.UpdateDataInt(i,instance.data.releaseHistoryColor1);
				break;
				case (int)tbl_data_int_index.releaseHistoryColor2:
					oRMAccess.UpdateDataInt(i,instance.data.releaseHistoryColor2);
				break;
				case (int)tbl_data_int_index.releaseHistoryColor3:
					oRMAccess.UpdateDataInt(i,instance.data.releaseHistoryColor3);
				break;
				case (int)tbl_data_int_index.releaseHistoryColor4:
					oRMAccess.UpdateDataInt(i,instance.data.releaseHistoryColor4);
				break;
				case (int)tbl_data_int_index.releaseHistoryLineX:
					oRMAccess.UpdateDataInt(i,instance.data.releaseHistoryLineX);
				break;
				case (int)tbl_data_int_index.releaseHistoryLineY:
					oRMAccess.UpdateDataInt(i,instance.data.releaseHistoryLineY);
				break;
				case (int)tbl_data_int_index.releaseHistoryBomb:
					oRMAccess.UpdateDataInt(i,instance.data.releaseHistoryBomb);
				break;
				case (int)tbl_data_int_index.releaseHistoryRainbow:
					oRMAccess.UpdateDataInt(i,instance.data.releaseHistoryRainbow);
				break;
				case (int)tbl_data_int_index.releaseHistorySlow:
					oRMAccess.UpdateDataInt(i,instance.data.releaseHistorySlow);
				break;
				case (int)tbl_data_int_index.blockReleasePoint:
					oRMAccess.UpdateDataInt(i,instance.data.blockReleasePoint);
				break;
			}
		}
		for(int i=0; i<(int)tbl_data_str_index.total; ++i){
			switch(i){
				case (int)tbl_data_str_index.deviceId:
					oRMAccess.UpdateDataStr(i,instance.data.deviceId);
				break;
				case (int)tbl_data_str_index.userName:		oRMAccess.UpdateDataStr(i,instance.data.userName);break;
				case (int)tbl_data_str_index.playTime:		oRMAccess.UpdateDataStr(i,instance.data.playTime.ToString(System.Globalization.CultureInfo.InvariantCulture));break;
				case (int)tbl_data_str_index.addChanceTimer:	oRMAccess.UpdateDataStr(i,instance.data.addChanceTimer.ToString(System.Globalization.CultureInfo.InvariantCulture));break;
				// Stores the current time in ticks rather than data.logoutTime, so each save marks
				// when state was last written.
				case (int)tbl_data_str_index.logoutTime:		oRMAccess.UpdateDataStr(i,System.DateTime.Now.Ticks.ToString());break;
			}
		}
	}
	
	public void Commit(){
		ObveZa.Basic.Data.Serialize.Commit();
	}
	
	//***************************
	//      DB EndLess
	//***************************
	public void ScoreSave(int score){
		oRMAccess.UpdateDataScore(score);
	}
	public List<Tbl_Score> GetScore(){
		return oRMAccess.GetDataScore();
	}
	
	/// <summary>
	/// Falls back to UserData.MacAddress when the device id is null or empty. Global.country is the
	/// value the windows compare against "JP" to choose their text.
	/// </summary>
	void InitGlobal(){
		Global.mono = this;
		Global.deviceId = UserData.DeviceId;
		if(string.IsNullOrEmpty(Global.deviceId)) {
			Global.deviceId = UserData.MacAddress;
		}
		Global.country = UserData.CountryCode;
		Debug.Log("deviceId = " + Global.deviceId);
		Debug.Log("country = " + Global.country);
	}
	
	/// <summary>
	/// Stored in PlayerPrefs; reads 0 when it has never been set.
	/// </summary>
	public int incentiveParam {
		get{return PlayerPrefs.GetInt(dialoginsentiveParam, 0);}
		set{PlayerPrefs.SetInt(dialoginsentiveParam, value);}
	}
	
	/// <summary>
	/// Keys are the prefix plus the index, e.g. index 3 uses dialog_ok_id_list_Key3. The value
	/// written is 1 for true and 0 for false.
	/// </summary>
	public void SaveDialogOkIdList(int index, bool flag) {
		if(!PlayerPrefs.HasKey(dialogOkIdListKey + index)) {
			PlayerPrefs.SetInt(dialogOkIdListKey + index, 0);
		}
		PlayerPrefs.SetInt(dialogOkIdListKey + index, flag ? 1 : 0);
	}
	
	/// <summary>
	/// Creates the key with 0 when it is missing, so an unseen index reads false and the key exists
	/// in PlayerPrefs afterwards.
	/// </summary>
	public bool GetDialogOkIdList(int index) {
		if(!PlayerPrefs.HasKey(dialogOkIdListKey + index)) {
			PlayerPrefs.SetInt(dialogOkIdListKey + index, 0);
		}
		return PlayerPrefs.GetInt(dialogOkIdListKey + index) >= 1 ? true : false;
	}
	
	/// <summary>
	/// Adds one to the No count for this index, starting from 0; after five calls GetDialogNoIdList
	/// returns true.
	/// </summary>
	public void SaveDialogNoIdList(int index) {
		PlayerPrefs.SetInt(dialogNoIdListKey + index, GetDialogNo(index) + 1);
	}
	
	public bool GetDialogNoIdList(int index){
		return PlayerPrefs.GetInt(dialogNoIdListKey + index, 0) >= NoSumMax;
	}
	
	public int GetDialogNo(int index){
		return PlayerPrefs.GetInt(dialogNoIdListKey + index, 0);
	}
}
