/*
 * Runs one puzzle stage in move-limited mode on top of GameManager: it sets the move budget and
 * goal icons from the current stage's data, refreshes goal counters, item stocks and currency
 * labels every frame, and judges clear or game over. On clear it rates the result with one to
 * three stars from the moves left, saves the stars and lifetime block totals, sends three history
 * records to the game server, advances the stage number and opens the result window. When the
 * moves run out it opens the continue window, where a continue ticket restores five moves and
 * re-arms the checks. The hammer and rainbow items switch on a targeting mode that pauses the
 * board until the next click. resultFlag and blockManager.stopFlag are the shared state that keep
 * these checks to one result per attempt, and the static firstClearFlag carries a first clear over
 * to Retry and StageBack.
 */
using UnityEngine;
using System.Collections.Generic;
using ObveZa.MonoBehaviour.WWW.Json;
using ObveZa.Android.Analytics;

public class StageModeManager : GameManager {
	/// <summary>
	/// Prompt texts for the continue window, picked by Global.country in InitResult and Continue;
	/// the second pair is not read anywhere in this class.
	/// </summary>
	const string message1Jp = "コンティニューしますか？";
	const string message1En = "Do you want to continue?";
	const string message2Jp = "本当に終わりますか？";
	const string message2En = "Do you really over?";

	Vector3 vecTemp;
	float playTime;

	/// <summary>
	/// Set once a clear or game-over result has started, so CheckClear and CheckGameOver act only
	/// once per attempt; only Continue clears it again.
	/// </summary>
	[HideInInspector] public bool resultFlag;

	/// <summary>
	/// Static, so it lives on across scene loads. SaveStarData sets it on the first clear of a
	/// stage that is not the last one, and Retry or StageBack consume it to play the next-stage
	/// motion on the select screen.
	/// </summary>
	static bool firstClearFlag = false;

	int starTotal;						//クリア時の獲得スター数

	//ソーシャルメッセージウィンドウ
	public MessageWindow socialWindow;

	public UILabel getBlockPointLabel;

	public float layoutWidth;			//ステージクリア時の残りブロック表示　間隔
	public float layoutLeftPos;			//ステージクリア時の残りブロック表示　開始位置

	//残りブロック表示
	public GameObject clearBlockA;
	public UILabel clearBlockARestLabel;
	public GameObject clearBlockB;
	public UILabel clearBlockBRestLabel;
	public GameObject clearBlockC;
	public UILabel clearBlockCRestLabel;
	public GameObject plateIcon;
	public UILabel plateRestLabel;
	public GameObject enemyIcon;
	public UILabel enemyRestLabel;
	/// <summary>
	/// Goal icons that are showing right now, in the order they were switched on; an empty list is
	/// what CheckClear treats as a cleared stage.
	/// </summary>
	List<GameObject> missionList = new List<GameObject>();

	//色別ブロック残り表示
	public GameObject colorIconOriginal;
	List<GameObject> colorIcons = new List<GameObject>();		//色別ブロック　アイコン
	List<UILabel> colorRestLabels = new List<UILabel>();			//色別ブロック　残り表示
	[HideInInspector]
	public List<int> colorRestTotals = new List<int>();					//色別ブロック　残り数

	/// <summary>ステージクリア時の総合スコア表示</summary>
	public GameObject restScoreRoot;
	public UILabel restScoreLabel;
	public UILabel restScoreLabelMax;
	int restScoreMax;

	/// <summary>ステージクリア時の最大Touch数</summary>
	public int restTouchTotal;

	/// <summary>ステージクリア時の残りTouch数</summary>
	public UILabel restTouchLabel;
	/// <summary>
	/// Backing field for restTouch; write through the property so the label stays in step.
	/// </summary>
	int restTouchValue;

	//タップ情報出力
	public AnalyticsPageView analyticsPageView;

	public List<TouchMessage> backButtons;

	public UILabel stageNumberText;

	int continueCount;
		public MessageWindow continueWindow;	//コンテニューウィンドウ
		public UILabel restContinueLabel;		//コンテニュー所持数
		public BuyDiamondButton continueTicketBuyButton;	//コンテニュー所持数　セット用　購入ボタン

	/// <summary>
	/// Makes UseLife spend at most one chance point for the life of this component.
	/// </summary>
	bool useLifeFlag;
	public UILabel restLifeLabel;
	public BuyDiamondButton lifeBuyButton;

	bool useHammerFlagValue;
	public ParticleSystem hammerParticle;
	public BuyDiamondButton hammerIcon;
	public UILabel restHammerText;

	/// <summary>
	/// Each entry is sent once, in list order, when the stage is cleared.
	/// </summary>
	public List<CallMethod> clearCallMethodList = new List<CallMethod>();

	public BuyDiamondButton rainbowButton;
	public BreathMove rainbowSprite;
	public UILabel restRainbowText;
	bool useRainbowFlagValue;


	public GameObject starBase;
	public GameObject starWaku;
	Vector3 pos;
	public float starDiray;
	public float particleDiray;
	float starTimer;
	float wakuTimer;
	int starCount;
	/// <summary>
	/// Three star clones made by InitStar and shown one at a time by UpdateStar.
	/// </summary>
	List<GameObject> starList = new List<GameObject>();

	public List<UILabel> shopDiamondList;
	public MessageWindow diamondShopWindow;

	public MessageWindow itemGetWindow;

