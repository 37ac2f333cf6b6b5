// Playing a stage and using items, through the stage scene as the host builds it.
using UnityEngine;
using Xunit;

public class BoardTests
{
	/// <summary>
	/// Sum of the board's swap, fall and release counters plus releaseFinish; tests that let the
	/// board settle expect it back at 0.
	/// </summary>
	static int Total(BlockManager b) { return b.swapTotal + b.fallTotal + b.releaseTotal + b.releaseFinish; }

	[Fact]
	public void DragMakingRunOfThreeReleasesItScoresAndRefills()
	{
		// Every test calls Play.Fresh first, since Engine.objects and SaveData.instance are static
		// and outlive a single test.
		Play.Fresh();
		BlockManager board = Play.LoadStage(1);
		Play.PaintRun(board, 0, 4, 0, 3);
		StageModeManager game = Play.Stage;

		// The move costs one of the stage's 20 moves, leaving restTouch at 19; the next test shows
		// 20 when a swap is undone.
		Program.Execute("swap 2 3 down");
		Play.Settle();

		Assert.Equal(19, game.restTouch);
		// The stage scene releases runs of 3: 3 * 3 * combo 1.
		Assert.Equal(9, game.score.currentValue);
		Assert.Equal(3, board.colorReleaseCounts[0]);
		Assert.Equal(0, Total(board));
		Assert.False(board.releaseFlag);
		foreach (Block b in board.blocks) Assert.Equal(Block.Status.Wait, b.status);
	}

	[Fact]
	public void SwapMakingRunShorterThanTheCountIsUndoneAndCostsNoMove()
	{
		Play.Fresh();
		BlockManager board = Play.LoadStage(1);
		// A move elsewhere keeps the board from being reshuffled.
		Play.PaintRun(board, 0, 6, 0, 3);
		Play.PaintRun(board, 0, 2, 0, 2);

		Program.Execute("swap 1 1 down");

		// The undone swap puts colour 0 back at row 1 and colour 1 at row 2 of column 1, with
		// restTouch still 20.
		Assert.Equal(0, board.blocks[1, 1].blockColor);
		Assert.Equal(1, board.blocks[2, 1].blockColor);
		Assert.Equal(20, Play.Stage.restTouch);
		Assert.Equal(0, Total(board));
	}

	[Fact]
	public void RunOfFiveLeavesRainbowBlockWhereTheDraggedBlockLanded()
	{
		Play.Fresh();
		BlockManager board = Play.LoadStage(1);
		Play.PaintRun(board, 0, 4, 0, 5);

		// Moves the block at column 4, row 3 down; it lands in blocks[4, 4], where the rainbow is
		// expected.
		Program.Execute("swap 4 3 down");
		Play.Settle();

		Assert.Equal((int)BlockManager.Type.SameColorRelease, board.blocks[4, 4].type);
	}

	[Fact]
	public void TwoTapsSwapNeighboursIntoColumnRun()
	{
		Play.Fresh();
		BlockManager board = Play.LoadStage(1);
		// Column 4: colour 0 at rows 2 and 3, and row 4 takes it from its right neighbour.
		for (int y = 2; y < 4; y++) board.blocks[y, 4].ChangeBlockColor(0);
		board.blocks[4, 4].ChangeBlockColor(1);
		board.blocks[4, 5].ChangeBlockColor(0);

		// The first tap picks column 5, row 4; the second picks its left neighbour, so the two
		// swap and colour 0 reaches (4, 4) below rows 2 and 3.
		Program.Execute("tap 5 4");
		Program.Execute("tap 4 4");
		Play.Settle();

		Assert.Equal(19, Play.Stage.restTouch);
		Assert.True(board.colorReleaseCounts[0] >= 3);
		Assert.Equal(0, Total(board));
	}

	[Fact]
	public void CrossingRunsMakeBomb()
	{
		Play.Fresh();
		BlockManager board = Play.LoadStage(1);
		// An L of three: row 4 from x 2 and column 4 from row 2 meet at (4, 4), which comes from the right.
		for (int i = 2; i < 4; i++) board.blocks[4, i].ChangeBlockColor(0);
		for (int y = 2; y < 4; y++) board.blocks[y, 4].ChangeBlockColor(0);
		board.blocks[4, 4].ChangeBlockColor(1);
		board.blocks[4, 5].ChangeBlockColor(0);

		// Commands give x then y: this moves blocks[4, 5] left into blocks[4, 4], completing both
		// arms of the L.
		Program.Execute("swap 5 4 left");
		Play.Settle();

		int bombs = 0;
		foreach (Block b in board.blocks) if (b.type == (int)BlockManager.Type.Bomb) bombs++;
		Assert.Equal(1, bombs);
	}

