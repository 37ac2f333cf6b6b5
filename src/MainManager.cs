using UnityEngine;
using Cross.Android;
using ObveZa.MonoBehaviour.WWW.Json;

/// <summary>
/// Kept alive with SaveData from the first scene: the music, the server's ad flags and the
/// information dialog.
/// </summary>
public class MainManager : MonoBehaviour {
	public static MainManager instance;
	public static AudioSource bgm;
	public static bool sendTimePlayUnlockFlag;

	// trueならセーブデータを読み書きしない
	public bool debugFlag;
	// trueならセーブデータを読まずに初期化
	public bool clearFlag;

	AdList adList;
	JsonOperation adOperation;
	int dialogId = -1;

	/// <summary>
	/// The answer of URL.LoadAdStatus: rows of the ad table with their percentage.
	/// </summary>
	public class AdList {
		public Ad[] list;

		public class Ad : Cross.AdTable.Status {
			public int percentage;
		}
	}

	void Awake(){
		if(instance != null){
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);
		bgm = GetComponent<AudioSource>();
	}

	void Start(){
		if(!SaveData.instance.data.muteFlag){
			bgm.Play();
		}
		adOperation = JsonManager.Create(URL.LoadAdStatus, LoadAdStatusSuccess, Post.DeviceID, Global.deviceId, Post.AppVerStr, Post.AppVer);
		adOperation.Start();
	}

	void LoadAdStatusSuccess(){
		adList = adOperation.GetJson<AdList>();
	}

	/// <summary>
	/// The ad record with that id; null until the list arrives or when there is none.
	/// </summary>
	public AdList.Ad GetAdFlag(int id){
		if(adList == null || adList.list == null) return null;
		foreach(AdList.Ad ad in adList.list){
			if(ad.id == id) return ad;
		}
		return null;
	}

	/// <summary>
	/// Shows the dialog of ad record id (string01 the title, string02 the message), unless one is
	/// already shown or the player has accepted it or declined it NoSumMax times.
	/// </summary>
	public void OpenInformationDialog(int id){
		AdList.Ad ad = GetAdFlag(id);
		if(ad == null || dialogId != -1) return;
		if(SaveData.instance.GetDialogOkIdList(id) || SaveData.instance.GetDialogNoIdList(id)) return;
		dialogId = id;
		AlertDialog.Show(new AlertDialog.Paramater(R.drawable.ic_dialog_info, ad.string01, ad.string02,
			new AlertDialog.Paramater.Button("OK", gameObject, "InformationDialogOk", string.Empty),
			null,
			new AlertDialog.Paramater.Button("No", gameObject, "InformationDialogNo", string.Empty)));
	}

	void InformationDialogOk(){
		SaveData.instance.SaveDialogOkIdList(dialogId, true);
		dialogId = -1;
	}

	void InformationDialogNo(){
		SaveData.instance.SaveDialogNoIdList(dialogId);
		dialogId = -1;
	}

	public void ApplicationQuit(){
		SaveData.instance.Save();
		Application.Quit();
	}
}