	/// <summary>
	/// Awake runs InitAnalytics before the stage-number fallback, so a stage number of 0 still
	/// gives the page name "Stage000" before the number becomes 3.
	/// </summary>
	void Awake()
	{
		InitAnalytics();
		if (WorldManager.GetStageNumber() <= 0) WorldManager.SetStageNumber(3);
	}

	/// <summary>
	/// The order here matters a little: InitRestTouch needs the stage number that Awake may have
	/// set, and InitMission reads stage data for that same stage.
	/// </summary>
	void Start()
	{
		Init();
		InitRestTouch();
		InitBackButton();
		InitStageNumber();
		InitLife();
		InitResult();
		InitHammer();
		InitStar();
		InitMission();
	}

	void Update()
	{
		// The base GameManager frame logic runs first, then this class's own per-frame steps.
		base.Update();
		UpdateTimer();
		UpdateMission();
		UpdateContinue();
		UpdateLife();
		UpdateHammer();
		UpdateRainbow();
		UpdateStar();
		UpdateDiamond();
	}

	/// <summary>
	/// Seconds spent in the stage, scaled by Time.timeScale; it is cast to whole seconds for the
	/// clear and game-over records.
	/// </summary>
	void UpdateTimer()
	{
		playTime += Time.deltaTime;
	}

	void InitResult()
	{
		continueWindow.openFlag = false;
		// Resets the continue prompt text, since the window's text field may have been changed
		// elsewhere.
		continueWindow.text = (Global.country == "JP") ? message1Jp : message1En;
	}

