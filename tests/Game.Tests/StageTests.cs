// Stage goals and result, stage data and progress.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class StageTests
{
	/// <summary>Stage 1 with one block of colour 0 left to release, and a move that releases three.</summary>
	static StageModeManager OneMoveFromClear(int movesLeft)
	{
		// Stage 1 is loaded and a run of colour 0 painted so that the one swap these tests make,
		// "swap 2 3 down", releases three blocks of that colour.
		BlockManager board = Play.LoadStage(1);
		Play.PaintRun(board, 0, 4, 0, 3);
		StageModeManager game = Play.Stage;
		// With one block of colour 0 left to release, the three that swap releases meet the goal,
		// so that single move clears the stage.
		game.colorRestTotals[0] = 1;
		// The moves left before the swap; the stars awarded on clear are judged from this value.
		game.restTouch = movesLeft;
		return game;
	}

	/// <summary>
	/// Nine moves left earns three stars, eight earns two and three earns one, so the step from
	/// three stars to two lies between eight and nine moves.
	/// </summary>
	[Theory]
	[InlineData(9, 3)]
	[InlineData(8, 2)]
	[InlineData(3, 1)]
	public void ClearGivesStarsByMovesLeftSavesThemAndAdvances(int movesLeft, int stars)
	{
		// The server records the requests the game sends, which the last asserts read through
		// Play.Requests.
		Play.StartServer();
		Play.Fresh();
		StageModeManager game = OneMoveFromClear(movesLeft);

		Program.Execute("swap 2 3 down");
		// Settle lets the clear sequence, the save and the result window finish before anything is
		// checked.
		Play.Settle();

		// Stars are saved as a list, one entry per cleared stage, so stage 1 is the first entry.
		Assert.Equal(new List<int> { stars }, SaveData.instance.data.stageStars);
		Assert.Equal(2, WorldManager.GetStageNumber());
		Assert.True(game.resultWindow.gameObject.activeSelf);
		Assert.Same(game.clearLogo, game.resultWindow.resultLogo);
		Assert.Equal(1f, game.clearLogo.alpha);
		Assert.Contains("action_state02=" + stars + "&action_state03=", Play.Requests);
		Assert.Contains("action_category=4", Play.Requests);
		Play.StopServer();
	}

	[Fact]
	public void OutOfMovesOffersContinueThenGameOver()
	{
		Play.Fresh();
		StageModeManager game = OneMoveFromClear(1);
		// Fifty blocks left means the swap cannot clear the stage, and with one move left it
		// spends the last move.
		game.colorRestTotals[0] = 50;
		BlockManager board = Play.Board;

		Program.Execute("swap 2 3 down");
		Assert.True(game.continueWindow.openFlag);
		Assert.True(board.stopFlag);

		// A ticket buys five more moves.
		Play.Click("ContinueButton");
		// The ticket is spent; from a fresh save this leaves none, which the give-up part below
		// relies on.
		Assert.Equal(0, SaveData.instance.data.continuePoint);
		Assert.Equal(5, game.restTouch);
		Assert.False(board.stopFlag);
		Assert.False(game.continueWindow.openFlag);

		// Without a ticket, giving up shows the game over.
		game.restTouch = 0;
		// Calling the first combo-finish callback repeats the out-of-moves check without making
		// another swap.
		board.comboFinishCallMethodList[0].Send();
		Assert.True(game.continueWindow.openFlag);
		Play.Click("ContinueButton");
		// With no ticket left, the continue button opens the buy window instead of adding moves.
		Assert.True(Play.Obj("BuyWindow").activeSelf);
		Play.Click("GiveUpButton");
		Assert.True(game.resultWindow.gameObject.activeSelf);
		Assert.Same(game.gameOverLogo, game.resultWindow.resultLogo);
	}

	[Fact]
	public void RetrySpendsLifeOrOffersLivesAndBackGoesToStageSelect()
	{
		Play.Fresh();
		Play.LoadStage(1);
		Play.Stage.SendMessage("OpenGameOver");
		// Half a second lets the game-over result window open before its buttons are clicked.
		Engine.Run(0.5f);
		SaveData.instance.data.chancePoint = 0;
		Play.Click("RetryButton");
		Assert.True(Play.Obj("BuyWindow").activeSelf);
		Assert.Equal("x1", Play.Obj("BuyPrice").GetComponent<UILabel>().text);

		SaveData.instance.data.chancePoint = 2;
		// With two lives, retry spends one and reloads the Stage scene.
		Play.Click("RetryButton");
		Assert.Equal(1, SaveData.instance.data.chancePoint);
		Assert.Equal("Stage", Application.loadedLevelName);

		Play.Stage.SendMessage("OpenGameOver");
		Play.Click("ResultBack");
		Assert.Equal("StageSelect000", Application.loadedLevelName);
	}

	[Fact]
	public void MissionWindowListsTheStageGoals()
	{
		Play.Fresh();
		Program.Execute("stage 3");

		BlockManager board = Play.Board;
		Assert.Equal(2, board.clearBlockATotal);
		Assert.Equal(11, board.plateTotal);
		Assert.Equal(1, board.enemyTotal);
		Assert.Equal((int)BlockManager.Type.Lock, board.blocks[2, 7].type);
		Assert.Equal(25, Play.Stage.restTouch);
		Assert.Equal("x11", Play.Obj("GoalPlate").GetComponentInChildren<UILabel>().text);
		MessageWindow mission = Play.Obj("MissionWindow").GetComponent<MessageWindow>();
		// One line for each goal the stage has, each marked with a star.
		Assert.Equal("★Let's break the panel\n★Let's drop the item\n★Let's defeat the enemy\n★Let's turn off the color specified", mission.text);
		Assert.True(mission.openFlag);
		Play.Settle(4f);
		Assert.False(mission.openFlag);

		// Goals built more than four seconds after the start still close four seconds after they open.
		Play.Find<MissionWindow>().enabled = false;
		board.firstCreate = true;
		Engine.Build(() =>
		{
			MissionWindow late = new GameObject("LateMission").AddComponent<MissionWindow>();
			late.window = mission;
			late.blockManager = board;
			late.stageModeManager = Play.Stage;
			late.bossLabel = late.gameObject.AddComponent<UILabel>();
		});
		// The board stays in its creating state past the four seconds a close timed from the start
		// would take.
		Play.Settle(4.5f);
		board.firstCreate = false;
		Play.Settle(0.5f);
		Assert.True(mission.openFlag);
		Play.Settle(4f);
		Assert.False(mission.openFlag);
	}

	[Fact]
	public void StageDataIsReadByOffsetAndFirstDifficultClearGrantsTicket()
	{
		Play.Fresh();
		Assert.Equal(10, WorldManager.GetStageTotal());
		// Index 2 holds 25 moves, the same count stage 3 starts with in the mission test.
		Assert.Equal("25", WorldManager.GetStageData(2, StageData.DataOffset.TouchTotal));
		Assert.Equal(".3.4...6.", WorldManager.GetStageData(2, StageData.DataOffset.Layout).Substring(18, 9));

		// In difficult mode the first star save for a stage grants a continue ticket, raising the
		// count to two; saving the same stage again grants none.
		WorldManager.worldMode = WorldManager.Mode.Difficult;
		WorldManager.SetStageNumber(1);
		StageModeManager.SaveStarData(1, 2);
		Assert.Equal(2, SaveData.instance.data.continuePoint);
		StageModeManager.SaveStarData(1, 3);
		Assert.Equal(2, SaveData.instance.data.continuePoint);
	}

	[Fact]
	public void WeekdayButtonPlaysItsModeAndItsStarsSurviveRestart()
	{
		// 2026-12-19 is a Saturday.
		Play.StartServer(TitleTests.Settings("2026-12-19T10:00:00"));
		TitleTests.OpenEventWindow();
		Play.Click("SaturdaySundayButton");
		Assert.Equal("StageSelect000", Application.loadedLevelName);
		OneMoveFromClear(9);

		Program.Execute("swap 2 3 down");
		Play.Settle();
		// Restart reloads the save, so the asserts below check what was stored rather than what
		// was held in memory.
		Play.Restart();

		// Weekend stars go to their own list and to the stage store under that mode, leaving the
		// normal stage list empty.
		Assert.Equal(new List<int> { 3 }, SaveData.instance.stageStarsData.saturday_sunday);
		Assert.Equal(3, SaveData.instance.oRMAccess.GetStage((int)WorldManager.Mode.SaturdaySunday, 1).Stage_Data);
		Assert.Empty(SaveData.instance.data.stageStars);
		Play.StopServer();
	}
}
