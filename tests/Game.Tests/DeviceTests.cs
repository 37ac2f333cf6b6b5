// Device calls through the Android stand-in.
using System.Linq;
using Cross.Android;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives the game through text commands and Play's restart helpers, then checks the strings that
/// device wrappers record in AndroidJavaObject.calls and the values they get back from
/// AndroidJavaObject.answers. Each test starts from Play.Fresh, which makes a new save folder and
/// sets the platform and country code. The quit test then restarts on the same folder to show that
/// data written when the player quits is read back.
/// </summary>
public class DeviceTests
{
	[Theory]
	[InlineData("JP", "確認, アプリを終了しますか？, はい")]
	[InlineData("US", "Check, App Exit?, Yes")]
	public void BackKeyAsksToQuitAndYesSavesAndQuits(string country, string dialog)
	{
		// Android platform with the given country code, which picks the language of the dialog
		// text.
		Play.Fresh(true, country);
		SaveData.instance.data.diamondPoint = 7;
		// A plug-in calls back only what a device call named.
		Program.Execute("send Android Positive");
		// A Positive reply sent before any dialog is open must not quit.
		Assert.False(Application.quitRequested);

		Program.Execute("key escape");
		// The dialog text is the title, message and button for the country, joined by commas; the
		// call names the Android object and Positive as the reply target.
		Assert.Contains(AndroidJavaObject.calls, c => c.StartsWith("com.obveza.utility.Dialog.show(17301543, " + dialog + ", Android, Positive"));
		Program.Execute("send Android Positive");

		Assert.True(Application.quitRequested);
		Play.Restart(true, country);
		// The value 7 is still there only because the Positive answer saved before quitting.
		Assert.Equal(7, SaveData.instance.data.diamondPoint);
	}

	[Fact]
	public void KeysReachTheDeviceOnlyOnAndroid()
	{
		// On the desktop platform neither key may reach the device.
		Play.Fresh();
		Program.Execute("key escape");
		Program.Execute("key menu");
		Assert.Empty(AndroidJavaObject.calls);

		Play.Fresh(true);
		Program.Execute("key menu");
		Assert.Contains("com.obveza.utility.MenuActivity.Show(Quit, 17301560, Android, Positive, _)", AndroidJavaObject.calls);
	}

	[Fact]
	public void DeviceWrappersCallTheirPluginsWithTheirArguments()
	{
		Play.Fresh(true);
		AndroidJavaObject.answers["getDeviceId"] = "ID-1";
		AndroidJavaObject.answers["getAdvertisingId"] = "AD-1";
		AndroidJavaObject.answers["loadType"] = 2;

		Assert.Equal("ID-1", UserData.DeviceId);
		Assert.Equal("ID-1", Utility.DeviceId);
		Assert.Equal("AD-1", Utility.AdvertisingId);
		// The country code is still "US" from Fresh, so the player is not Japanese.
		Assert.True(Utility.Japanese == false);
		Assert.Equal(2, InstallReferrer.LoadType());
		ProgressDialog.Show(0, "Wait", "Loading");
		Assert.True(ProgressDialog.IsShow);
		ProgressDialog.Close();
		Assert.False(ProgressDialog.IsShow);
		Notification.SetNotificationSchedule(3, "tick", "title", "text", 10L, 20L);
		Notification.CancelNotification(3);
		AlertDialog.Show(0, "T", "M", "OK", null, "", "", "", null, "", "", "", null, "", "", 3, "a");
		// The test expects the space in "a b" to be sent as %20 after the scheme prefix.
		UrlScheme.Open("app://open?", "a b", Play.Obj("Android"), "Opened");
		ExchangerPluginAndroid.Start("APP", true);
		ExchangerPluginAndroid.ShowPrelude(false, new ExchangerPluginAndroid.PreludeConfig { IconNumber = 3 });
		Play.Click("StartButton");

		string calls = string.Join("\n", AndroidJavaObject.calls);
		Assert.Contains("com.obveza.utility.ProgressDialog", calls);
		Assert.Contains("com.obveza.notification.Notification.setNotificationSchedule(3, tick, title, text, 10, 20)", calls);
		Assert.Contains("cancelNotification(3)", calls);
		// Null and empty button arguments both show as blanks, and the last two arguments are
		// joined as 3_a.
		Assert.Contains("com.obveza.utility.Dialog.show(0, T, M, OK, , , , , , , , , , , , 3_a)", calls);
		Assert.Contains("com.metaps.UnityWrapper.setHandlerName(ExchangerPluginAndroid)", calls);
		Assert.Contains("com.obveza.utility.UrlScheme.open(app://open?a%20b, Android, Opened)", calls);
		Assert.Contains("com.metaps.UnityWrapper.start(APP, True)", calls);
		Assert.Contains("com.metaps.UnityWrapper.showPrelude(False, {'number':3})", calls);
		// The page view and the click event come from the Play.Click on StartButton, not from a
		// direct call.
		Assert.Contains("com.obveza.unityplugin.AnalyticsManager.TrackPageView(UA-HOST-1, Title)", calls);
		Assert.Contains("com.obveza.unityplugin.AnalyticsManager.TrackEvent(UA-HOST-1, Title, Click, Title_Play, 1)", calls);
	}

	[Fact]
	public void PreludeConfigKeepsOnlyKnownValues()
	{
		var config = new ExchangerPluginAndroid.PreludeConfig();
		// With nothing set, the config serializes as an empty object.
		Assert.Equal("{}", config.ConvertToJSON());
		config.Orientation = "'diagonal'";
		config.Position = ExchangerPluginAndroid.PreludeConfig.PositionTopLeft;
		config.IconSize = 48;
		// An orientation that is not one of the known constants is dropped, while position and
		// size are kept.
		Assert.Equal("{'position':'top-left', 'size':48}", config.ConvertToJSON());
		config.Orientation = ExchangerPluginAndroid.PreludeConfig.OrientationVertical;
		Assert.Equal("{'orientation':'vertical', 'position':'top-left', 'size':48}", config.ConvertToJSON());
		// With orientation and position set to null, the result has no braces at all, unlike a
		// fresh config.
		Assert.Equal("", new ExchangerPluginAndroid.PreludeConfig { Orientation = null, Position = null }.ConvertToJSON());
	}
}