	/// <summary>
	/// Clear check: passes only when no goal icon is left and no result has been shown. It then
	/// stops the board, works out and saves the star rating, sends the history records, awards
	/// block points and advances to the next stage before opening the result window.
	/// </summary>
	void CheckClear()
	{
		//クリア判定
		if (missionList.Count == 0)
		{
			if (!resultWindow.gameObject.activeSelf)
			{
				if (!resultFlag)
				{
					resultWindow.rankingSendFlag = false;
					resultWindow.resultLogo = clearLogo;
					blockManager.stopFlag = true;

					//スターデータを保存
					List<int> stars = WorldManager.GetStageStars();
					int stageStarsCount = WorldManager.GetStageStarsCount();
					int stageNumber = WorldManager.GetStageNumber();
					int stageTotal = WorldManager.GetStageTotal();
					int worldNumber = WorldManager.GetWorldNumber();

					// A boss stage cleared for the first time (its number is past the count of
					// stages with stars) opens the item-get window.
					if (blockManager.bossFlag && stageNumber > stageStarsCount)
					{
						CheckItemGet();
					}

					// Every clear gives one chance point, the stock that Retry spends.
					SaveData.instance.data.chancePoint++;

					// Stars come from the moves left: 8 or more gives 3, 3 to 7 gives 2, fewer
					// gives 1; for example 5 moves left gives 2 stars.
					if (restTouch >= 8)
					{
						starTotal = 3;
					}
					else if (restTouch >= 3)
					{
						starTotal = 2;
					}
					else
					{
						starTotal = 1;
					}

					if (stageNumber >= 0)
					{
						// Stars are written on a first clear, or when the new rating beats the
						// stored one. On a first clear the left test is true, so short-circuiting
						// keeps the list from being indexed past its end.
						if (stageNumber > stageStarsCount || starTotal > WorldManager.GetStageStars()[stageNumber - 1])
						{
							SaveStarData(stageNumber, starTotal);
						}
					}

					// ステージクリア
					JsonOperation jsonOperation = JsonManager.Create("https://game-api.example/jewels9web/rest/history/insertUserAction",
								   new string[]{"device_id", Global.deviceId,
											   "action_state01", WorldManager.GetStageNumberAsServer().ToString(),
											   "action_state02", starTotal.ToString(),
											   "action_state03", ((int)playTime).ToString(),
											   "user_state01", restTouch.ToString(),
											   "user_state02", restTouchTotal.ToString(),
											   "user_state03", ((int)WorldManager.worldMode).ToString(),
											   "action_category", "4",  //{4:ステージクリア 5:ゲームオーバー 6:タイムボーナス変換 7:タイムオーバー 8:終了}
											   "app_ver", "3" });
					// Each request takes a flat array of alternating key and value strings; Start
					// sends it without waiting on a reply.
					jsonOperation.Start();

					// ステージクリア時 回収ブロック数
					jsonOperation = JsonManager.Create("https://game-api.example/jewels9web/rest/history/insertUserAction",
								   new string[]{"device_id", Global.deviceId,
											   "action_state01", WorldManager.GetStageNumberAsServer().ToString(),
											   "action_state02", blockManager.colorReleaseCounts[0].ToString(),
											   "action_state03", blockManager.colorReleaseCounts[1].ToString(),
											   "user_state01", blockManager.colorReleaseCounts[2].ToString(),
											   "user_state02", blockManager.colorReleaseCounts[3].ToString(),
											   "user_state03", blockManager.colorReleaseCounts[4].ToString(),
											   "action_category", "9",  //{9:ステージクリア時 色回収ブロック数 10:ステージクリア時　縦横回収ブロック数と爆弾回収 11:ステージクリア時 虹と白回収}
											   "app_ver", "3" });
					jsonOperation.Start();

					// Line, bomb and same-colour counts add the manual and automatic release types
					// together, so both ways of setting them off are counted.
					jsonOperation = JsonManager.Create("https://game-api.example/jewels9web/rest/history/insertUserAction",
								   new string[]{"device_id", Global.deviceId,
											   "action_state01", WorldManager.GetStageNumberAsServer().ToString(),
											   "action_state02", (blockManager.typeReleaseCounts[(int)BlockManager.Type.LineXRelease] + blockManager.typeReleaseCounts[(int)BlockManager.Type.AutoReleaseLineXRelease]).ToString(),
											   "action_state03", (blockManager.typeReleaseCounts[(int)BlockManager.Type.LineYRelease] + blockManager.typeReleaseCounts[(int)BlockManager.Type.AutoReleaseLineYRelease]).ToString(),
											   "user_state01", (blockManager.typeReleaseCounts[(int)BlockManager.Type.Bomb] + blockManager.typeReleaseCounts[(int)BlockManager.Type.AutoReleaseBomb]).ToString(),
											   "user_state02", (blockManager.typeReleaseCounts[(int)BlockManager.Type.SameColorRelease] + blockManager.typeReleaseCounts[(int)BlockManager.Type.AutoReleaseSameColorRelease]).ToString(),
											   "user_state03", blockManager.typeReleaseCounts[(int)BlockManager.Type.Slow].ToString(),//スロー
											   "action_category", "10",  //{9:ステージクリア時 色回収ブロック数 10:ステージクリア時　縦横回収ブロック数と爆弾回収 11:ステージクリア時 虹と白回収}
											   "app_ver", "3" });
					jsonOperation.Start();

					// Lifetime totals in the save data, added to on each clear with the same sums
					// that were just sent.
					SaveData.instance.data.releaseHistoryColor0 += blockManager.colorReleaseCounts[0];
					SaveData.instance.data.releaseHistoryColor1 += blockManager.colorReleaseCounts[1];
					SaveData.instance.data.releaseHistoryColor2 += blockManager.colorReleaseCounts[2];
					SaveData.instance.data.releaseHistoryColor3 += blockManager.colorReleaseCounts[3];
					SaveData.instance.data.releaseHistoryColor4 += blockManager.colorReleaseCounts[4];
					SaveData.instance.data.releaseHistoryLineX += blockManager.typeReleaseCounts[(int)BlockManager.Type.LineXRelease] + blockManager.typeReleaseCounts[(int)BlockManager.Type.AutoReleaseLineXRelease];
					SaveData.instance.data.releaseHistoryLineY += blockManager.typeReleaseCounts[(int)BlockManager.Type.LineYRelease] + blockManager.typeReleaseCounts[(int)BlockManager.Type.AutoReleaseLineYRelease];
					SaveData.instance.data.releaseHistoryBomb += blockManager.typeReleaseCounts[(int)BlockManager.Type.Bomb] + blockManager.typeReleaseCounts[(int)BlockManager.Type.AutoReleaseBomb];
					SaveData.instance.data.releaseHistoryRainbow += blockManager.typeReleaseCounts[(int)BlockManager.Type.SameColorRelease] + blockManager.typeReleaseCounts[(int)BlockManager.Type.AutoReleaseSameColorRelease];
					SaveData.instance.data.releaseHistorySlow += blockManager.typeReleaseCounts[(int)BlockManager.Type.Slow];

				  // Block points are 5% of all blocks released by colour, truncated; for example
				  // 130 blocks gives (int)6.5 = 6 points.
				  int tempTotal = 0;
				  for (int i = 0; i < blockManager.colorReleaseCounts.Count; i++) tempTotal += blockManager.colorReleaseCounts[i];
			   tempTotal = (int)(tempTotal * 0.05f);
				  SaveData.instance.data.blockReleasePoint += tempTotal;
					getBlockPointLabel.text = "[FFFFFF]Get [FFFF00]" + tempTotal + "[FFFFFF]pt";
					// Slides the points label in from 450 units to the left after a 2 second
					// delay, then GetPointAnimation2 gives it a bounce.
					iTween.MoveFrom(getBlockPointLabel.gameObject, iTween.Hash("delay", 2f, "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.easeOutBack, "position", getBlockPointLabel.transform.localPosition + Vector3.left * 450f,
					              "oncompletetarget", gameObject, "oncomplete", "GetPointAnimation2"
				  ));

				  for (int i = 0; i < clearCallMethodList.Count; i++) clearCallMethodList[i].Send();

					// Moves to the next stage unless this was the last one. SaveStarData has
					// already run above, because it reads the current stage number and would see
					// the wrong stage after this change.
					if (stageNumber != stageTotal)
					{
						resultWindow.retryButton.nextSceneSame = true;
						resultWindow.retryLogo.spriteName = "logo_20";

						//ワールド判定
						if (stageNumber % 100 == 0)
						{
							worldNumber++;
							WorldManager.SetWorldNumber(worldNumber);
						}
						stageNumber++;
						WorldManager.SetStageNumber(stageNumber);
					}

					if (!resultWindow.gameObject.activeSelf) resultWindow.gameObject.SetActive(true);
					resultWindow.Open();
					resultFlag = true;
				}
			}
		}
	}

