using UnityEngine;
using System.Collections.Generic;

public class GameManager : MonoBehaviour
{
	#region variable
	// 参照系
	public BlockManager blockManager;
	public ResultWindow resultWindow;
	public UISprite resultLogo;
	public UISprite clearLogo;
	public UISprite gameOverLogo;
	public Window menuWindow;

	// 一時停止
	private bool timeStopTemp;
	private bool timeStopSaved;

	// 制限時間
	public TimeGauge timeGauge;

	// スコア
	public Score score;

	// エフェクト
	public Effect effect;

	//ブロックを破壊するごとに、TimeGaugeに加算する。
	public float timeBonus = 0.175f;
	#endregion



	#region MonoBehaviour method
	// 有効時に呼ばれる
	private void OnEnable()
	{
		// Runs on every enable, so the first activation initialises twice together with Start.
		Init();
	}



	// 初期化
	private void Start()
	{
		Init();
	}
	#endregion



	#region method
	// 初期化
	protected void Init()
	{
		// BlockManager初期化
		InitBlockManager();

		// Window初期化
		InitWindow();

		// ブロック消失ボーナスの初期化
		InitBlockReleaseBonus();

		MainManager.instance.OpenInformationDialog(1);
	}



	// 更新
	protected void Update()
	{
		// メニューウィンドウ
		UpdateMenuWindow();
	}



	// BlockManager初期化
	private void InitBlockManager()
	{
		blockManager.Init();
	}



	// Window初期化
	private void InitWindow()
	{
		resultWindow.InitOpenAnimation();
		menuWindow.Init();

		// Logos stay active but fully transparent until a result shows them.
		if (!resultLogo.gameObject.activeSelf)
			resultLogo.gameObject.SetActive(true);
		if (!clearLogo.gameObject.activeSelf)
			clearLogo.gameObject.SetActive(true);
		if (!gameOverLogo.gameObject.activeSelf)
			gameOverLogo.gameObject.SetActive(true);

		resultLogo.alpha = 0;
		clearLogo.alpha = 0;
		gameOverLogo.alpha = 0;
	}



	// 停止
	protected void Stop()
	{
		blockManager.stopFlag = true;

		// Saves the gauge's own stop state so StopFinish restores it instead of always restarting
		// the timer. A second Stop before StopFinish keeps what the first one saved.
		if (!timeStopSaved)
			timeStopTemp = timeGauge.stop;
		timeStopSaved = true;
		timeGauge.stop = true;
	}



	// 停止終了
	protected void StopFinish()
	{
		blockManager.stopFlag = false;

		timeGauge.stop = timeStopTemp;
		timeStopSaved = false;
	}



	private void OnApplicationPause()
	{
	}



	// ブロック消失ボーナスの初期化
	private void InitBlockReleaseBonus()
	{
		// 二重追加防止
		blockManager.blockReleaseFuncs.Remove(BlockReleaseBonus);
		// Init runs from both OnEnable and Start, so removing first keeps the bonus registered
		// only once.
		blockManager.blockReleaseFuncs.Add(BlockReleaseBonus);

		// スコア初期化
		score.currentValue = 0;

		// タイマーの停止
		timeGauge.stop = true;
	}



	// ブロック消失ボーナス
	private void BlockReleaseBonus()
	{
		// スコア加算
		score.currentValue
		+= blockManager.releaseTotal * blockManager.releaseTotal * blockManager.comboCount;

		// With 4 blocks at combo 2, score rises by 4*4*2 = 32 and time by 4*0.175*2 = 1.4.
		timeGauge.AddTime(blockManager.releaseTotal * timeBonus * blockManager.comboCount);

		//エフェクト生成
		effect.TweenEffect(blockManager.releaseTotal * blockManager.comboCount);
	}



	// メニューウィンドウ更新
	private void UpdateMenuWindow()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			// The menu opens only while no result is shown, but play still stops either way.
			if (!resultWindow.gameObject.activeSelf)
				menuWindow.Open();

			Stop();
		}
	}
	#endregion
}
