/*
 * Runs the settings window. It toggles the mute and notification flags in SaveData, starts or
 * stops the BGM to match, and shows each check sprite while its flag is false.
 */
using UnityEngine;

public class Setting : MonoBehaviour {
	public UISprite SoundCheckSprite;
	public UISprite NotificationCheckSprite;
	public MessageWindow window;
	public UISprite notificationLabel;
	public UISprite soundLabel;

	// Use this for initialization
	void Awake () {
	}

	void Start () {
		
		InitWindow();
	}
	
	// Update is called once per frame
	void Update () {
		// Reapplied every frame, so the check sprites follow the flags even when they are changed
		// elsewhere.
		MuteButtonSpriteUpdate();
		NotificationSpriteUpdate();
	}
	
	//BGMタッチ
	void InitMute(){
		MuteButtonSpriteUpdate();
	}
	/// <summary>
	/// muteFlag true means silent, so the check sprite shows when sound is on.
	/// </summary>
	void ToggleMute(){
		SaveData.instance.data.muteFlag = !SaveData.instance.data.muteFlag;
		MuteButtonSpriteUpdate();
		
		if(!SaveData.instance.data.muteFlag){
			MainManager.bgm.Play();
		}else{
			MainManager.bgm.Stop();
		}
	}
	void MuteButtonSpriteUpdate(){
		if(!SaveData.instance.data.muteFlag){
			if(!SoundCheckSprite.gameObject.activeSelf) SoundCheckSprite.gameObject.SetActive(true);
		}else{
			if(SoundCheckSprite.gameObject.activeSelf) SoundCheckSprite.gameObject.SetActive(false);
		}
	}

	//プッシュ通知
	void InitNotification(){
		NotificationSpriteUpdate();
	}
	void ToggleNotification(){
		SaveData.instance.data.notificationFlag = !SaveData.instance.data.notificationFlag;
		NotificationSpriteUpdate();
	}
	void NotificationSpriteUpdate(){
		if(!SaveData.instance.data.notificationFlag){
			if(!NotificationCheckSprite.gameObject.activeSelf) NotificationCheckSprite.gameObject.SetActive(true);
		}else{
			if(NotificationCheckSprite.gameObject.activeSelf) NotificationCheckSprite.gameObject.SetActive(false);
		}
	}
	
	
	void InitWindow(){
		window.openFlag = false;
		// Picks the label sprites by country: JP gets tx_setting_5 and tx_setting_4, and every
		// other country gets tx_setting_3 and tx_setting_2.
		notificationLabel.spriteName = Global.country != "JP" ? "tx_setting_3" : "tx_setting_5";
		soundLabel.spriteName = Global.country != "JP" ? "tx_setting_2" : "tx_setting_4";
	}
	void Open(){
		window.openFlag = true;
	}
	void Close(){
		window.openFlag = false;
	}

	void OpenPlivacyPolicy () {
		Application.OpenURL("http://policy-site.example/policy.html");
	}
}
