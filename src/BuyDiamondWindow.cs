/*
 * Shows a confirm dialog for one diamond purchase, filled in by BuyDiamondButton before Open, and
 * carries the purchase out. It checks and deducts diamonds in SaveData, runs the registered
 * success callbacks and then the close callbacks, and hides the window. When diamonds are short,
 * it either forwards the plus button's messages or, in direct mode, starts the billing component
 * on the same object. SendUserItemsData posts one purchase record to a history service as
 * name/value fields.
 */
using UnityEngine;
using System.Collections.Generic;
using ObveZa.MonoBehaviour.WWW.Json;
using ObveZa.MonoBehaviour.WWW;

public class BuyDiamondWindow : MonoBehaviour {
	[HideInInspector]
	const string text2Jp = "ホネと交換しますか？";
	[HideInInspector]
	const string text2En = "Do you want to use this?";
	
	public UILabel title;
	
	[HideInInspector]
	public string titleJp;
	[HideInInspector]
	public string titleEn;
	public UISprite itemSprite;
	public UILabel text;
	[HideInInspector]
	public string textJp;
	[HideInInspector]
	public string textEn;
	public UILabel text2;
	public UILabel diamondText;
	[HideInInspector]
	public int itemPrise;
	public GameObject plusButton;
	public List<CallMethod> buySccessMethodList;
	public List<CallMethod> buyCloseMethodList;
	
	public MessageWindow window;
	
	[HideInInspector]
	public bool directFlag = false;
	
	void Start () {
		InitBuy();
	}
	
	void Update () {
		
	}
	void OnClick(){
		if(directFlag){
			BuyStartDirectDiamond();
		}else{
			BuyStart();
		}
	}
	
	void InitBuy () {
		if(Global.country == "JP"){
			title.text = titleJp;
			text.text = textJp;
			text2.text = text2Jp;
		} else {
			title.text = titleEn;
			text.text = textEn;
			text2.text = text2En;
		}
		diamondText.text = "x" + itemPrise.ToString();
	}
	
	public void Open () {
		window.openFlag = true;
		if(Global.country == "JP"){
			title.text = titleJp;
			text.text = textJp;
			text2.text = text2Jp;
		} else {
			title.text = titleEn;
			text.text = textEn;
			text2.text = text2En;
		}
		diamondText.text = "x" + itemPrise.ToString();
	}

	public void Close () {
		window.openFlag = false;
	}
	
	public void BuyStart () {
		if(directFlag){
			BuyStartDirectDiamond();
			return;
		}
		
		Debug.Log("OnClickBuy");
		// A balance equal to the price is enough and leaves zero. Only the in-memory balance
		// changes here; the success callbacks in BuyDiamondButton call SaveData.Save, which also
		// writes this deduction.
		if(SaveData.instance.data.diamondPoint >= itemPrise){
			
			SaveData.instance.data.diamondPoint -= itemPrise;
			// Success callbacks run after the deduction and before the close callbacks, so they
			// see the reduced balance.
			foreach(CallMethod set in buySccessMethodList){
				set.Send();
			}
			foreach(CallMethod set in buyCloseMethodList){
				set.Send();
			}
			window.openFlag = false;
			
		}else{
			// Replays the plus button's configured messages as if it had been tapped; entries with
			// no target are skipped, and a missing receiver method raises no error.
			TouchMessage touchMessage = plusButton.GetComponent<TouchMessage>();
			for(int i =0;i<touchMessage.sendObjects.Count;i++){
				if(touchMessage.sendObjects[i].sendObject != null){
					touchMessage.sendObjects[i].sendObject.SendMessage(touchMessage.sendObjects[i].methodName,touchMessage.sendObjects[i].stringParam,SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}
	
	public void BuyStartDirectDiamond () {
		Debug.Log("OnClickBuy");
		if(SaveData.instance.data.diamondPoint >= itemPrise){
			
			SaveData.instance.data.diamondPoint -= itemPrise;
			foreach(CallMethod set in buySccessMethodList){
				set.Send();
			}
			foreach(CallMethod set in buyCloseMethodList){
				set.Send();
			}
			window.openFlag = false;
		}else{
			// With too few diamonds in direct mode, the billing component on this object is
			// started if one is attached; otherwise nothing happens.
			Cross.Android.BillingControllerCustom element = gameObject.GetComponent<Cross.Android.BillingControllerCustom>();
			if(element != null){
				element.OnClickExecuteOnCode();
			}
		}
	}
	
	/// <summary>
	/// Numeric codes sent as item_category. They differ from BuyDiamondButton.ItemType, e.g. Hammer
	/// is 11 here but 2 there, so callers cast this enum explicitly.
	/// </summary>
	public enum Category{
		AdFree,
		Coin,
		Cash,
		ContinueTicket,
		GachaTicket,
		LifeUp,
		Hammer = 11,
		Rainbow,
		LifeLimitPlus,
		Slow,
		Bomb,
		Cross,
		StagePlayUnlock,
		Diamond = 21,
		StageUnlock = 31,
		DifficultStageUnlock = 32,
	}
	public enum ItemId{
		Buy,
		Use,
		Get,
	}

	/// <summary>
	/// Builds the record as name/value strings: diamond figures go in the coin fields, stageNumber
	/// in coin_type, and the item count with its before/after values in user_state01 to 03. The
	/// operation is started and not awaited, and both callbacks are empty, so the outcome of a send
	/// is not acted on.
	/// </summary>
	public static void SendUserItemsData(
		int itemCategory,
		int itemId,
		int stageNumber,
		int itemNum,
		int itemBefore,
		int itemAfter,
		int diamondValue,
		int diamondBefore,
		int diamondAfter
	){
		JsonOperation jsonOperation = JsonManager.Create(
						"https://items-api.example/jewels9web/rest/history/insertUserItems", // 購入ログ送信
						SendPurchaseDataSuccess, // 成功
						SendPurchaseDataFailure, // 失敗
						"device_id", Global.deviceId,
						"item_category", itemCategory.ToString(),
						"item_id", itemId.ToString(),
						"coin_type", stageNumber.ToString(),
						"coin_usage", diamondValue.ToString(),
						"coin_before", diamondBefore.ToString(),
						"coin_after", diamondAfter.ToString(),
						"user_state01", itemNum.ToString(),
						"user_state02", itemBefore.ToString(),
						"user_state03", itemAfter.ToString(),
						"app_ver","3");
	    jsonOperation.Start();
	}

	private static void SendPurchaseDataSuccess(){
	}
	
	private static void SendPurchaseDataFailure(){
	}
	
}
