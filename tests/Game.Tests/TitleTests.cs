// The event window, scene changes, windows, hearts, the more-apps icon and screen fitting, on
// the title scene as the host builds it or on objects built alike.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>A script that records the messages it gets.</summary>
public class Receiver : MonoBehaviour
{
	/// <summary>
	/// Names of the messages received, in the order they arrived.
	/// </summary>
	public List<string> got = new List<string>();
	void Got(string value) { got.Add(value); }
	void Opened() { got.Add("opened"); }
	void Closed() { got.Add("closed"); }
	/// <summary>
	/// Records the name of the object whose TouchUtility sent the message.
	/// </summary>
	void Touched(TouchUtility touch) { got.Add(touch.name); }
}

public class TitleTests
{
	/// <summary>
	/// Builds the server's settings reply as JSON: one ad-status entry whose state01 is the monday
	/// flag, where 0 hides the Monday button; the event's title-window start and end as month/day
	/// hour:minute with no year; a more-apps address ending in an escaped newline; and the server's
	/// current time.
	/// </summary>
	internal static string Settings(string now, int monday = 1, string start = "12/10 10:00", string end = "12/16 20:00")
	{
		return "{\"adStatus\":{\"list\":[{\"id\":21,\"state01\":" + monday + ",\"state02\":1,\"state03\":1,\"state04\":1,\"state05\":1,\"state06\":1,\"percentage\":1}]}," +
			"\"currentEvent\":{\"EventInfoBean\":{\"eventId\":1,\"ttlStartDatetime\":\"" + start + "\",\"ttlEndDatetime\":\"" + end + "\",\"eventStartDatetime\":\"12/01 00:00\",\"eventEndDatetime\":\"12/31 23:00\"}}," +
			"\"moreAppsUrl\":\"http://apps.example/more\\n\",\"now\":\"" + now + "\"}";
	}

	/// <summary>The title again, now that the ad flags have arrived, with its event window open.</summary>
	internal static void OpenEventWindow(bool android = false, string country = "US")
	{
		// Fresh sets the platform and country, which choose the text language and prices;
		// reloading Title and waiting a second lets it rebuild with the server's ad flags.
		Play.Fresh(android, country);
		SceneManager2.instance.Load("Title");
		Play.Settle(1f);
		Play.Click("EventMenuButton");
	}

	/// <summary>
	/// Reads the Date label under a button in the event window.
	/// </summary>
	static string Date(string button) { return Play.Obj(button).transform.FindChild("Date").GetComponent<UILabel>().text; }

	[Fact]
	public void EventWindowOpensTodaysButtonWithHoursLeft()
	{
		// 2026-12-14 is a Monday.
		Play.StartServer(Settings("2026-12-14T15:00:00"));
		// Android in Japan gives the Japanese labels.
		OpenEventWindow(true, "JP");

		Assert.Equal("残り9時間", Date("MondayButton"));
		Assert.Equal("月曜限定ステージ！", Play.Obj("MondayButton").transform.FindChild("Title").GetComponent<UILabel>().text);
		// Only today's weekday button is present; the other weekday buttons are gone.
		Assert.Null(Play.Obj("TuesdayButton"));
		Assert.Null(Play.Obj("SaturdaySundayButton"));
		// The event ends on the 16th at 20:00: 2 * 24 + 20 - 15 hours, shown as days.
		Assert.Equal("残り2日", Date("EventButton"));
		Play.StopServer();
	}

	[Fact]
	public void AdFlagHidesWeekdayButton()
	{
		Play.StartServer(Settings("2026-12-14T15:00:00", 0));
		OpenEventWindow();

		Assert.Null(Play.Obj("MondayButton"));
		// Outside Japan the same day count shows in English.
		Assert.Equal("2 days left", Date("EventButton"));
		Play.StopServer();
	}

	/// <summary>
	/// On the start day the button opens at the start hour, and on the end day it locks at the end
	/// hour; day 10 to day 16 shows six days left, and day 28 to day 5 of the next month shows 3 +
	/// 5 = 8.
	/// </summary>
	[Theory]
	[InlineData("2026-12-10T09:00:00", "frame_6_lock3", "")]
	[InlineData("2026-12-10T10:00:00", "frame_9_2", "6 days left")]
	[InlineData("2026-12-16T20:00:00", "frame_6_lock3", "")]
	// The hour rules hold on the start and end dates only, not on the same day of another month.
	[InlineData("2026-12-10T09:00:00", "frame_9_2", "6 days left", "11/10 10:00")]
	// An event across New Year.
	[InlineData("2026-12-28T15:00:00", "frame_9_2", "8 days left", "12/20 10:00", "01/05 20:00")]
	public void EventButtonOpensFromStartHourUntilEndHour(string now, string icon, string date, string start = "12/10 10:00", string end = "12/16 20:00")
	{
		Play.StartServer(Settings(now, 1, start, end));
		OpenEventWindow();

		Assert.Equal(icon, Play.Obj("EventButton").transform.FindChild("Icon").GetComponent<UISprite>().spriteName);
		Assert.Equal(date, Date("EventButton"));
		// Only an open event button enters the event's mode.
		Play.Click("EventButton");
		// Clicking an open button switches to Event1; a locked one leaves the mode at Normal.
		Assert.Equal(icon == "frame_9_2" ? WorldManager.Mode.Event1 : WorldManager.Mode.Normal, WorldManager.worldMode);
		Play.StopServer();
	}

