/*
 * Each instance offers one item for diamonds. On click it fills the shared BuyDiamondWindow with
 * that item's title, text, sprite and price, taken from parallel static tables, and registers one
 * of its own BuySuccess methods as the window's success callback. The window deducts the price and
 * then invokes that callback. The callback adds the item to SaveData, saves, and reports the
 * purchase through BuyDiamondWindow.SendUserItemsData. Because the deduction comes first, each
 * report rebuilds the diamond count before the purchase by adding the price back.
 */
using UnityEngine;

public class BuyDiamondButton : MonoBehaviour {
	/// <summary>
	/// Values index every static table below, so the order here must match the order of each array;
	/// Max (9) equals the arrays' length and has no entry of its own.
	/// </summary>
	public enum ItemType{
		ContinueTicket,
		LifeUp,
		Hammer,
		Rainbow,
		LifeLimitPlus,
		Slow,
		Bomb,
		Cross,
		StagePlayUnlock,
		Max
	}
	
	/// <summary>
	/// Selects the row of the tables used by OpenBuyWindow and the price the success methods
	/// report.
	/// </summary>
	public ItemType itemType;
	public BuyDiamondWindow buyDiamondWindow;
	/// <summary>
	/// When false, clicks are ignored, though OpenBuyWindow can still be called directly.
	/// </summary>
	public bool onClickFlag = true;
	/// <summary>
	/// Copied into the window on open; in the window it chooses the billing component instead of
	/// the plus button's messages when diamonds are short.
	/// </summary>
	public bool directFlag;
	
	public static readonly string[] titleJP = {
		"コンティニューチケット",
		"ライフポイントx5",
		"ハンマーx3",
		"レインボーブロック x3",
		"ライフ上限+3",
		"スローブロック x3",
		"爆弾ブロック x3",
		"クロスブロック x3",
		"ステージロック解除"
	};
	public static readonly string[] titleEN = {
		"ContinueTicket",
		"LifePoint x5",
		"Hammer x3",
		"RainbowBlock x3",
		"LifeLimit+3",
		"SlowBlock x3",
		"BombBlock x3",
		"CrossBlock x3",
		"StageUnlock"
	};
	public static readonly string[] textJP = {
		"+5回動かせるチケットです",
		"ステージに挑戦するためのポイントです",
		"好きな場所のマークを一つ破壊できます",
		"一種類のブロックを全て消します",
		"ライフ上限が増えます",
		"スローになりMovesが減らなくなります",
		"消えると周りのブロックを巻き込みます",
		"十字にブロックを破壊します",
		"ステージのロックを解除します"
	};
	public static readonly string[] textEN = {
		"It is the ticket to move five more times",
		"It is a point of order to challenge the stage",
		"You can destroy one mark",
		"I turn off all the blocks of one type",
		"Life limit increases.",
		"Moves will not reduce it becomes slow",
		"The inclusion of the block around it disappears",
		"I will destroy the block to cross",
		"I will unlock the stage"
	};
	public static readonly string[] itemSpriteName = {
		"continue",
		"life",
		"sword",
		"block_19_1",
		"add_life",
		"block_21_1",
		"block_16_1",
		"block_14_1",
		"frame_6_lock"
	};
	/// <summary>
	/// Names of the methods on this component that the window calls after a successful deduction;
	/// e.g. Hammer (index 2) maps to BuySuccessHammer, the sword sprite and a price of 2.
	/// </summary>
	public static readonly string[] buySuccessMethodName = {
		"BuySccessContinueTicket",
		"BuySuccessLifePoint",
		"BuySuccessHammer",
		"BuySuccessRainbow",
		"BuySuccessAddLifeLimit",
		"BuySuccessSlow",
		"BuySuccessBomb",
		"BuySuccessCross",
		"BuySuccessStageUnlock"
	};
	/// <summary>
	/// Diamond cost per item in ItemType order: ContinueTicket 1, LifeUp 1, Hammer 2, Rainbow 2,
	/// LifeLimitPlus 15, Slow 2, Bomb 2, Cross 2, StagePlayUnlock 1.
	/// </summary>
	public static readonly int[] itemPrice = {
		1,
		1,2,2,15,2,2,2,
		1
	};
	
