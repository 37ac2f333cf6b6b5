// Buying with diamonds, billing and gifts.
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Plays through the shop windows by clicking named buttons, then checks the SaveData counters,
/// window states, device calls and server requests that follow. Purchases run against the server
/// started by Play.StartServer or, for billing, against a purchase answer set in
/// AndroidJavaObject.answers. Gift tests either click the gift button or call GiftIndex's private
/// GetItem through reflection to credit one category directly.
/// </summary>
public class ShopTests
{
	static string Text(string name) { return Play.Obj(name).GetComponent<UILabel>().text; }

	[Theory]
	[InlineData("US", "Hammer x3", "You can destroy one mark")]
	[InlineData("JP", "ハンマーx3", "好きな場所のマークを一つ破壊できます")]
	public void BuyWindowShowsItemAndEnoughDiamondsBuyIt(string country, string title, string text)
	{
		Play.StartServer();
		Play.Fresh(true, country);
		Play.LoadStage(1);
		SaveData.instance.data.hammerPoint = 0;
		// 5 diamonds cover the price of 2 shown below.
		SaveData.instance.data.diamondPoint = 5;

		Play.Click("HammerButton");
		GameObject window = Play.Obj("BuyWindow");
		Assert.Equal(title, Text("BuyTitle"));
		Assert.Equal(text, Text("BuyText"));
		Assert.Equal("x2", Text("BuyPrice"));
		Play.Click("BuyButton");

		// 5 − 2 leaves 3 diamonds, and the hammer pack adds 3 to the 0 hammers.
		Assert.Equal(3, SaveData.instance.data.diamondPoint);
		Assert.Equal(3, SaveData.instance.data.hammerPoint);
		Assert.False(window.activeSelf);
		// The server log records the item, the price, the diamond counts before and after the
		// purchase, and the resulting state.
		Assert.Contains("item_category=11&item_id=0&coin_type=0&coin_usage=2&coin_before=5&coin_after=3&user_state01=3&user_state02=0&user_state03=3", Play.Requests);
		// The hammers were saved, so the restart reads back 3.
		Play.Restart(true, country);
		Assert.Equal(3, SaveData.instance.data.hammerPoint);
		Play.StopServer();
	}

	[Fact]
	public void TooFewDiamondsOpenTheDiamondShop()
	{
		Play.Fresh();
		Play.LoadStage(1);
		SaveData.instance.data.hammerPoint = 0;

		Play.Click("HammerButton");
		// Opening the buy window stops the board.
		Assert.True(Play.Board.stopFlag);
		Play.Click("BuyButton");

		// A fresh player has 0 diamonds, as the Diamond gift case below assumes, so Buy opens the
		// diamond shop and credits nothing.
		Assert.True(Play.Obj("DiamondShopWindow").activeSelf);
		Assert.Equal(0, SaveData.instance.data.hammerPoint);
		// Closing the buy window lets play go on.
		Play.Click("BuyClose");
		Assert.False(Play.Board.stopFlag);
	}

	/// <summary>No tickets and no diamonds: the continue prompt's buy window is the direct one.</summary>
	static void BuyTicketWithMoney()
	{
		Play.LoadStage(1);
		// With no continue tickets, the prompt's buy window charges money through billing.
		SaveData.instance.data.continuePoint = 0;
		Play.Stage.continueTicketBuyButton.OpenBuyWindow();
		Play.Settle(0.5f);
		Play.Click("BuyButton");
	}

	[Fact]
	public void BillingAnswersUnpaidAndNothingIsCredited()
	{
		Play.Fresh(true);
		BuyTicketWithMoney();

		// No purchase answer is set here, and the test expects nothing to be credited and the
		// window to stay open.
		Assert.Contains(AndroidJavaObject.calls, c => c == "billing.BillingPlugin.purchase(0, " + ProductList.CONTINUE_TICKET + ")");
		Assert.Equal(0, SaveData.instance.data.continuePoint);
		Assert.True(Play.Obj("BuyWindow").activeSelf);
	}