	[Fact]
	public void RunOfFourMakesLineBlock()
	{
		Play.Fresh();
		BlockManager board = Play.LoadStage(1);
		// Column 2: colour 0 at rows 3 to 5, and row 6 takes it from its right neighbour.
		for (int y = 3; y < 6; y++) board.blocks[y, 2].ChangeBlockColor(0);
		board.blocks[6, 2].ChangeBlockColor(1);
		board.blocks[6, 3].ChangeBlockColor(0);

		// Moves blocks[6, 3] left into blocks[6, 2], making four of colour 0 down column 2 from
		// row 3 to row 6; that column of four is expected to leave LineXRelease at the landing
		// cell.
		Program.Execute("swap 3 6 left");
		Play.Settle();

		Assert.Equal((int)BlockManager.Type.LineXRelease, board.blocks[6, 2].type);
	}

	/// <summary>
	/// On the 9 by 9 board a line covers 9 cells and a cross 9 + 9 - 1 = 17, its centre counted
	/// once.
	/// </summary>
	[Theory]
	[InlineData((int)BlockManager.Type.LineXRelease, 9)]
	[InlineData((int)BlockManager.Type.LineYRelease, 9)]
	[InlineData((int)BlockManager.Type.CrossRelease, 17)]
	[InlineData((int)BlockManager.Type.Bomb, 9)]
	public void SpecialBlockReleasesItsArea(int type, int released)
	{
		Play.Fresh();
		BlockManager board = Play.LoadStage(1);
		board.blocks[4, 4].SetType(type);

		// The release is started directly, without a move, and releaseTotal is read before any
		// frame runs.
		board.blocks[4, 4].ReleaseTweenStart();

		Assert.Equal(released, board.releaseTotal);
		Play.Settle();
		Assert.Equal(0, Total(board));
	}

	[Fact]
	public void RainbowDummyReleasesEveryBlockOfItsColour()
	{
		Play.Fresh();
		BlockManager board = Play.LoadStage(1);
		int color = board.blocks[0, 0].blockColor;
		board.blocks[0, 0].SetType((int)BlockManager.Type.AutoReleaseSameColorRelease);
		int same = 0;
		foreach (Block b in board.blocks) if (b.blockColor == color) same++;

		board.blocks[0, 0].ReleaseTweenStart();

		Assert.Equal(same, board.releaseTotal);
	}