	void Start () {

	}
	
	void Update () {
		
	}
	void OnClick(){
		if(onClickFlag){
			OpenBuyWindow();
		}
	}
	/// <summary>
	/// Clearing the success list first keeps a callback registered for an earlier item from also
	/// running for this purchase. The window's text fields are set before Open, because Open is
	/// what copies them into its labels for the current country.
	/// </summary>
	public void OpenBuyWindow(){
		int num = (int)itemType;
		
		buyDiamondWindow.buySccessMethodList.Clear();
		buyDiamondWindow.buySccessMethodList.Add(new CallMethod(gameObject , buySuccessMethodName[num] , string.Empty));
			buyDiamondWindow.titleJp		= titleJP[num];
			buyDiamondWindow.titleEn		= titleEN[num];
			buyDiamondWindow.itemSprite.spriteName	= itemSpriteName[num];
			buyDiamondWindow.textJp		= textJP[num];
			buyDiamondWindow.textEn	= textEN[num];
		buyDiamondWindow.itemPrise		= itemPrice[num];
		
		buyDiamondWindow.directFlag 	= directFlag;
		buyDiamondWindow.Open();
	}

	/// <summary>
	/// Grants five life points. The report gives a count of 5 and before/after as the new total
	/// minus 5 and the new total. Diamonds before adds the price back: with 10 diamonds and a price
	/// of 1, the window leaves 9, reported as 10 to 9.
	/// </summary>
	void BuySuccessLifePoint(){
		SaveData.instance.data.chancePoint += 5;
		SaveData.instance.Save();
		
		BuyDiamondWindow.SendUserItemsData(
			(int)BuyDiamondWindow.Category.LifeUp,
			(int)BuyDiamondWindow.ItemId.Buy,
			0,
			5,
			SaveData.instance.data.chancePoint-5,SaveData.instance.data.chancePoint,
			itemPrice[(int)itemType],
			SaveData.instance.data.diamondPoint + itemPrice[(int)itemType],SaveData.instance.data.diamondPoint
		);
	}
	/// <summary>
	/// Adds one continue ticket and reports it with before/after as the new count minus 1 and the
	/// new count.
	/// </summary>
	void BuySccessContinueTicket(){
		SaveData.instance.data.continuePoint ++;
		SaveData.instance.Save();
		
		BuyDiamondWindow.SendUserItemsData(
			(int)BuyDiamondWindow.Category.ContinueTicket,
			(int)BuyDiamondWindow.ItemId.Buy,
			0,
			1,
			SaveData.instance.data.continuePoint-1,SaveData.instance.data.continuePoint,
			itemPrice[(int)itemType],
			SaveData.instance.data.diamondPoint + itemPrice[(int)itemType],SaveData.instance.data.diamondPoint
		);
	}
	/// <summary>
	/// Same pattern as the other grants: add 3, save, then report the count change and the diamond
	/// change, with the price added back to get the earlier balance.
	/// </summary>
	void BuySuccessHammer(){
		SaveData.instance.data.hammerPoint += 3;
		SaveData.instance.Save();
		
		BuyDiamondWindow.SendUserItemsData(
			(int)BuyDiamondWindow.Category.Hammer,
			(int)BuyDiamondWindow.ItemId.Buy,
			0,
			3,
			SaveData.instance.data.hammerPoint-3,SaveData.instance.data.hammerPoint,
			itemPrice[(int)itemType],
			SaveData.instance.data.diamondPoint + itemPrice[(int)itemType],SaveData.instance.data.diamondPoint
		);
	}
	void BuySuccessRainbow(){
		SaveData.instance.data.rainbowPoint += 3;
		SaveData.instance.Save();
		
		BuyDiamondWindow.SendUserItemsData(
			(int)BuyDiamondWindow.Category.Rainbow,
			(int)BuyDiamondWindow.ItemId.Buy,
			0,
			3,
			SaveData.instance.data.rainbowPoint-3,SaveData.instance.data.rainbowPoint,
			itemPrice[(int)itemType],
			SaveData.instance.data.diamondPoint + itemPrice[(int)itemType],SaveData.instance.data.diamondPoint
		);
	}
	/// <summary>
	/// Raises both the life limit and the current life points by 3, but the report's before/after
	/// values describe only addChance.
	/// </summary>
	void BuySuccessAddLifeLimit(){
		SaveData.instance.data.addChance += 3;
		SaveData.instance.data.chancePoint += 3;
		SaveData.instance.Save();
		
		BuyDiamondWindow.SendUserItemsData(
			(int)BuyDiamondWindow.Category.LifeLimitPlus,
			(int)BuyDiamondWindow.ItemId.Buy,
			0,
			3,
			SaveData.instance.data.addChance-3,SaveData.instance.data.addChance,
			itemPrice[(int)itemType],
			SaveData.instance.data.diamondPoint + itemPrice[(int)itemType],SaveData.instance.data.diamondPoint
		);
	}
		