	/// <summary>
	/// Called by iTween when the slide-in ends; it scales the label to 1.2 times its size with a
	/// bounce after half a second.
	/// </summary>
	void GetPointAnimation2()
	{
		iTween.ScaleTo(getBlockPointLabel.gameObject, iTween.Hash("delay", 0.5f, "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.easeOutBounce, "scale", getBlockPointLabel.transform.localScale * 1.2f));
	}

	/// <summary>
	/// When the moves reach zero and no result is showing, it opens the continue window rather than
	/// the result window, stops the board and records a game over with 0 stars. At exactly 5 moves
	/// left it calls blockManager.SetMoves5Left on every call.
	/// </summary>
	void CheckGameOver()
	{
		//ゲームオーバーチェック
		if (restTouch <= 0)
		{
			if (!resultWindow.gameObject.activeSelf)
			{
				if (!resultFlag)
				{
					continueWindow.openFlag = true;
					blockManager.stopFlag = true;
					resultFlag = true;

						JsonOperation jsonOperation = JsonManager.Create("https://game-api.example/jewels9web/rest/history/insertUserAction",
							   new string[]{"device_id", Global.deviceId,
										   "action_state01", WorldManager.GetStageNumberAsServer().ToString(),
										   "action_state02", 0.ToString(),
										   "action_state03", ((int)playTime).ToString(),
										   "user_state01", restTouch.ToString(),
										   "user_state02", restTouchTotal.ToString(),
										   "user_state03", ((int)WorldManager.worldMode).ToString(),
										   "action_category", "5",  //{4:ステージクリア 5:ゲームオーバー 6:タイムボーナス変換 7:タイムオーバー 8:終了}
										   "app_ver", "3" });
						jsonOperation.Start();
				  }
			}
		}
		else if (restTouch == 5)
		{
			blockManager.SetMoves5Left();
		}
	}


	/// <summary>
	/// Shows the result window in its game-over layout: it hides the points label and moves the
	/// star frame and game-over logo to fixed local positions.
	/// </summary>
	void OpenGameOver()
	{
		resultWindow.rankingSendFlag = false;
		resultWindow.resultLogo = gameOverLogo;
		if (!resultWindow.gameObject.activeSelf) resultWindow.gameObject.SetActive(true);
		resultWindow.Open();

		 continueWindow.openFlag = false;

		getBlockPointLabel.gameObject.SetActive(false);
		starWaku.transform.localPosition = Vector3.up * 30;
		gameOverLogo.transform.localPosition = new Vector3(0f, -60f, -85f);

		if (restTouch <= 0)
		{
			// Random.Range with int bounds excludes 100, so values 0 and 1 out of 0 to 99 trigger
			// it: a 2% chance of an item.
			if (Random.Range(0, 100) < 2)
			{
				// ゲームオーバー時にアイテムゲット
				CheckItemGet();
			}
		}
	}

	/// <summary>
	/// Builds one colour goal icon for each block colour by cloning colorIconOriginal under the
	/// same parent, with the same position and scale. Each clone gets that colour's sprite and its
	/// label is kept for UpdateMission.
	/// </summary>
	void InitMission()
	{
		for (int i = 0; i < blockManager.spriteNames.Count; i++)
		{
			colorIcons.Add(Instantiate(colorIconOriginal) as GameObject);
			colorIcons[i].transform.parent = colorIconOriginal.transform.parent;
			colorIcons[i].transform.localPosition = colorIconOriginal.transform.localPosition;
			colorIcons[i].transform.localScale = colorIconOriginal.transform.localScale;
			colorIcons[i].transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = blockManager.spriteNames[i];
			colorRestLabels.Add(colorIcons[i].transform.FindChild("Label").GetComponent<UILabel>());

			// The per-colour targets sit in consecutive stage-data columns starting at Color0,
			// one for each entry of spriteNames. The same index i lines up colorIcons,
			// colorRestLabels and colorRestTotals.
			colorRestTotals.Add(int.Parse(WorldManager.GetStageData(WorldManager.GetStageNumber() - 1, StageData.DataOffset.Color0 + i)));
		}
	}

	/// <summary>
	/// Every frame it refreshes each goal's count label and shows the icon only while the count is
	/// above zero. A goal enters or leaves missionList only when its icon's active state flips, and
	/// each flip lays the row out again.
	/// </summary>
	void UpdateMission()
	{
		clearBlockARestLabel.text = "x" + blockManager.clearBlockATotal.ToString();
		// An icon is added only on a switch from inactive to active, so goal icons must start
		// inactive in the scene for their goals to count toward missionList.
		bool zeroCheck = blockManager.clearBlockATotal > 0;
		if (clearBlockA.activeSelf != zeroCheck)
		{
			clearBlockA.SetActive(zeroCheck);
			if (zeroCheck) missionList.Add(clearBlockA);
			else missionList.Remove(clearBlockA);
			UpdateMissionLayout();
		}
		clearBlockBRestLabel.text = "x" + blockManager.clearBlockBTotal.ToString();
		zeroCheck = blockManager.clearBlockBTotal > 0;
		if (clearBlockB.activeSelf != zeroCheck)
		{
			clearBlockB.SetActive(zeroCheck);
			if (zeroCheck) missionList.Add(clearBlockB);
			else missionList.Remove(clearBlockB);
			UpdateMissionLayout();
		}
		clearBlockCRestLabel.text = "x" + blockManager.clearBlockCTotal.ToString();
		zeroCheck = blockManager.clearBlockCTotal > 0;
		if (clearBlockC.activeSelf != zeroCheck)
		{
			clearBlockC.SetActive(zeroCheck);
			if (zeroCheck) missionList.Add(clearBlockC);
			else missionList.Remove(clearBlockC);
			UpdateMissionLayout();
		}

		plateRestLabel.text = "x" + blockManager.plateTotal.ToString();
		zeroCheck = blockManager.plateTotal > 0;
		if (plateIcon.activeSelf != zeroCheck)
		{
			plateIcon.SetActive(zeroCheck);
			if (zeroCheck) missionList.Add(plateIcon);
			else missionList.Remove(plateIcon);
			UpdateMissionLayout();
		}

		enemyRestLabel.text = "x" + blockManager.enemyTotal.ToString();
		zeroCheck = blockManager.enemyTotal > 0;
		if (enemyIcon.activeSelf != zeroCheck)
		{
			enemyIcon.SetActive(zeroCheck);
			if (zeroCheck) missionList.Add(enemyIcon);
			else missionList.Remove(enemyIcon);
			UpdateMissionLayout();
		}

		for (int i = 0; i < blockManager.spriteNames.Count; i++)
		{
			{
				// Colour goals count down as target minus blocks of that colour released so far,
				// so a colour released beyond its target shows a negative number with the icon
				// hidden.
				int num = colorRestTotals[i] - blockManager.colorReleaseCounts[i];
				colorRestLabels[i].text = "x" + num.ToString();
				zeroCheck = num > 0;
			}

			if (colorIcons[i].activeSelf != zeroCheck)
			{
				colorIcons[i].SetActive(zeroCheck);
				if (zeroCheck) missionList.Add(colorIcons[i]);
				else missionList.Remove(colorIcons[i]);
				UpdateMissionLayout();
			}
		}
	}

	/// <summary>
	/// Places the showing goals left to right at fixed steps; with layoutLeftPos -200 and
	/// layoutWidth 80 the x positions are -200, -120, -40 and so on, and y and z are left as they
	/// are.
	/// </summary>
	void UpdateMissionLayout()
	{
		for (int i = 0; i < missionList.Count; i++)
		{
			vecTemp = missionList[i].transform.localPosition;
			vecTemp.x = layoutLeftPos + layoutWidth * i;
			missionList[i].transform.localPosition = vecTemp;
		}
	}

	/// <summary>
	/// Builds the new per-stage star list from the stored one, with starTotal at the slot for
	/// stageNumber, and hands it to WorldManager. It also sets firstClearFlag and, in Difficult
	/// mode, gives a continue ticket on a first clear.
	/// </summary>
	public static void SaveStarData(int stageNumber, int starTotal)
	{
		firstClearFlag = false;

		//現在データの取り出し
		int stageStarsCount = WorldManager.GetStageStarsCount();
		List<int> stageStars = WorldManager.GetStageStars();

		// First clear means the current stage is the one just after the stored stars. The flag
		// stays off for the final stage: with 50 stages and 49 stored, 49 + 1 < 50 is false.
		if (WorldManager.GetStageNumber() - 1 == stageStarsCount)
		{
			if (stageStarsCount + 1 < WorldManager.GetStageTotal())
			{
				firstClearFlag = true;
			}

			if (WorldManager.worldMode == WorldManager.Mode.Difficult)
			{
				SaveData.instance.data.continuePoint++;
			}
		}

		//追加フラグの枠分ループ
		List<int> tempDataList = new List<int>();
		// The bound is read again on each pass, so the loop runs while every index adds an entry.
		// For example, with 3 stored stars and stageNumber 4, indices 0 to 2 copy the stored
		// stars, index 3 adds starTotal, index 4 adds nothing, and the loop stops with 4 entries.
		for (int i = 0; i <= tempDataList.Count; i++)
		{
			//引数のデータを記憶
			if (i == stageNumber - 1)
			{
				tempDataList.Add(starTotal);
			}
			else if (i < stageStarsCount)
			{
				tempDataList.Add(stageStars[i]);
			}
		}

		WorldManager.SaveStarData(tempDataList, stageNumber, starTotal);
	}

	/// <summary>
	/// Every write updates restTouchLabel as well, so assignments need the label to be set.
	/// </summary>
	public int restTouch
	{
		set
		{
			restTouchValue = value;
			restTouchLabel.text = restTouchValue.ToString();
		}
		get { return restTouchValue; }
	}

	/// <summary>
	/// The move budget comes from the stage data's TouchTotal column for the current stage (stage n
	/// is row n - 1); a stage number of 0 or less gives no moves.
	/// </summary>
	void InitRestTouch()
	{
		if (WorldManager.GetStageNumber() <= 0)
		{
			restTouchTotal = 0;
			restTouch = 0;
			return;
		}

		restTouchTotal = int.Parse(WorldManager.GetStageData(WorldManager.GetStageNumber() - 1, StageData.DataOffset.TouchTotal));
		restTouch = restTouchTotal;
	}

	void UpdateRestTouch()
	{

	}

	/// <summary>
	/// Only counts a move while time runs at close to normal speed; under a slowed or stopped
	/// Time.timeScale no move is taken.
	/// </summary>
	void RestTouchDecrement()
	{
		if (Time.timeScale > 0.9f)
		{
			restTouch--;
		}
	}

	void InitAnalytics()
	{
		// ToString("000") pads the number to three digits, so stage 7 becomes "Stage007".
		analyticsPageView.page = "Stage" + WorldManager.GetStageNumber().ToString("000");
	}

	void InitBackButton()
	{
		if (WorldManager.GetStageNumber() == -1) WorldManager.SetStageNumber(1);
		for (int i = 0; i < backButtons.Count; i++)
		{
			backButtons[i].nextSceneName = "StageSelect000";
		}
	}

	/// <summary>
	/// Needs a chance point. Right after a first clear it returns to stage select with the
	/// next-stage motion and spends nothing; otherwise it spends one point and reloads this stage.
	/// With no points it opens the purchase window.
	/// </summary>
	void Retry()
	{
		if (SaveData.instance.data.chancePoint > 0)
		{
			if (firstClearFlag)
			{
				firstClearFlag = false;

				StageSelectManager.SetNextStageMotion();
				SceneManager2.instance.Load("StageSelect000");
			}
			else
			{
				SaveData.instance.data.chancePoint--;
				SceneManager2.instance.Load("Stage");
			}
		}
		else
		{
			lifeBuyButton.OpenBuyWindow();
		}
	}

	/// <summary>
	/// Calls StopFinish only while no clear or game-over result is in progress.
	/// </summary>
	void StopFinishWindowClose()
	{
		if (!resultFlag)
		{
			StopFinish();
		}
	}

	void StageBack()
	{
		if (firstClearFlag)
		{
			firstClearFlag = false;
			StageSelectManager.SetNextStageMotion();
		}
		SceneManager2.instance.Load("StageSelect000");
	}

	void InitStageNumber()
	{
		stageNumberText.text = WorldManager.GetStageNumber().ToString();
	}

	void UpdateContinue()
	{
		restContinueLabel.text = "x" + SaveData.instance.data.continuePoint;
	}

	void BuySccessContinueTicket()
	{
		SaveData.instance.data.continuePoint++;
		SaveData.instance.Save();
	}

	/// <summary>
	/// Spends a ticket to give exactly 5 more moves, restarts the board and clears resultFlag so
	/// the clear and game-over checks can fire again. The record sends the ticket count before use
	/// (count + 1) and after use; without a ticket it opens the ticket purchase window.
	/// </summary>
	void Continue()
	{
		if (SaveData.instance.data.continuePoint > 0)
		{
			SaveData.instance.data.continuePoint--;
			restTouch = 5;
			resultWindow.InitOpenAnimation();
			blockManager.stopFlag = false;
			resultFlag = false;
			continueCount++;
			
			continueWindow.openFlag = false;
			continueWindow.text = (Global.country == "JP") ? message1Jp : message1En;

			JsonOperation jsonOperation = JsonManager.Create("https://game-api.example/jewels9web/rest/history/insertUserItems",
					   new string[]{"device_id", Global.deviceId,
								   "item_category", ((int)BuyDiamondWindow.Category.ContinueTicket).ToString(),
								   "item_id", ((int)BuyDiamondWindow.ItemId.Use).ToString(),

								   "coin_type", WorldManager.GetStageNumberAsServer().ToString(),
								   "coin_usage", 0.ToString(),
								   "coin_before", 0.ToString(),
								   "coin_after", 0.ToString(),

								   "user_state01", restTouch.ToString(),
								   "user_state02", (SaveData.instance.data.continuePoint + 1).ToString(),
								   "user_state03", SaveData.instance.data.continuePoint.ToString(),
								   "app_ver", "3" });
			jsonOperation.Start();
		}
		else
		{
			continueTicketBuyButton.OpenBuyWindow();
		}
	}

	void InitLife()
	{
	}

	/// <summary>
	/// Stock labels are rebuilt from the save data every frame, so purchases and spending show up
	/// without extra calls.
	/// </summary>
	void UpdateLife()
	{
		restLifeLabel.text = "x" + SaveData.instance.data.chancePoint;
	}

	void UseLife()
	{
		if (!useLifeFlag)
		{
			SaveData.instance.data.chancePoint--;
			useLifeFlag = true;
		}
	}

	/// <summary>
	/// Purchase callbacks add to the stock and save at once: 5 chance points here, 1 continue
	/// ticket and 3 hammers in the others.
	/// </summary>
	void BuySuccessLifePoint()
	{
		SaveData.instance.data.chancePoint += 5;
		SaveData.instance.Save();
	}

	/// <summary>
	/// Turning it on makes the hammer icon swing, pauses the board and plays each same-colour-check
	/// block's bonus particle in its colour's material; turning it off stops both and resumes the
	/// board.
	/// </summary>
	bool useHammerFlag
	{
		get
		{
			return useHammerFlagValue;
		}
		set
		{
			useHammerFlagValue = value;
			if (value)
			{
				hammerIcon.GetComponentInChildren<BreathMove>().rotMoveRadius.z = 20f;
				blockManager.stopFlag = true;

				//同色消情報
				for (int i = 0; i < blockManager.blockTotalY; i++)
				{
					for (int j = 0; j < blockManager.blockTotalX; j++)
					{
						if (blockManager.blockAttributeList[blockManager.blocks[i, j].type].sameCheckFlag)
						{
							blockManager.blocks[i, j].bonusParticle.renderer.material = blockManager.particleMaterials[blockManager.blocks[i, j].blockColor];
							blockManager.blocks[i, j].bonusParticle.Play();
						}
					}
				}
			}
			else
			{
				hammerIcon.GetComponentInChildren<BreathMove>().rotMoveRadius.z = 0.1f;
				blockManager.stopFlag = false;

				for (int i = 0; i < blockManager.blockTotalY; i++)
				{
					for (int j = 0; j < blockManager.blockTotalX; j++)
					{
						if (blockManager.blockAttributeList[blockManager.blocks[i, j].type].sameCheckFlag)
						{
							blockManager.blocks[i, j].bonusParticle.Stop();
						}
					}
				}
			}
		}
	}

	void InitHammer()
	{
		useHammerFlag = false;
	}

	/// <summary>
	/// With no hammers, it opens the purchase window and calls Stop instead of entering targeting
	/// mode.
	/// </summary>
	void OnClickHammerButton()
	{
		if (SaveData.instance.data.hammerPoint > 0)
		{
			useHammerFlag = !useHammerFlag;
		}
		else
		{
			hammerIcon.OpenBuyWindow();
			Stop();
		}
	}

	/// <summary>
	/// In targeting mode a mouse or touch release picks the block whose screen position is nearest
	/// the pointer. blocks is indexed [y, x], so the loop passes j as the row.
	/// </summary>
	void UpdateHammer()
	{
		restHammerText.text = "x" + SaveData.instance.data.hammerPoint;

		if (useHammerFlag)
		{
			if (Input.GetMouseButtonUp(0))
			{
				Block block = null;

				Vector3 mousePosition = Input.mousePosition;
				float minDis = 1000000f;
				for (int i = 0; i < blockManager.blockTotalX; i++)
				{
					for (int j = 0; j < blockManager.blockTotalY; j++)
					{
						float dis = Vector2.Distance(blockManager.eyeCamera.WorldToScreenPoint(blockManager.blocks[j, i].transform.position), mousePosition);
						if (dis < minDis)
						{
							minDis = dis;
							block = blockManager.blocks[j, i];
						}
					}
				}

				// A release more than 50 pixels from every block is ignored and targeting mode
				// stays on.
				if (minDis > 50f) return;

				// A block already being released, or of a type that cannot be released, is also
				// ignored without using a hammer.
				if (block.releaseFlag || !blockManager.blockAttributeList[block.type].releasePossible) return;

				hammerParticle.transform.position = block.transform.position;
				hammerParticle.Play();

				block.ReleaseTweenStart();
				// Leaving targeting mode after use also turns the particles off and lets the board
				// run again.
				SaveData.instance.data.hammerPoint--;
				useHammerFlag = false;

					JsonOperation jsonOperation = JsonManager.Create("https://game-api.example/jewels9web/rest/history/insertUserItems",
							   new string[]{"device_id", Global.deviceId,
								   "item_category", ((int)BuyDiamondWindow.Category.Hammer).ToString(),
								   "item_id", ((int)BuyDiamondWindow.ItemId.Use).ToString(),

								   "coin_type", WorldManager.GetStageNumberAsServer().ToString(),
								   "coin_usage", 0.ToString(),
								   "coin_before", 0.ToString(),
								   "coin_after", 0.ToString(),

								   "user_state01", restTouch.ToString(),
								   "user_state02", (SaveData.instance.data.hammerPoint + 1).ToString(),
								   "user_state03", SaveData.instance.data.hammerPoint.ToString(),
								   "app_ver", "3" });
						jsonOperation.Start();
			}
		}
	}

	void BuySuccessHammer()
	{
		SaveData.instance.data.hammerPoint += 3;
		SaveData.instance.Save();
	}

	/// <summary>
	/// Same behaviour as useHammerFlag, but the rainbow sprite swings instead of the hammer icon.
	/// </summary>
	bool useRainbowFlag
	{
		get
		{
			return useRainbowFlagValue;
		}
		set
		{
			useRainbowFlagValue = value;
			if (value)
			{
				rainbowSprite.rotMoveRadius.z = 20f;
				blockManager.stopFlag = true;

				//同色消情報
				for (int i = 0; i < blockManager.blockTotalY; i++)
				{
					for (int j = 0; j < blockManager.blockTotalX; j++)
					{
						if (blockManager.blockAttributeList[blockManager.blocks[i, j].type].sameCheckFlag)
						{
							blockManager.blocks[i, j].bonusParticle.renderer.material = blockManager.particleMaterials[blockManager.blocks[i, j].blockColor];
							blockManager.blocks[i, j].bonusParticle.Play();
						}
					}
				}
			}
			else
			{
				rainbowSprite.rotMoveRadius.z = 0.1f;
				blockManager.stopFlag = false;

				for (int i = 0; i < blockManager.blockTotalY; i++)
				{
					for (int j = 0; j < blockManager.blockTotalX; j++)
					{
						if (blockManager.blockAttributeList[blockManager.blocks[i, j].type].sameCheckFlag)
						{
							blockManager.blocks[i, j].bonusParticle.Stop();
						}
					}
				}
			}
		}
	}

	void OnClickRainbowButton()
	{
		if (SaveData.instance.data.rainbowPoint > 0)
		{
			useRainbowFlag = !useRainbowFlag;
		}
		else
		{
			rainbowButton.OpenBuyWindow();
		}
	}

	/// <summary>
	/// A release within 50 pixels of any block confirms the use; the tapped block itself is not
	/// changed, a random one is.
	/// </summary>
	void UpdateRainbow()
	{
		restRainbowText.text = "x" + SaveData.instance.data.rainbowPoint;

		if (useRainbowFlag)
		{
			if (Input.GetMouseButtonUp(0))
			{
				Block block = null;

				Vector3 mousePosition = Input.mousePosition;
				float minDis = 1000000f;
				for (int i = 0; i < blockManager.blockTotalX; i++)
				{
					for (int j = 0; j < blockManager.blockTotalY; j++)
					{
						float dis = Vector2.Distance(blockManager.eyeCamera.WorldToScreenPoint(blockManager.blocks[j, i].transform.position), mousePosition);
						if (dis < minDis)
						{
							minDis = dis;
							block = blockManager.blocks[j, i];
						}
					}
				}

				if (minDis > 50f) return;

				// Tries up to 100 random cells looking for a Normal one. On the 99th attempt any
				// cell is taken, whatever its type.
				for (int count = 0; count < 100; count++)
				{
					int x = Random.Range(0, blockManager.blockTotalX);
					int y = Random.Range(0, blockManager.blockTotalY);

					if (blockManager.blocks[y, x].type != (int)BlockManager.Type.Normal && count != 99) continue;

					if (blockManager.blocks[y, x].releaseFlag || !blockManager.blockAttributeList[blockManager.blocks[y, x].type].releasePossible)
					{
						return;
					}

					// The chosen block turns into a same-colour-release block, and the hammer
					// particle is reused to mark it.
					blockManager.blocks[y, x].TypeChangeTweenStart((int)BlockManager.Type.SameColorRelease);
					hammerParticle.transform.position = blockManager.blocks[y, x].transform.position;
					hammerParticle.Play();
					break;
				}

				SaveData.instance.data.rainbowPoint--;
				useRainbowFlag = false;

				JsonOperation jsonOperation = JsonManager.Create("https://game-api.example/jewels9web/rest/history/insertUserItems",
							   new string[]{"device_id", Global.deviceId,
								   "item_category", ((int)BuyDiamondWindow.Category.Rainbow).ToString(),
								   "item_id", ((int)BuyDiamondWindow.ItemId.Use).ToString(),

								   "coin_type", WorldManager.GetStageNumberAsServer().ToString(),
								   "coin_usage", 0.ToString(),
								   "coin_before", 0.ToString(),
								   "coin_after", 0.ToString(),

								   "user_state01", restTouch.ToString(),
								   "user_state02", (SaveData.instance.data.rainbowPoint + 1).ToString(),
								   "user_state03", SaveData.instance.data.rainbowPoint.ToString(),
								   "app_ver", "3" });
				jsonOperation.Start();
			}
		}
	}

	/// <summary>
	/// Makes three star clones from starBase, mirrored about the parent's origin: with a base x of
	/// 100 the stars sit at 100, 0 and -100. starDiray is forced to 1 second, replacing any value
	/// set in the Inspector.
	/// </summary>
	public void InitStar()
	{
		starTimer = 0;
		starCount = 0;
		starDiray = 1;

		if (starBase.activeSelf) starBase.SetActive(false);
		if (starWaku.activeSelf) starWaku.SetActive(false);

		for (int i = 0; i < 3; i++)
		{
			starList.Add(Instantiate(starBase) as GameObject);
			pos = starBase.transform.localPosition;
			pos.x = pos.x * (1 - i);
			starList[i].transform.parent = starBase.transform.parent;
			starList[i].transform.localScale = starBase.transform.localScale;
			starList[i].transform.localRotation = starBase.transform.localRotation;
			starList[i].transform.localPosition = pos;
			starList[i].name = "star_" + (i + 1);
		}
	}

	/// <summary>
	/// Shows one more star every starDiray seconds until starCount reaches starTotal. starTotal
	/// stays 0 until CheckClear runs, so stars appear only after a clear, while the star frame
	/// appears on its own timer about a second after the stage starts.
	/// </summary>
	void UpdateStar()
	{
		if (starCount < starTotal)
		{
			starTimer += Time.deltaTime;
			if (starTimer > starDiray)
			{
				if (!starList[starCount].activeSelf) starList[starCount].SetActive(true);
				if (!SaveData.instance.data.muteFlag) starList[starCount].GetComponentInChildren<AudioSource>().Play();
				starCount++;

				starTimer = 0;
			}
		}

		if (!starWaku.activeSelf)
		{
			wakuTimer += Time.deltaTime;

			if (wakuTimer > starDiray)
			{
				starWaku.SetActive(true);
			}
		}
	}

	void OpenDiamondShopWindow()
	{
		diamondShopWindow.openFlag = true;
	}

	void UpdateDiamond()
	{
		for (int i = 0; i < shopDiamondList.Count; i++)
		{
			shopDiamondList[i].text = SaveData.instance.data.diamondPoint.ToString();
		}
	}

	/// <summary>
	/// Fills the item-get window's child sprite and labels, found by name, then opens it.
	/// </summary>
	public void OpenItemGetWindow(string getItemSpriteName, string getItemItemName, string getPowerText)
	{
		itemGetWindow.transform.FindChild("GetItemSprite").GetComponent<UISprite>().spriteName = getItemSpriteName;
		itemGetWindow.transform.FindChild("GetItemName").GetComponent<UILabel>().text = getItemItemName;
		itemGetWindow.transform.FindChild("GetPowerText").GetComponent<UILabel>().text = getPowerText;
		itemGetWindow.Open();
	}

	/// <summary>
	/// Shows a localized "item found" window with the diamond sprite, then broadcasts "Refresh" so
	/// other NGUI objects can update their display.
	/// </summary>
	public void CheckItemGet()
	{
		//宝石ゲット
	  string getItemItemName = string.Empty;
	  string getPowerText = string.Empty;
	  string getItemSpriteName = "diamond";

	  if (Global.country == "JP")
	  {
				getItemItemName = "[FF0000]アイテム[000000]発見";
				getPowerText = "[2255FF]ホネ";
	  }
	  else
	  {
				getItemItemName = "[FF0000]Items [000000]found";
				getPowerText = "[2255FF]Bone";
	  }

			OpenItemGetWindow(getItemSpriteName, getItemItemName, getPowerText);

			NGUITools.Broadcast("Refresh");
	}

	/// <summary>
	/// Adds one diamond, saves, and reports the count before and after the gain as a user-items
	/// record.
	/// </summary>
	void GetDiamond()
	{
		SaveData.instance.data.diamondPoint++;
		SaveData.instance.Save();

		BuyDiamondWindow.SendUserItemsData((int)BuyDiamondWindow.Category.Diamond, (int)BuyDiamondWindow.ItemId.Get, WorldManager.GetStageNumberAsServer(), 1,
								SaveData.instance.data.diamondPoint - 1, SaveData.instance.data.diamondPoint, 0, 0, 0);
	}

}