	[Fact]
	public void SlowBlockSlowsTime()
	{
		Play.Fresh();
		BlockManager board = Play.LoadStage(1);
		board.blocks[2, 2].SetType((int)BlockManager.Type.Slow);

		board.blocks[2, 2].ReleaseTweenStart();

		Assert.Equal(0.2f, Time.timeScale);
		Assert.True(board.slowUI.activeSelf);
		// Twelve seconds of frames are run; only the return of timeScale to 1 is checked, not when
		// it happens.
		Play.Settle(12f);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void HintShowsAfterThreeIdleSeconds()
	{
		Play.Fresh();
		BlockManager board = Play.LoadStage(1);
		Play.PaintRun(board, 0, 4, 0, 3);
		// Busy for a frame, so the idle scan runs again on the painted board.
		Program.Execute("swap 0 0 right");
		Assert.False(board.hintMark.gameObject.activeSelf);

		// 3.5 seconds passes the three idle seconds the hint waits for.
		Play.Settle(3.5f);

		Assert.True(board.hintMark.gameObject.activeSelf);
		Assert.Equal(2, board.hintBlockA.indexX);
		Assert.Equal(2, board.hintBlockB.indexX);
	}

	[Fact]
	public void BoardWithoutMovesIsReshuffled()
	{
		Play.Fresh();
		BlockManager board = Play.LoadStage(1);
		var before = new int[9, 9];
		// Colours are keyed by each block's own indices, so the comparison holds even if blocks
		// change places in the array.
		foreach (Block b in board.blocks) before[b.indexY, b.indexX] = b.blockColor;

		Program.Execute("swap 0 0 right");

		int changed = 0;
		foreach (Block b in board.blocks) if (before[b.indexY, b.indexX] != b.blockColor) changed++;
		// More than 20 of the 81 cells must change colour for the board to count as reshuffled.
		Assert.True(changed > 20, changed + " cells changed");
	}

	[Fact]
	public void EnemyMovesAfterSettledMove()
	{
		Play.Fresh();
		BlockManager board = Play.LoadStage(1);
		Play.PaintRun(board, 0, 4, 0, 3);
		board.blocks[8, 8].SetType((int)BlockManager.Type.Enemy1);

		Program.Execute("swap 2 3 down");
		Play.Settle();

		Assert.NotEqual((int)BlockManager.Type.Enemy1, board.blocks[8, 8].type);
	}

	[Fact]
	public void PlatesAndClearBlocksCountDown()
	{
		Play.Fresh();
		BlockManager board = Play.LoadStage(2);
		int plates = board.plateTotal;
		// Row 3 of stage 2 lies on plates of life 1 and 2 from x 2 to 6.
		board.blocks[3, 2].SetType((int)BlockManager.Type.LineXRelease);
		board.blocks[3, 2].ReleaseTweenStart();
		Play.Settle();
		Assert.Equal(plates - 2, board.plateTotal);

		// A clear block that reaches the bottom row is collected.
		board.blocks[8, 0].ChangeBlockColor(0);
		board.blocks[8, 0].SetType((int)BlockManager.Type.Clear);
		// The counters are set to match the one clear block placed, so the test can see each fall
		// to 0.
		board.clearBlockATotal = 1;
		board.clearBlockAExist = board.clearBlockExist = 1;
		Play.Settle();
		Assert.Equal(0, board.clearBlockATotal);
		Assert.Equal(0, board.clearBlockExist);
		Assert.Equal(0, Total(board));
	}

	[Fact]
	public void HammerAsFirstMoveReleasesTappedBlockAndTheRunItsFallMakes()
	{
		Play.Fresh();
		BlockManager board = Play.LoadStage(1);
		// Fresh save data holds one hammer; using it brings the count to 0 below.
		Assert.Equal(1, SaveData.instance.data.hammerPoint);
		// Colour 0 at (1..3, 4) and above (4, 4): the hit drops it into a run of four.
		for (int x = 1; x < 4; x++) board.blocks[4, x].ChangeBlockColor(0);
		board.blocks[3, 4].ChangeBlockColor(0);

		Play.Click("HammerButton");
		Assert.True(board.stopFlag);
		Program.Execute("tap 4 4");

		Assert.Equal(0, SaveData.instance.data.hammerPoint);
		// stopFlag, raised by the hammer button, is cleared once the tap has used the hammer.
		Assert.False(board.stopFlag);
		Assert.True(board.typeReleaseCounts[0] >= 4);
		// The row run of four, x 1 to 4, leaves LineYRelease at x 1, while the column run of four
		// in RunOfFourMakesLineBlock leaves LineXRelease.
		Assert.Equal((int)BlockManager.Type.LineYRelease, board.blocks[4, 1].type);
	}

	[Fact]
	public void RainbowItemTurnsPlainBlockIntoRainbow()
	{
		Play.Fresh();
		BlockManager board = Play.LoadStage(1);
		SaveData.instance.data.rainbowPoint = 1;

		Play.Click("RainbowButton");
		Program.Execute("tap 3 3");

		Assert.Equal(0, SaveData.instance.data.rainbowPoint);
		int rainbows = 0;
		foreach (Block b in board.blocks) if (b.type == (int)BlockManager.Type.SameColorRelease) rainbows++;
		Assert.Equal(1, rainbows);
	}

	[Fact]
	public void ItemsChosenBeforeStageArePlacedAndSpent()
	{
		Play.Fresh();
		SaveData.instance.data.bombPoint = 2;
		// The item is chosen before LoadStage, which places it on the board and takes one bomb
		// from the two in the save.
		BlockManager.startCreateBlocks.Add(BlockManager.Type.Bomb);

		BlockManager board = Play.LoadStage(1);

		Assert.Equal(1, SaveData.instance.data.bombPoint);
		int bombs = 0;
		foreach (Block b in board.blocks) if (b.type == (int)BlockManager.Type.Bomb) bombs++;
		Assert.Equal(1, bombs);
	}
}