	void BuySuccessSlow(){
		SaveData.instance.data.slowPoint += 3;
		SaveData.instance.Save();
		
		BuyDiamondWindow.SendUserItemsData(
			(int)BuyDiamondWindow.Category.Slow,
			(int)BuyDiamondWindow.ItemId.Buy,
			0,
			3,
			SaveData.instance.data.slowPoint-3,SaveData.instance.data.slowPoint,
			itemPrice[(int)itemType],
			SaveData.instance.data.diamondPoint + itemPrice[(int)itemType],SaveData.instance.data.diamondPoint
		);
	}
	void BuySuccessBomb(){
		SaveData.instance.data.bombPoint += 3;
		SaveData.instance.Save();
		
		BuyDiamondWindow.SendUserItemsData(
			(int)BuyDiamondWindow.Category.Bomb,
			(int)BuyDiamondWindow.ItemId.Buy,
			0,
			3,
			SaveData.instance.data.bombPoint-3,SaveData.instance.data.bombPoint,
			itemPrice[(int)itemType],
			SaveData.instance.data.diamondPoint + itemPrice[(int)itemType],SaveData.instance.data.diamondPoint
		);
	}
	void BuySuccessCross(){
		SaveData.instance.data.crossPoint += 3;
		SaveData.instance.Save();
		
		BuyDiamondWindow.SendUserItemsData(
			(int)BuyDiamondWindow.Category.Cross,
			(int)BuyDiamondWindow.ItemId.Buy,
			0,
			3,
			SaveData.instance.data.crossPoint-3,SaveData.instance.data.crossPoint,
			itemPrice[(int)itemType],
			SaveData.instance.data.diamondPoint + itemPrice[(int)itemType],SaveData.instance.data.diamondPoint
		);
	}
	/// <summary>
	/// Sets a static flag on MainManager and sets playLockTimer to 1, then saves. playLockStage
	/// keeps its value here, so the reported range runs from the current stage to that stage plus
	/// playLockStageSpan, e.g. 50 to 75.
	/// </summary>
	void BuySuccessStageUnlock(){
		MainManager.sendTimePlayUnlockFlag = true;
		
		SaveData.instance.data.playLockTimer = 1f;
		
		SaveData.instance.Save();
		
		
		
		BuyDiamondWindow.SendUserItemsData(
			(int)BuyDiamondWindow.Category.StagePlayUnlock,
			(int)BuyDiamondWindow.ItemId.Buy,
			0,
			SaveData.playLockStageSpan,
			SaveData.instance.data.playLockStage,SaveData.instance.data.playLockStage+SaveData.playLockStageSpan,
			itemPrice[(int)itemType],
			SaveData.instance.data.diamondPoint + itemPrice[(int)itemType],SaveData.instance.data.diamondPoint
		);
	}
	
	
	GameObject itemNumText;
	/// <summary>
	/// Looks the object up by hierarchy path on each call and writes "x" followed by the count into
	/// its label; if no object is found, nothing happens.
	/// </summary>
	void UpdateItemNum(string itemPath , int itemNum){
		itemNumText = GameObject.Find(itemPath);
		if(itemNumText != null){
			itemNumText.transform.GetComponent<UILabel>().text = "x" + itemNum;
		}
	}
}