	[Fact]
	public void StartFadesIntoTitleAndButtonsLoadTheirScenes()
	{
		Play.Fresh();
		Assert.Equal("Title", Application.loadedLevelName);
		// The fade has fully cleared by the time Fresh returns.
		Assert.Equal(0f, SceneManager2.instance.fadeSprite.alpha);
		WorldManager.worldMode = WorldManager.Mode.Friday;

		// Start reaches stage select and resets the weekday mode set above back to Normal.
		Play.Click("StartButton");
		Assert.Equal("StageSelect000", Application.loadedLevelName);
		Assert.Equal(WorldManager.Mode.Normal, WorldManager.worldMode);
		Play.Click("PlayButton");
		Assert.Equal("Stage", Application.loadedLevelName);
		Assert.NotNull(Play.Board);
	}

	[Fact]
	public void SceneManagerSwitchesPanelsBehindFadeAndTouchUtilityAsksForIt()
	{
		Play.Fresh();
		SceneManager scenes = null;
		GameObject title = null, ranking = null;
		TouchUtility touch = null;
		Receiver receiver = null;
		Engine.Build(() =>
		{
			// A minimal scene manager: two panels, development start off, and a load screen with a
			// background sprite that points back to the manager.
			scenes = new GameObject("Scenes").AddComponent<SceneManager>();
			title = new GameObject("TitlePanel");
			ranking = new GameObject("RankingPanel");
			scenes.sceneObject = new[] { new SceneManager.SceneObject(title, SceneManager.Scene.Title), new SceneManager.SceneObject(ranking, SceneManager.Scene.Ranking) };
			scenes.develop = new SceneManager.Develop(false, SceneManager.Scene.None);
			scenes.load = new GameObject("Load").AddComponent<LoadManager>();
			scenes.load.background = scenes.load.gameObject.AddComponent<UISprite>();
			scenes.load.scene = scenes;
			touch = new GameObject("RankingTouch").AddComponent<TouchUtility>();
			touch.scene = SceneManager.Scene.Ranking;
			receiver = new GameObject("Receiver").AddComponent<Receiver>();
		});
		// The start-up fade ends on the Title panel with the Ranking panel hidden.
		Engine.Run(1.5f);
		Assert.True(title.activeSelf);
		Assert.False(ranking.activeSelf);

		touch.SendMessage("OnClick");
		// At 0.3 seconds the fade is still running and the old panel still shows, because the
		// switch happens behind the fade.
		Engine.Run(0.3f);
		Assert.True(title.activeSelf);
		Engine.Run(1.5f);
		Assert.False(title.activeSelf);
		Assert.True(ranking.activeSelf);
		// The load screen hides once the switch is done, and the touch reports that it was
		// clicked.
		Assert.False(scenes.load.gameObject.activeSelf);
		Assert.True(touch.GetClick());

		// Without a scene, TouchUtility sends its messages instead.
		touch.scene = SceneManager.Scene.None;
		touch.sendGameObject = new[] { new TouchUtility.SendGameObject(receiver.gameObject, "Touched") };
		// A limit of 1 lets only the first click send, so the receiver gets one message carrying
		// the touch object's name.
		touch.limit = 1;
		touch.SendMessage("OnClick");
		touch.SendMessage("OnClick");
		Assert.Equal(new[] { "RankingTouch" }, receiver.got);
	}

	[Theory]
	[InlineData(MessageWindow.TweenType.None)]
	[InlineData(MessageWindow.TweenType.Scale)]
	[InlineData(MessageWindow.TweenType.Slide_Right)]
	[InlineData(MessageWindow.TweenType.Slide_Up)]
	[InlineData(MessageWindow.TweenType.OpenY)]
	public void MessageWindowOpensAndClosesWithCallbacks(MessageWindow.TweenType tween)
	{
		Play.Fresh();
		MessageWindow window = null;
		Receiver receiver = null;
		Engine.Build(() =>
		{
			receiver = new GameObject("Receiver").AddComponent<Receiver>();
			window = new GameObject("Window").AddComponent<MessageWindow>();
			// The window starts inactive, so Open has to activate it.
			window.gameObject.SetActive(false);
			window.textMesh = window.gameObject.AddComponent<UILabel>();
			window.openTweenType = window.closeTweenType = tween;
			window.transform.localPosition = new Vector3(10, 20, 0);
			window.openFinishMethodList.Add(new Cross.CallMethod(receiver.gameObject, "Opened"));
			window.closeFinishMethodList.Add(new Cross.CallMethod(receiver.gameObject, "Closed"));
		});

		window.Open();
		Engine.Run(1f);
		Assert.True(window.gameObject.activeSelf);
		Assert.Equal(new Vector3(10, 20, 0), window.transform.localPosition);
		Assert.Equal(Vector3.one, window.transform.localScale);
		window.Close();
		Engine.Run(1f);
		Assert.False(window.gameObject.activeSelf);
		Assert.Equal(new[] { "opened", "closed" }, receiver.got);
	}

