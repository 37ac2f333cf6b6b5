// The player's data on SQLite and PlayerPrefs.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Checks how SaveData writes its fields to the SQLite tables behind ORMAccess, then reads them
/// back after Play.Restart on the same save folder. The tests cover numbers that must not depend on
/// the culture, inverted flag rows, the debug and clear flags, upserted stage rows, scores sorted
/// best first, and the count of declined information dialogs.
/// </summary>
public class SaveTests
{
	[Fact]
	public void PlayerDataSurvivesRestart()
	{
		Play.Fresh();
		SaveData.Data d = SaveData.instance.data;
		d.diamondPoint = 12;
		d.hammerPoint = 4;
		d.muteFlag = true;
		d.userName = "Ann";
		d.playTime = 3.5;
		d.releaseHistoryBomb = 6;
		d.blockReleasePoint = 9;
		d.playLockTimer = 2.7f;
		// Saved in a region that writes a decimal comma, loaded in another.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		SaveData.instance.Save();
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;

		Play.Restart();

		d = SaveData.instance.data;
		Assert.Equal(12, d.diamondPoint);
		Assert.Equal(4, d.hammerPoint);
		Assert.True(d.muteFlag);
		// notificationFlag was left untouched and reads back false.
		Assert.False(d.notificationFlag);
		Assert.Equal("Ann", d.userName);
		Assert.Equal(3.5, d.playTime);
		Assert.Equal(6, d.releaseHistoryBomb);
		Assert.Equal(9, d.blockReleasePoint);
		// The timer is an int row, so the fraction is lost.
		Assert.Equal(2f, d.playLockTimer);
	}

	[Fact]
	public void SaveWritesOneRowPerFieldWithFlagsInverted()
	{
		Play.Fresh();
		SaveData.instance.data.muteFlag = true;
		SaveData.instance.data.notificationFlag = false;
		SaveData.instance.Save();

		ORMAccess orm = SaveData.instance.oRMAccess;
		// Flags are stored inverted: true as 0 and false as 1.
		Assert.Equal(0, orm.GetDataInt((int)SaveData.tbl_data_int_index.muteFlag).Data);
		Assert.Equal(1, orm.GetDataInt((int)SaveData.tbl_data_int_index.notificationFlag).Data);
		// chancePoint was not set, so its row holds the fresh player's 5.
		Assert.Equal(5, orm.GetDataInt((int)SaveData.tbl_data_int_index.chancePoint).Data);
		// There is one row for each enum member below total, in both the int table and the string
		// table.
		Assert.Equal((int)SaveData.tbl_data_int_index.total, orm.GetDataInt().Count);
		Assert.Equal((int)SaveData.tbl_data_str_index.total, orm.GetDataStr().Count);
		// A fresh player's stored name is "Player".
		Assert.Equal("Player", orm.GetDataStr((int)SaveData.tbl_data_str_index.userName).Data);
	}

	[Fact]
	public void DebugFlagSkipsLoadAndSaveAndClearFlagSkipsLoad()
	{
		Play.Fresh();
		MainManager.instance.debugFlag = true;
		SaveData.instance.Save();
		// With debugFlag set, Save writes no rows at all.
		Assert.Empty(SaveData.instance.oRMAccess.GetDataInt());

		MainManager.instance.debugFlag = false;
		SaveData.instance.data.diamondPoint = 8;
		SaveData.instance.Save();
		Play.Restart();
		MainManager.instance.clearFlag = true;
		SaveData.instance.data = new SaveData.Data();
		// clearFlag makes Load skip the saved 8, so the new Data keeps 0.
		SaveData.instance.SendMessage("Load");
		Assert.Equal(0, SaveData.instance.data.diamondPoint);
	}

	[Fact]
	public void OrmUpsertsStagesAndKeepsScoresBestFirst()
	{
		Play.Fresh();
		ORMAccess orm = SaveData.instance.oRMAccess;

		orm.UpdateStage(0, 1, 2);
		// A second update of the same stage replaces its value, 2 then 3, instead of adding a row.
		orm.UpdateStage(0, 1, 3);
		orm.UpdateStage(1, 1, 1);
		orm.UpdateDataScore(5);
		orm.UpdateDataScore(9);

		Assert.Equal(3, orm.GetStage(0, 1).Stage_Data);
		Assert.Single(orm.GetStageList(0));
		Assert.Single(orm.GetStageList(1));
		// A stage that was never written reads as 0, and its list is empty.
		Assert.Equal(0, orm.GetStage(2, 1).Stage_Data);
		Assert.Empty(orm.GetStageList(2));
		// Scores come back best first, 9 before 5.
		Assert.Equal(new[] { 9, 5 }, SaveData.instance.GetScore().Select(s => s.Score));
	}

	[Fact]
	public void InformationDialogIsAskedUntilAcceptedOrDeclinedFiveTimes()
	{
		Play.StartServer();
		Play.Fresh(true);
		SaveData save = SaveData.instance;
		// Four declines are not yet enough for GetDialogNoIdList to report dialog 1 as done.
		for (int i = 0; i < 4; i++) save.SaveDialogNoIdList(1);
		Assert.False(save.GetDialogNoIdList(1));

		Play.LoadStage(1);
		// Loading a stage shows dialog 1 exactly once, with Main as the target for the answer.
		Assert.Single(AndroidJavaObject.calls.Where(c => c.Contains("Dialog.show(17301659, Information, New stages are open!, OK, Main, InformationDialogOk")));
		Program.Execute("send Main InformationDialogNo");
		// The fifth decline, sent by the dialog's No reply, marks the dialog as done.
		Assert.True(save.GetDialogNoIdList(1));

		Play.Restart(true);
		// The count of five survives the restart, and no dialog is shown again.
		Assert.Equal(5, SaveData.instance.GetDialogNo(1));
		Play.LoadStage(1);
		Assert.DoesNotContain(AndroidJavaObject.calls, c => c.Contains("Dialog.show"));
		// Accepted ids are kept in a separate list from declines.
		SaveData.instance.SaveDialogOkIdList(2, true);
		Assert.True(SaveData.instance.GetDialogOkIdList(2));
		Play.StopServer();
	}
}