	[Fact]
	public void PaidPurchaseIsRecordedCreditedAndClosesTheWindow()
	{
		Play.StartServer();
		Play.Fresh(true);
		// The order number returned by the billing call is sent to the server together with the
		// product.
		AndroidJavaObject.answers["purchase"] = "ORDER-7";
		BuyTicketWithMoney();

		Assert.Equal(1, SaveData.instance.data.continuePoint);
		// A paid purchase destroys the buy window rather than hiding it.
		Assert.Null(Play.Obj("BuyWindow"));
		Assert.Contains("insertUserPurchase device_id=&pruduct_id=" + ProductList.CONTINUE_TICKET + "&order_number=ORDER-7", Play.Requests);
		Play.StopServer();
	}

	[Fact]
	public void ClaimedGiftIsCreditedOnceAfterServerAnswers()
	{
		Play.StartServer();
		Play.Fresh();
		GiftIndex gift = Play.Find<GiftIndex>();
		int hammers = SaveData.instance.data.hammerPoint;

		gift.SendMessage("OnClick");
		// A second click while the first request is pending sends nothing more.
		gift.SendMessage("OnClick");
		// Nothing is credited until the server answers.
		Assert.Equal(hammers, SaveData.instance.data.hammerPoint);
		Play.Settle(1f);

		// After the answer, the gift adds 3 hammers, and only once.
		Assert.Equal(hammers + 3, SaveData.instance.data.hammerPoint);
		Assert.Single(Play.Requests.Split('\n').Where(l => l.Contains("requestPresentItem")));
		// The claimed gift's icon is dimmed to half red, and its get button is removed.
		Assert.Equal(0.5f, gift.icon.color.r);
		Assert.Null(Play.Obj("GiftGetButton"));
		Play.StopServer();
	}

	[Fact]
	public void GiftFailingOnServerCreditsNothing()
	{
		// With no server reachable the claim fails, so nothing is credited and the button stays.
		Play.StopServer();
		Play.Fresh();
		int hammers = SaveData.instance.data.hammerPoint;

		Play.Click("GiftGetButton");

		Assert.Equal(hammers, SaveData.instance.data.hammerPoint);
		Assert.NotNull(Play.Obj("GiftGetButton"));
	}

	[Theory]
	[InlineData(BuyDiamondWindow.Category.ContinueTicket, "continuePoint", 1)]
	[InlineData(BuyDiamondWindow.Category.LifeUp, "chancePoint", 5)]
	[InlineData(BuyDiamondWindow.Category.Rainbow, "rainbowPoint", 0)]
	[InlineData(BuyDiamondWindow.Category.LifeLimitPlus, "addChance", 0)]
	[InlineData(BuyDiamondWindow.Category.Diamond, "diamondPoint", 0)]
	public void GiftCategoriesCreditTheirItem(BuyDiamondWindow.Category category, string field, int before)
	{
		Play.Fresh();
		GiftIndex gift = Play.Find<GiftIndex>();
		gift.presentType = (int)category;
		gift.elementVolume = 4;

		// GetItem is private, so reflection calls it.
		typeof(GiftIndex).GetMethod("GetItem", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(gift, null);

		SaveData.Data data = SaveData.instance.data;
		// Each category adds elementVolume, here 4, to the field read by name.
		Assert.Equal(before + 4, (int)typeof(SaveData.Data).GetField(field).GetValue(data));
		// LifeLimitPlus also raises chancePoint from 5 to 9.
		if (category == BuyDiamondWindow.Category.LifeLimitPlus) Assert.Equal(9, data.chancePoint);
	}

	[Fact]
	public void StageUnlockGiftRaisesStarsAndStoresThem()
	{
		Play.Fresh();
		GiftIndex gift = Play.Find<GiftIndex>();
		SaveData.instance.data.stageStars.Add(3);
		gift.presentType = (int)BuyDiamondWindow.Category.StageUnlock;
		gift.elementVolume = 3;
		gift.elementId = 1;

		// The list, which holds 3 for one stage, grows to three entries with the new ones at 1,
		// and the restart shows that this was saved.
		typeof(GiftIndex).GetMethod("GetItem", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(gift, null);
		Play.Restart();

		Assert.Equal(new[] { 3, 1, 1 }, SaveData.instance.data.stageStars);
	}
}