	[Fact]
	public void MessageWindowClosesItselfAfterAutoCloseTime()
	{
		Play.Fresh();
		MessageWindow window = Play.Obj("ModeWindow").GetComponent<MessageWindow>();
		window.autoCloseTime = 2f;
		// Closing first makes the later Open start a fresh auto-close timer.
		window.Close();
		Engine.Run(1f);
		window.Open();
		// At 1.5 seconds the two-second timer has not run out; by three seconds the window has
		// closed and deactivated.
		Engine.Run(1.5f);
		Assert.True(window.openFlag);
		Engine.Run(1.5f);
		Assert.False(window.gameObject.activeSelf);
	}

	[Fact]
	public void SettingTogglesMusicAndNotifications()
	{
		Play.Fresh();
		Assert.True(MainManager.bgm.isPlaying);
		Play.Click("SettingButton");

		// The sound button saves the mute flag, stops the music and removes its check mark;
		// pressing it again restarts the music.
		Play.Click("SoundButton");
		Assert.True(SaveData.instance.data.muteFlag);
		Assert.False(MainManager.bgm.isPlaying);
		Assert.Null(Play.Obj("SoundCheck"));
		Play.Click("SoundButton");
		Assert.True(MainManager.bgm.isPlaying);

		// The notification button turns the saved flag on and removes its check mark.
		Play.Click("NotificationButton");
		Assert.True(SaveData.instance.data.notificationFlag);
		Assert.Null(Play.Obj("NotificationCheck"));
		Play.Click("PolicyButton");
		Assert.Contains("http://policy-site.example/policy.html", Application.openedUrls);
		Play.Click("SettingClose");
		Assert.Null(Play.Obj("SettingWindow"));
	}

	[Fact]
	public void TitleShowsPricesByCountryAndModeWindowAfterAMoment()
	{
		Play.Fresh(true, "JP");
		// Prices follow the country set by Fresh.
		Assert.Equal("￥99", Play.Obj("Price1").GetComponent<UILabel>().text);
		Assert.Equal("￥5200", Play.Obj("Price6").GetComponent<UILabel>().text);

		Play.Click("StartButton");
		SceneManager2.instance.Load("Title");
		while (Application.loadedLevelName != "Title") Engine.Step(1f / 60f);
		Engine.Run(0.1f);
		// A tenth of a second in, the login bonus shows while the mode window has not opened yet;
		// it follows 0.3 seconds later.
		Assert.Null(Play.Obj("ModeWindow"));
		Assert.True(Play.Obj("LoginBonus").activeSelf);
		Engine.Run(0.3f);
		Assert.True(Play.Obj("ModeWindow").activeSelf);
	}

	[Fact]
	public void CountDownSendsItsMessagesAtZero()
	{
		Play.Fresh();
		CountDown count = null;
		Receiver receiver = null;
		Engine.Build(() =>
		{
			receiver = new GameObject("Receiver").AddComponent<Receiver>();
			count = new GameObject("CountDown").AddComponent<CountDown>();
			count.backSprite = count.gameObject.AddComponent<UISprite>();
			count.numberSprite = new GameObject("Number").AddComponent<UISprite>();
			// Counting down from 3 at one number per second, num_1 shows at 2.1 seconds and zero
			// comes near three seconds, when the message is sent.
			count.numberStart = 3;
			count.sendObjects.Add(new CountDown.SendObject { sendObject = receiver.gameObject, methodName = "Got", stringParam = "go" });
		});
		Engine.Run(2.1f);
		Assert.Equal("num_1", count.numberSprite.spriteName);
		Assert.Empty(receiver.got);
		Engine.Run(1f);
		Assert.Equal(new[] { "go" }, receiver.got);

		// Stopped, then enabled again for reuse: it counts down anew.
		count.SendMessage("CountDownStop");
		count.gameObject.SetActive(false);
		count.gameObject.SetActive(true);
		Engine.Run(3.1f);
		Assert.Equal(new[] { "go", "go" }, receiver.got);
	}

	[Fact]
	public void HeartsFollowLivesAndLostHeartFliesSpinsAndCallsBack()
	{
		Play.Fresh();
		Heart heart = Play.Find<Heart>();
		// One heart object per life: with three lives heart_3 exists and heart_4 does not.
		SaveData.instance.data.chancePoint = 3;
		Engine.Run(0.1f);
		Assert.NotNull(Play.Obj("heart_3"));
		Assert.Null(Play.Obj("heart_4"));

		Receiver receiver = null;
		Engine.Build(() => receiver = new GameObject("Receiver").AddComponent<Receiver>());
		GameObject third = Play.Obj("heart_3");
		// The lost-heart animation plays on the highest heart and calls Opened on the receiver
		// when it ends.
		heart.PlayAnimation(receiver.gameObject, "Opened");
		Engine.Run(1.3f);
		// After 1.3 seconds the heart has fallen to the target's height, to one decimal place, and
		// its particles are playing; the callback comes 0.4 seconds later.
		Assert.Equal(heart.fallTarget.transform.position.y, third.transform.position.y, 1);
		Assert.True(heart.heartParticle.isPlaying);
		Engine.Run(0.4f);
		Assert.Equal(new[] { "opened" }, receiver.got);
	}

	[Fact]
	public void MoreAppsIconShowsFetchedIconAndOpensItsLink()
	{
		// The link file ends with a newline.
		Play.StartServer(Settings("2026-12-14T15:00:00"));
		Play.Fresh();
		Play.Click("MoreApps");
		// The address from the settings is opened with the newline trimmed.
		Assert.Equal("http://apps.example/more", Application.openedUrls[0]);
		MeshRenderer icon = Play.Obj("MoreApps").GetComponent<MeshRenderer>();
		// The icon shows the one fetched from the server, a texture one pixel wide.
		Assert.Equal(1, icon.material.mainTexture.width);

		Play.StopServer();
		// Without a server, the icon opens its default address.
		Play.Fresh();
		Play.Click("MoreApps");
		Assert.Equal(ObveZa.MonoBehaviour.More.IconManager.Default, Application.openedUrls[0]);
	}

	[Fact]
	public void CameraIsLetterboxedToNineBySixteenAndUIRootCorrected()
	{
		Screen.width = 1080;
		Screen.height = 1440;
		Play.Fresh();
		Camera camera = Play.Find<Camera>();
		// 3:4 is wider than 9:16, so the width shrinks to (1440 / 16 * 9) / 1080 = 0.75.
		Assert.Equal(0.75f, camera.rect.width, 3);
		// The 810-pixel view is centred, leaving (1 - 0.75) / 2 = 0.125 on each side.
		Assert.Equal(0.125f, camera.rect.x, 3);
		Assert.Equal(1f, camera.rect.height, 3);

		// Each copy of the rule starts from a full-screen camera.
		camera.rect = new Rect(0, 0, 1, 1);
		Cross.CameraCustom.Aspect.AdjustAspect(camera, 9, 16);
		Assert.Equal(0.75f, camera.rect.width, 3);
		camera.rect = new Rect(0, 0, 1, 1);
		ObveZa.Basic.Camera.Aspect.AdjustAspect(camera, 9, 16);
		Assert.Equal(0.125f, camera.rect.x, 3);
		// On a 1440 by 1080 landscape screen, 1080 / 16 * 9 = 607.5 pixels wide gives 607.5 / 1440
		// = 0.421875.
		Screen.width = 1440;
		Screen.height = 1080;
		camera.rect = new Rect(0, 0, 1, 1);
		ObveZa.Basic.Camera.Aspect.AdjustAspect(camera, 9, 16);
		Assert.Equal(0.421875f, camera.rect.width, 3);
		// A square target on a square screen fills it, by each copy of the rule.
		Screen.width = 1080;
		// Starting from an empty rect shows the rule sets the rect outright rather than scaling
		// the one it finds.
		camera.rect = new Rect(0, 0, 0, 0);
		ObveZa.Basic.Camera.Aspect.AdjustAspect(camera, 1, 1);
		Assert.Equal(new Rect(0, 0, 1, 1), camera.rect);
		camera.rect = new Rect(0, 0, 0, 0);
		Cross.CameraCustom.Aspect.AdjustAspect(camera, 1, 1);
		Assert.Equal(new Rect(0, 0, 1, 1), camera.rect);
		camera.rect = new Rect(0, 0, 0, 0);
		Cross.AdjustAspect.Adjust(camera, 1, 1);
		Assert.Equal(new Rect(0, 0, 1, 1), camera.rect);

		Screen.width = 640;
		Screen.height = 1136;
		// Fresh again so the UIRoot correction runs for the 640 by 1136 screen.
		Play.Fresh();
		UIRoot root = Play.Find<UIRoot>();
		Assert.Equal(852, root.manualHeight);
	}
}
