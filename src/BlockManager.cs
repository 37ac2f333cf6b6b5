/*
 * Runs a grid-based match puzzle board in Unity: it builds a grid of Block objects from one
 * template, fills blockAttributeList with one behaviour entry per Type value, and can lay out a
 * stage from WorldManager data. Each frame, unless stopFlag is set, it steps through several
 * phases in order: mouse catching and swapping, gap filling and match judging, finishing releases
 * with refill falls, end-of-chain enemy moves, hint display and the slow-motion timer. The phases
 * hand off through shared counters. Judge runs only once fallTotal and swapTotal are back at zero,
 * and ReleaseFinish runs once releaseFinish reaches releaseTotal. ReleaseFinish then sets
 * judgeFlag again, so chains repeat until nothing matches. Cells never move in the blocks array;
 * swaps and falls exchange contents between fixed Block objects through BlockSwap.
 */
using UnityEngine;
using System.Collections.Generic;

public class BlockManager : MonoBehaviour {

	// 列挙
	public enum Type{
		/// <summary>
		/// Each member's int value doubles as its index into blockAttributeList and
		/// typeReleaseCounts, and the stage layout codes map onto these values. CreateBlocks
		/// therefore adds its attribute entries in exactly this order, and Total (28) equals the
		/// number of entries it adds.
		/// </summary>
		Normal,
		SameColorRelease,	// 同じ色全部消し
		AutoReleaseSameColorRelease,
		Bomb,				// 周囲1が消える
		AutoReleaseBomb,
		LineXRelease,		// 横1列
		LineYRelease,		// 縦1列
		AutoReleaseLineXRelease,
		AutoReleaseLineYRelease,
		CrossRelease,		// 横と縦
		AutoReleaseCrossRelease,
		AddTime,			// 時間を追加
		Clear,				// ステージクリアブロック
		Hinder,				// 隣接消し
		Hinder2,			// 隣接消し
		Empty,				// 空
		Lock,				// 交換できない
		Hide,				// 非表示
		Wall,				// 壁
		SameColorReleaseBox,// ボックス
		Enemy1,
		RandomBox,
		Slow,
		SpecialBlockToHinder,
		AutoColorChangeBlock,
		Enemy2,
		Enemy1_Boss,
		Enemy2_Boss,
		Total,
	}

	public const float swapTime = 0.175f;
	public const float gravity = -3000f;

	#region リソース
	public Camera eyeCamera;
	public TimeGauge timeGauge;
	public LineReleaseEffect lineXReleaseEffect;
	public LineReleaseEffect lineYReleaseEffect;
	public NineReleaseEffect nineReleaseEffect;
	public RainbowBlockEffect rainbowBlockEffect;
	public DamageEffect damageEffect;

	public AudioSource bombSound;
	public AudioSource damageSound;
	public AudioSource lineReleaseSound;
	public AudioSource rainbowSound;
	public AudioSource EnemyExplosionSound;

	// ブロック出現確率
	public int lineReleaseBlockProbability;
	public int sameColorReleaseBlockProbability;
	public int bombBlockProbability;
	public int addTimeBlockProbability;
	#endregion
	#region パーティクル
	public float addTimeBlockBonus = 20.0f;
	public List<Material> particleMaterials;
	public Material sameColorReleaseParticeMaterial;
	public Material plateExplosionMaterial;
	public Material hinderExplosionMaterial;
	public Material hinder2ExplosionMaterial;
	public Material lockExplosionMaterial;
	public Material boxExplosionMaterial;
	public Material autoMoveBlockExplosionMaterial;
	public Material slowBlockExplosionMaterial;
	public Material autoColorChangeBlockExplosionMaterial;
	public Material autoLongSwapBlockExplosionMaterial;
	#endregion
	#region SE
	// 落下完了
	public AudioSource fallFinishSound;

	// ブロック消し
	public AudioSource releaseSound;
	#endregion


	#region ブロックデータ
	// ブロック本体
	public Block blockBase;
	/// <summary>
	/// Despite the x,y note, the array is allocated as [blockTotalY, blockTotalX] and always
	/// indexed [y, x]. Row 0 is drawn at the top, and each cell keeps its own Block object once
	/// created.
	/// </summary>
	[HideInInspector]
	public Block[,] blocks; // x,y

	// プレートの数
	[HideInInspector]
	public int plateTotal;

	// ステージクリアブロックの数
	[HideInInspector]
	public int clearBlockATotal;
	[HideInInspector]
	public int clearBlockBTotal;
	[HideInInspector]
	public int clearBlockCTotal;
	/// <summary>
	/// Per-colour counts of clear blocks placed so far. In this class they only rise, at layout
	/// time and when BlockReleaseAndCreate turns a new block into a clear block, and the matching
	/// Total field is the ceiling checked before adding more.
	/// </summary>
	[HideInInspector]
	public int clearBlockAExist;
	[HideInInspector]
	public int clearBlockBExist;
	[HideInInspector]
	public int clearBlockCExist;
	/// <summary>
	/// Running count of clear blocks placed; a refill considers making a clear block only while
	/// this is below clearBlockExistMax.
	/// </summary>
	[HideInInspector]
	public int clearBlockExist;
	[HideInInspector]
	public int clearBlockExistMax;

	// ボスキャラの数
	[HideInInspector]
	public int enemyTotal;
	/// <summary>
	/// Set by the 'o' and 'p' layout codes when a big enemy is placed; nothing in this class clears
	/// it.
	/// </summary>
	[HideInInspector]
	public bool bossFlag;

	// ブロック画像名
	private List<string> spriteNamesValue = new List<string>(){"block_1_1","block_2_1","block_3_1","block_4_1","block_5_1"};
	/// <summary>
	/// The count of these names is the number of block colours; particleMaterials is read at the
	/// same indices, so it needs at least as many entries.
	/// </summary>
	public List<string> spriteNames{
		get{ return spriteNamesValue; }
	}
	[HideInInspector]
	public List<string> spriteNamesClearBlock = new List<string>(){"block_8_1","block_9_1","block_10_1"};
	[HideInInspector]
	public List<string> plateSpriteNames = new List<string>(){"block_6_1","block_6_2"};

	// 消した時のブロック出現時の画像の名前
	private string onSpriteNameLineXRelease = "block_18_1";
	private  string onSpriteNameLineYRelease = "block_17_1";
	private  string onSpriteNameCrossRelease = "block_14_1";
	private  string onSpriteNameBomb = "block_16_1";
	[HideInInspector]
	public string spriteNameAddTime = "block_15_1";
	[HideInInspector]
	public string spriteNameHinderBlock = "block_11_1";
	[HideInInspector]
	public string spriteNameHinderBlock2 = "block_20_1";
	[HideInInspector]
	public string spriteNameLockBlock = "block_12_1";
	[HideInInspector]
	public string spriteNameHideBlock = "block_7_1";
	[HideInInspector]
	public string spriteNameSameColorRelease = "block_19_1";
	private string spriteNameBox = "block_22_1";
	private string spriteNameAutoMoveBlock="block_23_1";
	private string spriteNameRandomBox = "block_24_1";
	private string spriteNameSlowBlock = "block_21_1";
	private string spriteNameSpecialBlockToHinder = "block_25_1";
	private string spriteNameAutoLongSwapBlock = "block_26_1";

	// ブロックの特徴のリスト
	public List<Block.Attribute> blockAttributeList = new List<Block.Attribute>();

	/// <summary>
	/// Static, so it outlives a scene reload. CreateBlocks places one block of each listed type on
	/// a random Normal cell and then empties the list, so each entry is used once.
	/// </summary>
	public static List<Type> startCreateBlocks=new List<Type>();

	// ブロックの色の種類
	public int blockColorTotal = 5;

	// X方向に並べるブロックの数
	public int blockTotalX = 9;

	// Y方向に並べるブロックの数
	public int blockTotalY = 9;

	// ブロック同士のX軸方向の感覚
	public float blockOffsetX = 10.0f;

	// ブロック同士のY軸方向の感覚
	public float blockOffsetY = 10.0f;

	// ブロックが消え、代わりのブロックが、出現するときの初期位置の高さ
	public float blockCreateHeight = 180.0f;

	/// <summary>
	/// While true, CreateBlocks builds blockAttributeList, resets types to Normal and applies the
	/// stage layout. It is cleared at the end of the first call, so later calls, such as the
	/// reshuffle in UpdateHint, only reposition and recolour the existing cells.
	/// </summary>
	[HideInInspector]
	public bool firstCreate = true;

	public readonly Vector3 specialBlockScale = new Vector3(67, 67, 1);
	public readonly Vector3 specialBlockScale2 = new Vector3(90, 90,1 );
	public readonly Vector3 specialBlockScale3 = new Vector3(30, 40,1 );

	#endregion
	#region 交換
	#region 交換のステータス
	// 掴んでいるブロック
	public Block catchBlock{get;private set;}

	// 交換しようとしているブロック
	public Block swapBlock{get;private set;}
	
	// 掴んでいたブロック 移動演出に使う
	public Block catchBlockPrev{get;private set;}

	// 離したブロック 移動演出に使う
	public Block swapBlockPrev{get;private set;}
	#endregion
	#region 交換のパラメータ

	// 掴んだ位置
	private Vector3 catchPos;

	// 掴んだブロックの拡大縮小用
	[HideInInspector]
	public float catchCurve;

	// 交換用の一時変数
	private Vector3 vecTemp;
	/// <summary>
	/// intTemp and statusTemp hold a value only within one BlockSwap call; vecTemp is reused the
	/// same way by BlockSwap, BlockReleaseAndCreate and UpdateHint.
	/// </summary>
	private int intTemp;
	private Block.Status statusTemp;

	// 交換したブロック数
	public int swapTotal{get;set;}

	// 交換成功時に呼び出すメソッド
	public List<CallMethod> swapSuccessCallMethodList = new List<CallMethod>();

	#endregion
	#endregion
	#region 判定
	#region 判定のステータス
	// 判定中か
	public bool judgeFlag{get;set;}
	#endregion
	#region 判定のパラメータ

	// 落下時間
	public int fallTotal{get;set;}

	// 落下待ち時間
	private float fallWaitTime;

	// 判定のインターバル計測
	private float judgeTimer;
	
	
	/// <summary>
	/// Minimum run length that counts as a match, used by Judge, by the swap test in SameCheck and
	/// by the colour re-roll in CreateBlocks; SameCheck also uses it as the half-width of its
	/// search window.
	/// </summary>
	public int blockReleaseCount = 5;	// 消えるブロック数
	public float blockReleaseTime = 0.2f;	// 消える時間

	// 色ごとに消されたブロック数
	private List<int> colorReleaseCountsValue = new List<int>();
	/// <summary>
	/// One counter per colour, indexed by blockColor. InitBlockRelease replaces the list with zeros
	/// sized to spriteNames, and BlockReleaseAndCreate counts only blocks whose type has
	/// sameCheckFlag.
	/// </summary>
	public List<int> colorReleaseCounts{
		get{ return colorReleaseCountsValue; }
	}

	// 種類ごとに消されたブロック数
	private List<int> typeReleaseCountsValue = new List<int>() ;
	/// <summary>
	/// One counter per Type value, sized from blockAttributeList in InitBlockRelease and
	/// incremented for every cell passed to BlockReleaseAndCreate, Empty cells included.
	/// </summary>
	public List<int> typeReleaseCounts{
		get{ return typeReleaseCountsValue; }
	}

	/// <summary>
	/// Sent in list order each time UpdateJudge runs Judge on a settled board.
	/// </summary>
	public List<CallMethod> judgeTimingCallMethodList = new List<CallMethod>();
	/// <summary>
	/// Invoked at the end of each ReleaseFinish, after the cleared cells were refilled and before
	/// the release counters are reset.
	/// </summary>
	public List<System.Action> blockReleaseFuncs = new List<System.Action>();
	
	/// <summary>
	/// Even without judgeFlag, UpdateJudge runs its gap-filling passes every judgeSpan seconds of
	/// scaled time, so holes left under blocked columns keep getting refilled.
	/// </summary>
	private float judgeSpan=1.0f;		// 判定のインターバル
	#endregion
	#endregion
	#region ブロック消し
	#region ブロック消しのステータス
	// ブロック消 最中か
	public bool releaseFlag{get;set;}
	#endregion
	#region ブロック消しのパラメータ
	
	// 何個ブロック消し終わったか
	public int releaseFinish{get;set;}
	
	// 消さないといけないブロック数
	public int releaseTotal{get;set;}

	// ブロック消し待ち時間
	private float releaseWaitTime;
	
	#endregion
	#endregion
	#region 演出
	#region 連鎖
	#region 連鎖
	// 連鎖しているか
	public int comboCount{get;set;}
	// 連鎖が発生した時に呼ぶメソッド
	public List<CallMethod> comboFinishCallMethodList;
	#endregion
	#region リセット
	public int resetBlockCount{get;set;}
	#endregion
	#endregion
	#region ヒント表示
	// ヒント表示標識
	public UISprite hintMark;
	
	// ヒント表示の対象
	[HideInInspector]
	public Block hintBlockA,hintBlockB;
	
	// ヒント表示用時間計測
	private float hintTimer;
	
	// ヒント表示の条件を満たしているか
	private bool cantSameCheckFlag = true;
	
	// ヒント表示の条件を満たしているブロックリスト
	private List<Block> hintBlockAList = new List<Block>();
	private List<Block> hintBlockBList = new List<Block>();
	
	// ヒント表示をするまでの時間
	public float hintTime = 3.0f;
	#endregion
	#region 時間遅延
	#region 時間を遅くするのステータス
	#endregion
	#region 時間を遅くするパラメータ
	/// <summary>
	/// slowTime keeps the full length of the current slow-down for the gauge ratio, while slowTimer
	/// counts it down in scaled time.
	/// </summary>
	private float slowTime;
	private float slowTimer;
	private bool showSlowGauge;
	public ParticleSystem slowParticle;
	public UISprite slowTimeLogo;
	public GameObject slowGauge;
	private Vector3 defSlowGaugeScale;
	public GameObject slowUI;
	#endregion
	#endregion
	#region Moves+5
	public GameObject Moves5Left;
	#endregion
	#endregion
	#region 特殊処理
	#region 時間停止
	#region 時間停止のステータス
	
	// 動かしているか
	[HideInInspector]
	public bool stopFlag;
	#endregion
	#region 時間停止のパラメータ
	#endregion
	#endregion
	#endregion
	#region デバッグ
	public Type debugCreateType;
	#endregion

	// -------------------
	/// <summary>
	/// 起動時の処理
	/// </summary>
	// -------------------

	void Start () {

		// ブロック管理の具体的な処理を行う
		Init ();
	}

	// -------------------
	/// <summary>
	/// ブロック管理の具体的な処理
	/// </summary>
	// -------------------

	public void Init(){

		// ブロックの生成処理
		CreateBlocks();

		// 時間停止の初期化
		InitStop();

		// 交換の初期化
		InitSwap();
		
		// 判定の初期化
		InitJudge();
		
		// ブロック消しの初期化
		InitBlockRelease();
		
		// 連鎖の初期化
		InitCombo();

		// ヒント表示の初期化
		InitHint();

		// Every step here runs after CreateBlocks on purpose. InitBlockRelease sizes
		// typeReleaseCounts from blockAttributeList, so moving CreateBlocks later would leave that
		// list empty for BlockReleaseAndCreate. InitSlow records the gauge's inspector scale so
		// SlowStart can restore it.
		InitSlow();
	}
	
	/// <summary>
	/// Phases run in a fixed order each frame. UpdateCombo and UpdateHint act only when fallTotal,
	/// releaseTotal and swapTotal are all zero, so they follow whatever the earlier phases left
	/// pending.
	/// </summary>
	void Update () {

		// 外部に止められているなら保留
		if (stopFlag) {
			// Returning here pauses every phase, the slow-motion countdown included, while
			// Time.timeScale keeps whatever value it had.
			return;
		}

		// 交換の処理
		UpdateSwap();

		// 判定の処理
		UpdateJudge();

		// ブロック消しの処理
		UpdateBlockRelease();

		// 連鎖の処理
		UpdateCombo();
		
		// 3秒間何もできなかったらヒント表示
		UpdateHint();

		UpdateSlow();
	}

	// ---------------------
	/// <summary>
	/// ブロックの生成
	/// </summary>
	// ---------------------

	public void CreateBlocks(){
		
		// ブロック本体が指定されていない
		if( blockBase == null ){
			// Without the template there is nothing to clone, so creation stops before any
			// attribute or array work.
			Debug.LogError("blockBaseが指定されていません");
			return;
		}

		// Only logged; creation carries on.
		if (blockBase.sprite == null) {
			Debug.LogError("spriteが指定されていません");
		}

		// 初回のみ、ブロックの特徴のリストに値を入れ込む
		if (firstCreate) {

			// 色つきのブロックの特徴
			Block.Attribute attribute = new Block.Attribute ();
			// Index 0, Normal: one sprite and one particle material per colour, taken pairwise
			// from spriteNames and particleMaterials.
			for(int i=0;i<spriteNames.Count;i++)
			{
				attribute.spriteNames.Add(spriteNames[i]);
				attribute.particleMaterialList.Add(particleMaterials[i]);
			}
			blockAttributeList.Add (attribute);

			// 特殊消しブロックがくっついて出す処理で使うダミー
			// すぐ消える特性
			attribute = new Block.Attribute ();
			// Index 1, SameColorRelease: 5 on both axes is the run length that can create it.
			// Because attributes are tried in list order, it is considered before the line blocks'
			// threshold of 4.
			attribute.specialCreateSameY=5;
			attribute.specialCreateSameX=5;
			attribute.sameCheckFlag = false;
			// SwapSuccess accepts a swap with any of these types outright, skipping the match
			// test.
			attribute.swapPossibleTypeList.Add ((int)BlockManager.Type.Normal);
			attribute.swapPossibleTypeList.Add ((int)BlockManager.Type.AddTime);
			attribute.swapPossibleTypeList.Add ((int)BlockManager.Type.LineXRelease);
			attribute.swapPossibleTypeList.Add ((int)BlockManager.Type.LineYRelease);
			attribute.swapPossibleTypeList.Add ((int)BlockManager.Type.CrossRelease);
			attribute.swapPossibleTypeList.Add ((int)BlockManager.Type.Bomb);
			attribute.swapPossibleTypeList.Add ((int)BlockManager.Type.SameColorRelease);
			// This class only fills these partner-type groups; it never reads them itself.
			attribute.swapReleaseTypeSameColorList.Add((int)BlockManager.Type.Normal);
			attribute.swapReleaseTypeSameColorList.Add((int)BlockManager.Type.AddTime);
			attribute.swapReleaseTypeSameColorLineReleaseList.Add((int)BlockManager.Type.LineXRelease);
			attribute.swapReleaseTypeSameColorLineReleaseList.Add((int)BlockManager.Type.LineYRelease);
			attribute.swapReleaseTypeSameColorLineReleaseList.Add((int)BlockManager.Type.CrossRelease);
			attribute.swapReleaseTypeDoubleSameColorReleaseList.Add((int)BlockManager.Type.Bomb);
			attribute.swapReleaseTypeAllReleaseList.Add((int)BlockManager.Type.SameColorRelease);
			attribute.bonusParticleMaterialList.Add(sameColorReleaseParticeMaterial);
			
			attribute.spriteNames.Add(spriteNameSameColorRelease);
			attribute.particleMaterialList.Add(sameColorReleaseParticeMaterial);
			blockAttributeList.Add (attribute);
			
			// 特殊消しブロックがくっついて出す処理で使うダミーの色データ消さないver
			// すぐ消える特性
			attribute = new Block.Attribute ();
			// Index 2, AutoReleaseSameColorRelease: autoRelease makes Judge start its release on
			// the next judge, without waiting for a match.
			attribute.sameColorReleaseFlag = true;
			attribute.sameCheckFlag = false;
			attribute.autoRelease = true;
			attribute.bonusParticleMaterialList.Add(sameColorReleaseParticeMaterial);

			attribute.spriteNames.Add(spriteNameSameColorRelease);
			attribute.particleMaterialList.Add(sameColorReleaseParticeMaterial);
			blockAttributeList.Add (attribute);

			// 特殊消しブロックがくっついて出す処理で使うダミー
			// すぐ消える特性
			attribute = new Block.Attribute ();
			// Index 3, Bomb: specialCreateCross makes BlockReleaseStartY turn a cell into this
			// type where a vertical run crosses a cell already marked by a horizontal run.
			attribute.specialCreateCross=true;
			attribute.nineReleaseFlag = true;
			// When a bomb is released, it is replaced in place by AutoReleaseBomb instead of
			// falling away, and Judge then releases that one automatically.
			attribute.releaseChangeType.Add((int)BlockManager.Type.AutoReleaseBomb);
			attribute.swapPossibleTypeList.Add ((int)BlockManager.Type.LineXRelease);
			attribute.swapPossibleTypeList.Add ((int)BlockManager.Type.LineYRelease);
			attribute.swapPossibleTypeList.Add ((int)BlockManager.Type.Bomb);
			attribute.swapReleaseTypeNineCrossReleaseList.Add((int)BlockManager.Type.LineXRelease);
			attribute.swapReleaseTypeNineCrossReleaseList.Add((int)BlockManager.Type.LineYRelease);
			attribute.swapReleaseTypeNineBombList.Add((int)BlockManager.Type.Bomb);
			attribute.onSpriteName = onSpriteNameBomb;
			for(int i=0;i<spriteNames.Count;i++)
			{
				attribute.spriteNames.Add(spriteNames[i]);
				attribute.particleMaterialList.Add(particleMaterials[i]);
			}
			blockAttributeList.Add (attribute);

			// すぐはじけるタイプのボムブロック
			// すぐ消える特性
			attribute = new Block.Attribute ();
			// Index 4, AutoReleaseBomb: nine-release flag, fired by the autoRelease pass in Judge.
			attribute.nineReleaseFlag = true;
			attribute.autoRelease = true;
			attribute.onSpriteName = onSpriteNameBomb;
			for(int i=0;i<spriteNames.Count;i++)
			{
				attribute.spriteNames.Add(spriteNames[i]);
				attribute.particleMaterialList.Add(particleMaterials[i]);
				attribute.bonusParticleMaterialList.Add(particleMaterials[i]);
			}
			blockAttributeList.Add (attribute);
			
			// Yが4つきの時出す特殊ブロック
			attribute = new Block.Attribute ();

			// Index 5, LineXRelease: threshold set on the vertical run count (specialCreateSameY),
			// flagged for a horizontal line release.
			attribute.onSpriteScale = new Vector3(161, 85, 1);
			attribute.specialCreateSameY=4;
			attribute.lineXReleaseFlag=true;
			attribute.swapPossibleTypeList.Add ((int)BlockManager.Type.LineXRelease);
			attribute.swapPossibleTypeList.Add ((int)BlockManager.Type.LineYRelease);
			attribute.swapReleaseTypeCrossReleaseList.Add((int)BlockManager.Type.LineXRelease);
			attribute.swapReleaseTypeCrossReleaseList.Add((int)BlockManager.Type.LineYRelease);
			attribute.onSpriteName = onSpriteNameLineXRelease;

			for(int i=0;i<spriteNames.Count;i++)
			{
				attribute.spriteNames.Add(spriteNames[i]);
				attribute.particleMaterialList.Add(particleMaterials[i]);
			}
			blockAttributeList.Add (attribute);
			
			// Xが4つきの時出す特殊ブロック
			attribute = new Block.Attribute ();
			// Index 6, LineYRelease: the mirror case, with its threshold on horizontal runs and
			// flagged for a vertical line release.
			attribute.onSpriteScale = new Vector3(85, 161, 1);
			attribute.specialCreateSameX=4;
			attribute.lineYReleaseFlag=true;
			attribute.swapPossibleTypeList.Add ((int)BlockManager.Type.LineYRelease);
			attribute.swapReleaseTypeCrossReleaseList.Add((int)BlockManager.Type.LineYRelease);
			attribute.onSpriteName = onSpriteNameLineYRelease;

			for(int i=0;i<spriteNames.Count;i++)
			{
				attribute.spriteNames.Add(spriteNames[i]);
				attribute.particleMaterialList.Add(particleMaterials[i]);
			}
			blockAttributeList.Add (attribute);
			
			// すぐはじけるタイプの特殊ブロック
			attribute = new Block.Attribute ();
			// Index 7, and index 8 below: the auto-release forms of the two line blocks, with a
			// bonus particle material per colour.
			attribute.onSpriteScale = new Vector3(161, 85, 1);
			attribute.lineXReleaseFlag=true;
			attribute.autoRelease=true;
			attribute.onSpriteName = onSpriteNameLineXRelease;
			for(int i=0;i<spriteNames.Count;i++)
			{
				attribute.spriteNames.Add(spriteNames[i]);
				attribute.particleMaterialList.Add(particleMaterials[i]);
				attribute.bonusParticleMaterialList.Add(particleMaterials[i]);
			}
			blockAttributeList.Add (attribute);
			
			// すぐはじけるタイプの特殊ブロック
			attribute = new Block.Attribute ();
			attribute.onSpriteScale = new Vector3(85, 161, 1);
			attribute.lineYReleaseFlag=true;
			attribute.autoRelease=true;
			attribute.onSpriteName = onSpriteNameLineYRelease;
			for(int i=0;i<spriteNames.Count;i++)
			{
				attribute.spriteNames.Add(spriteNames[i]);
				attribute.particleMaterialList.Add(particleMaterials[i]);
				attribute.bonusParticleMaterialList.Add(particleMaterials[i]);
			}
			blockAttributeList.Add (attribute);
			
			// クロスブロック
			attribute = new Block.Attribute ();
			// Index 9, CrossRelease: both line flags set.
			attribute.onSpriteScale = new Vector3(161, 161, 1);
			attribute.lineXReleaseFlag=true;
			attribute.lineYReleaseFlag=true;
			attribute.onSpriteName = onSpriteNameCrossRelease;

			for(int i=0;i<spriteNames.Count;i++)
			{
				attribute.spriteNames.Add(spriteNames[i]);
				attribute.particleMaterialList.Add(particleMaterials[i]);
			}
			blockAttributeList.Add (attribute);

			// すぐはじけるクロスブロック
			attribute = new Block.Attribute ();
			// Index 10: the auto-release form of CrossRelease.
			attribute.onSpriteScale = new Vector3(161, 161, 1);
			attribute.lineXReleaseFlag=true;
			attribute.lineYReleaseFlag=true;
			attribute.autoRelease=true;
			attribute.onSpriteName = onSpriteNameCrossRelease;
			for(int i=0;i<spriteNames.Count;i++)
			{
				attribute.spriteNames.Add(spriteNames[i]);
				attribute.particleMaterialList.Add(particleMaterials[i]);
				attribute.bonusParticleMaterialList.Add(particleMaterials[i]);
			}
			blockAttributeList.Add (attribute);

			// 時間追加
			attribute = new Block.Attribute ();

			// Index 11, AddTime: the inspector probability goes into autoCreateProbability.
			// Clearing it sends AddTimeBlockBonus to this GameObject through CallMethod.
			attribute.autoCreateProbability = addTimeBlockProbability;
			attribute.releaseFinishMethodList.Add(new CallMethod(gameObject,"AddTimeBlockBonus",""));
			attribute.onSpriteName = spriteNameAddTime;
			for(int i=0;i<spriteNames.Count;i++)
			{
				attribute.spriteNames.Add(spriteNames[i]);
				attribute.particleMaterialList.Add(particleMaterials[i]);
			}
			blockAttributeList.Add (attribute);

			// ステージクリアブロック
			attribute = new Block.Attribute ();
			
			// Index 12, Clear: excluded from matching and not releasable. Its three sprite names
			// make the colour re-roll in the grid loop leave it alone.
			attribute.clearBlockFlag=true;
			attribute.sameCheckFlag = false;
			attribute.releasePossible = false;
			for(int i=0;i<spriteNamesClearBlock.Count;i++)
			{
				attribute.spriteNames.Add(spriteNamesClearBlock[i]);
			}
			
			blockAttributeList.Add (attribute);
		
			// 隣接ブロック
			attribute = new Block.Attribute ();
			
			// Index 13, Hinder: fixed in place and unswappable, and damaged only when a neighbour
			// is released (sideReleaseFlag).
			attribute.sameCheckFlag = false;
			attribute.fallFlag = false;
			attribute.swapPossible = false;
			attribute.sideReleaseFlag=true;
			attribute.spriteNames.Add(spriteNameHinderBlock);
			attribute.explosionMaterial = hinderExplosionMaterial;
			blockAttributeList.Add (attribute);
			
			// 隣接ブロック2
			// すぐ消える特性
			attribute = new Block.Attribute ();
			
			// Index 14, Hinder2: on release it becomes a Hinder in place rather than disappearing.
			attribute.sameCheckFlag = false;
			attribute.fallFlag = false;
			attribute.swapPossible = false;
			attribute.releaseChangeType.Add((int)BlockManager.Type.Hinder);
			attribute.sideReleaseFlag=true;
			attribute.spriteNames.Add(spriteNameHinderBlock2);
			attribute.explosionMaterial = hinder2ExplosionMaterial;
			blockAttributeList.Add (attribute);
			
			// 空のブロック
			attribute = new Block.Attribute ();
			
			// Index 15, Empty: a hole that falling blocks pass over (throughFlag); UpdateJudge and
			// ReleaseFinish refill it.
			attribute.emptyFlag = true;
			attribute.throughFlag = true;
			attribute.sameCheckFlag = false;
			attribute.fallFlag = false;
			attribute.swapPossible = false;
			blockAttributeList.Add (attribute);
			
			// ロックのブロック
			attribute = new Block.Attribute ();
			
			// Index 16, Lock: coloured but fixed and unswappable.
			attribute.fallFlag = false;
			attribute.swapPossible = false;
			// A released lock becomes a plain colored block.
			attribute.releaseChangeType.Add((int)BlockManager.Type.Normal);
			attribute.onSpriteName = spriteNameLockBlock;
			attribute.explosionMaterial = lockExplosionMaterial;
			for(int i=0;i<spriteNames.Count;i++)
			{
				attribute.spriteNames.Add(spriteNames[i]);
			}
			blockAttributeList.Add (attribute);
			
			// 見えないブロック
			attribute = new Block.Attribute ();
			
			// Index 17, Hide: not matchable, releasable, fallable or swappable; falling blocks
			// pass over it.
			attribute.sameCheckFlag = false;
			attribute.releasePossible = false;
			attribute.fallFlag = false;
			attribute.swapPossible = false;
			attribute.onSpriteName = spriteNameHideBlock;
			attribute.throughFlag = true;
			blockAttributeList.Add (attribute);
			
			// 壁
			attribute = new Block.Attribute ();
			
			// Index 18, Wall: like Hide but without a background tile.
			attribute.sameCheckFlag = false;
			attribute.releasePossible = false;
			attribute.fallFlag = false;
			attribute.swapPossible = false;
			attribute.backgroundUse = false;
			attribute.throughFlag = true;
			
			blockAttributeList.Add (attribute);
			
			// ボックス
			attribute = new Block.Attribute ();
			
			// Index 19, SameColorReleaseBox: a side-released box that becomes a SameColorRelease
			// block in place.
			attribute.fallFlag = false;
			attribute.swapPossible = false;
			attribute.sameCheckFlag = false;
			attribute.sideReleaseFlag=true;
			attribute.releaseChangeType.Add((int)BlockManager.Type.SameColorRelease);
			attribute.onSpriteName = spriteNameBox;
			attribute.explosionMaterial = boxExplosionMaterial;
			attribute.spriteNames.Add(spriteNameSameColorRelease);
			blockAttributeList.Add (attribute);
			
			// ボスキャラA
			attribute = new Block.Attribute ();
			
			// Index 20, Enemy1: autoMoveFlag makes UpdateCombo step it to a random neighbour after
			// each chain, and enemyFlag counts it in enemyTotal.
			attribute.autoMoveFlag=true;
			attribute.sameCheckFlag = false;
			attribute.swapPossible = false;
			attribute.sideReleaseFlag=true;
			attribute.spriteNames.Add(spriteNameAutoMoveBlock);
			attribute.particleMaterialList.Add(autoMoveBlockExplosionMaterial);
			attribute.enemyFlag = true;
			blockAttributeList.Add (attribute);
			
			// ランダムになれるボックス
			attribute = new Block.Attribute ();
			
			// Index 21, RandomBox: side-released, then replaced in place by one of the six listed
			// types, chosen uniformly in BlockReleaseAndCreate.
			attribute.fallFlag = false;
			attribute.swapPossible = false;
			attribute.sameCheckFlag = false;
			attribute.sideReleaseFlag=true;
			attribute.releaseChangeType.Add((int)BlockManager.Type.SameColorRelease);
			attribute.releaseChangeType.Add((int)BlockManager.Type.Bomb);
			attribute.releaseChangeType.Add((int)BlockManager.Type.CrossRelease);
			attribute.releaseChangeType.Add((int)BlockManager.Type.Enemy1);
			attribute.releaseChangeType.Add((int)BlockManager.Type.Hinder2);
			attribute.releaseChangeType.Add((int)BlockManager.Type.Lock);
			attribute.spriteNames.Add(spriteNameRandomBox);
			
			attribute.particleMaterialList.Add(sameColorReleaseParticeMaterial);
			blockAttributeList.Add (attribute);
			
			// 時間食され君
			attribute = new Block.Attribute ();
			
			// Index 22, Slow: swapPossibleAllFlag lets it swap with any swappable block; it
			// carries a slowTime of 2 and a slowScale of 0.2.
			attribute.sameCheckFlag = false;
			attribute.slowTime=2.0f;
			attribute.slowScale=0.2f;
			attribute.swapPossibleAllFlag=true;
			attribute.swapReleaseFlag=true;
			attribute.spriteNames.Add(spriteNameSlowBlock);
			attribute.bigParticleMaterialList.Add(slowBlockExplosionMaterial);
			
			blockAttributeList.Add (attribute);

			// 隣接消しブロック(特殊ブロック)
			attribute = new Block.Attribute ();
			
			// Index 23, SpecialBlockToHinder: a non-empty specialBlockToHinderList makes
			// ReleaseFinish postpone its release to the next round instead of taking a life.
			attribute.sameCheckFlag = false;
			attribute.sideReleaseFlag=true;
			attribute.spriteNames.Add(spriteNameSpecialBlockToHinder);
			attribute.specialBlockToHinderList.Add((int)BlockManager.Type.LineXRelease);
			attribute.specialBlockToHinderList.Add((int)BlockManager.Type.LineYRelease);
			attribute.specialBlockToHinderList.Add((int)BlockManager.Type.CrossRelease);
			attribute.specialBlockToHinderList.Add((int)BlockManager.Type.Bomb);
			attribute.specialBlockToHinderList.Add((int)BlockManager.Type.SameColorRelease);
			attribute.specialBlockToHinderList.Add((int)BlockManager.Type.SameColorReleaseBox);
			attribute.specialBlockToHinderList.Add((int)BlockManager.Type.Slow);
			blockAttributeList.Add (attribute);

			// 色が変わるブロック
			attribute = new Block.Attribute ();
			
			// Index 24, AutoColorChangeBlock: UpdateCombo recolours it after each chain. One bonus
			// material per colour keeps the lookup by blockColor in range.
			attribute.autoColorChangeFlag=true;
			for(int i=0;i<spriteNames.Count;i++)
			{
				attribute.spriteNames.Add(spriteNames[i]);
				attribute.particleMaterialList.Add(particleMaterials[i]);
				attribute.bonusParticleMaterialList.Add(autoColorChangeBlockExplosionMaterial);
			}
			blockAttributeList.Add (attribute);

			// ボスキャラB
			attribute = new Block.Attribute ();
			
			// Index 25, Enemy2: swaps with a random board cell after each chain; its attribute
			// lifePoint is 2.
			attribute.autoLongSwapFlag=true;
			attribute.swapPossible = false;
			attribute.sideReleaseFlag=true;
			attribute.sameCheckFlag = false;
			attribute.spriteNames.Add(spriteNameAutoLongSwapBlock);
			attribute.particleMaterialList.Add(autoLongSwapBlockExplosionMaterial);
			attribute.explosionMaterial=autoLongSwapBlockExplosionMaterial;
			attribute.lifePoint = 2;
			attribute.enemyFlag=true;

			blockAttributeList.Add (attribute);

			// 大きいボスキャラ
			attribute = new Block.Attribute ();
			// Index 26, Enemy1_Boss: a larger Enemy1 with attribute lifePoint 5.
			attribute.spriteScale = specialBlockScale2;
			attribute.autoMoveFlag=true;
			attribute.sameCheckFlag = false;
			attribute.swapPossible = false;
			attribute.sideReleaseFlag=true;
			attribute.spriteNames.Add(spriteNameAutoMoveBlock);
			attribute.particleMaterialList.Add(autoMoveBlockExplosionMaterial);
			attribute.lifePoint = 5;
			attribute.enemyFlag=true;

			blockAttributeList.Add (attribute);

			// 大きいボスキャラB
			attribute = new Block.Attribute ();
			// Index 27, Enemy2_Boss: a larger Enemy2 with attribute lifePoint 10.
			attribute.spriteScale = specialBlockScale2;
			attribute.autoLongSwapFlag=true;
			attribute.swapPossible = false;
			attribute.sideReleaseFlag=true;
			attribute.sameCheckFlag = false;
			attribute.spriteNames.Add(spriteNameAutoLongSwapBlock);
			attribute.particleMaterialList.Add(autoLongSwapBlockExplosionMaterial);
			attribute.explosionMaterial=autoLongSwapBlockExplosionMaterial;
			attribute.lifePoint = 10;
			attribute.enemyFlag=true;
			
			blockAttributeList.Add (attribute);

		}
		
		// ステージのデータを貰う
		int stageNumber = WorldManager.GetStageNumber ();
		// Allocated only once; later calls reuse the same Block objects and only reset their
		// state.
		if (blocks == null) {
			
			// ブロックの配置状態を番号で管理する
			blocks = new Block[blockTotalY,blockTotalX];
		}
		// stageNumber is 1-based and the stage data rows 0-based. -1 means no stage, and the
		// board stays all random.
		if (stageNumber != -1 && firstCreate) {
			// 色は指定されたcolorの分だけ
			blockColorTotal = int.Parse( WorldManager.GetStageData(stageNumber-1, StageData.DataOffset.ColorTotal) );
			
			// ステージクリアブロック
			plateTotal=0;
			// Exist counters restart at zero here and are raised again as the layout places clear
			// blocks below.
			clearBlockAExist=0;
			clearBlockBExist=0;
			clearBlockCExist=0;
			clearBlockExist=0;
			clearBlockATotal = int.Parse( WorldManager.GetStageData(stageNumber-1, StageData.DataOffset.ClearBlockATotal) );
			clearBlockBTotal = int.Parse( WorldManager.GetStageData(stageNumber-1, StageData.DataOffset.ClearBlockBTotal) );
			clearBlockCTotal = int.Parse( WorldManager.GetStageData(stageNumber-1, StageData.DataOffset.ClearBlockCTotal) );
			clearBlockExistMax = int.Parse(WorldManager.GetStageData(stageNumber-1, StageData.DataOffset.ClearBlockExistMax));
			// A stage that asks for clear blocks but gives no positive cap still allows one on the
			// board at a time.
			if((clearBlockATotal>0 || clearBlockBTotal>0 || clearBlockCTotal>0) && clearBlockExistMax <= 0){
				clearBlockExistMax=1;
			}

			// ボスキャラの数
			enemyTotal=0;
		}


		// Cells are visited row by row, left to right, so when a cell's colour is rolled, its left
		// and upper neighbours already have theirs. That is why the re-roll checks only those two
		// directions.
		for (int y = 0; y < blockTotalY; y++) {
			for (int x = 0; x < blockTotalX; x++) {
				
				// ブロックの配置状態を番号で管理する
				if (blocks [y, x] == null) {
					// New cells are clones of blockBase under the same parent, named by row and
					// column.
					blocks [y,x] = ((GameObject)Instantiate (blockBase.gameObject)).GetComponent<Block> ();
					blocks [y,x].transform.parent = blockBase.transform.parent;
					blocks [y,x].name = "Block" + y + "_" + x;
				}
				// Positions are offsets from blockBase: each column moves right by blockOffsetX
				// and each row moves down by blockOffsetY, so row 0 is the top row.
				Vector3 pos = blocks [y,x].transform.localPosition;
				pos.x = blockBase.transform.localPosition.x + blockOffsetX * x;
				pos.y = blockBase.transform.localPosition.y - blockOffsetY * y;
				blocks [y,x].transform.localPosition = pos;
				blocks [y, x].transform.localScale = blockBase.transform.localScale;
				blocks [y, x].sprite.transform.localEulerAngles = Vector3.zero;
				blocks [y, x].releaseFlag = false;
				blocks [y, x].status = Block.Status.Wait;
				blocks [y,x].indexX = x;
				blocks [y,x].indexY = y;
				blocks [y, x].blockPos = Vector3.zero;
				// Only the first build resets types; later builds keep each cell's current type.
				if( firstCreate ) blocks [y,x].SetType((int)BlockManager.Type.Normal);
				int idx = 0;
				// Keeps rolling until no run of blockReleaseCount forms to the left or above,
				// giving up with a log after about 100 tries.
				while (true) {
					if (idx > 100) {
						Debug.Log("error");
						break;
					}
					idx++;
					
					// 特殊ブロックは色がないため
					if (blockAttributeList[blocks [y,x].type].spriteNames.Count <= 3) {
						break;
					}
					
					// 色を番号でランダムに決める
					int rand = blockAttributeList[blocks [y,x].type].spriteNames.Count;
					if(rand > blockColorTotal){
						rand = blockColorTotal;
					}
					blocks [y,x].ChangeBlockColor (Random.Range (0, rand));
					bool releaseFlag = false;
					// Walks left while colours match, and reaching i = blockReleaseCount - 1
					// forces a re-roll. With the default 5, equal colours at x-1 to x-4 trigger
					// it. At x = 3 the walk runs off the edge before i = 4, so the roll stands.
					for (int i = 1; i < blockReleaseCount; i++) {
						if(x - i >= 0){
							if(blocks [y,x].blockColor == blocks [y,x - i].blockColor){
								if(i >= blockReleaseCount - 1){
									releaseFlag = true;
									break;
								}
							}
							else{
								break;
							}
						}
					}
					if (releaseFlag) {
						continue;
					}
					// The same test upward along the column.
					for (int i = 1; i < blockReleaseCount; i++) {
						if(y - i >= 0){
							if(blocks [y,x].blockColor == blocks [y - i,x].blockColor){
								if(i >= blockReleaseCount - 1){
									releaseFlag = true;
									break;
								}
							}
							else{
								break;
							}
						}
					}
					if (releaseFlag) {
						continue;
					}
					break;
				}
				if (stageNumber != -1 && firstCreate) {
					
					// ブロックの配置状態を番号で管理する
					char stageDataChar = WorldManager.GetStageData(stageNumber-1, StageData.DataOffset.Layout)[x + y * blockTotalX];
					// '0' to '2' give a plate life of 0 to 2 under an ordinary block; only
					// positive lives count toward plateTotal.
					if (stageDataChar >= '0' && stageDataChar <= '2') {
						int life=stageDataChar-'0';
						blocks [y,x].SetPlateLife(life);
						if(life >0){
							plateTotal++;
						}
					}else if (stageDataChar == 'a' || stageDataChar == 'b' || stageDataChar == 'c') {
						// 'a' to 'c' place a clear block of colour 0 to 2.
						int color = stageDataChar - 'a';
						
						blocks [y,x].ChangeBlockColor (color);
						blocks [y ,x].SetType((int)BlockManager.Type.Clear);
						// Clear blocks laid out in the data are added on top of the A/B/C totals
						// read above, and are also counted as already on the board.
						switch(stageDataChar){
						case 'a':
							clearBlockATotal++;
							clearBlockAExist++;
							break;
						case 'b':
							clearBlockBTotal++;
							clearBlockBExist++;
							break;
						case 'c':
							clearBlockCTotal++;
							clearBlockCExist++;
							break;
						}
						clearBlockExist++;
					}else if (stageDataChar == '3' || stageDataChar == '4' || stageDataChar == '5') {
						int life=stageDataChar-'3';
						blocks [y,x].SetPlateLife(life);
						if(life >0){
							plateTotal++;
							
						}
						blocks [y ,x].SetType((int)BlockManager.Type.Hinder);
					}else if (stageDataChar == 'd' || stageDataChar == 'e' || stageDataChar == 'f') {
						int life=stageDataChar-'d';
						blocks [y,x].SetPlateLife(life);
						if(life >0){
							plateTotal++;
						}
						blocks [y ,x].SetType((int)BlockManager.Type.Hinder2);
					}else if (stageDataChar == '6' || stageDataChar == '7' || stageDataChar == '8') {
						int life=stageDataChar-'6';
						blocks [y,x].SetPlateLife(life);
						if(life >0){
							plateTotal++;
						}
						blocks [y ,x].SetType((int)BlockManager.Type.Lock);
					}else {
						// The remaining codes map one character to one type; any other character
						// leaves the cell Normal.
						switch(stageDataChar){
						case '*':
							blocks [y ,x].SetType((int)BlockManager.Type.Hide);
							break;
						case 'g':
							blocks [y ,x].SetType((int)BlockManager.Type.Wall);
							break;
						case 'h':
							blocks [y ,x].SetType((int)BlockManager.Type.SameColorReleaseBox);
							break;
						case 'i':
							blocks [y ,x].SetType((int)BlockManager.Type.Enemy1);
							break;
						case 'j':
							blocks [y ,x].SetType((int)BlockManager.Type.RandomBox);
							break;
						case 'k':
							blocks [y ,x].SetType((int)BlockManager.Type.Slow);
							break;
						case 'l':
							blocks [y ,x].SetType((int)BlockManager.Type.SpecialBlockToHinder);
							break;
						case 'm':
							blocks [y ,x].SetType((int)BlockManager.Type.AutoColorChangeBlock);
							break;
						case 'n':
							blocks [y ,x].SetType((int)BlockManager.Type.Enemy2);
							break;
						case 'o':
							blocks [y ,x].SetType((int)BlockManager.Type.Enemy1_Boss);
							bossFlag=true;
							break;
						case 'p':
							blocks [y ,x].SetType((int)BlockManager.Type.Enemy2_Boss);
							bossFlag=true;
							break;
						case ' ':
							blocks [y,x].SetType((int)BlockManager.Type.Empty);
							break;
						}
						
					}
					// enemyTotal counts every placed type whose attribute has enemyFlag, which is
					// set on the four enemy types.
					if( blockAttributeList[blocks [y,x].type].enemyFlag){
						enemyTotal++;
					}
				}
				
				// 背景のブロックに色を入れる
				blocks [y,x].background.transform.FindChild("Background").GetComponent<UISprite> ().spriteName
					= ( (x + y % 2) % 2 == 0 ) ? "bg_block" : "bg_block_2";
			}
		}

		// デフォルトは消す
		blockBase.gameObject.SetActive (false);

		// 最初に特殊ブロックをくっつけておく
		for(int i=0;i<startCreateBlocks.Count;i++){
			// Up to 1000 random picks look for a Normal cell. If none turns up, the type is
			// skipped and its point is not spent.
			for(int roop=0;roop<1000;roop++){
				int x2 = Random.Range(0,blockTotalX); 
				int y2 = Random.Range(0,blockTotalY); 
				if(blocks [y2,x2].type != (int)Type.Normal){
					continue;
				}
				blocks [y2,x2].SetType((int)startCreateBlocks[i]);
				
				// Each placed booster spends one matching point in the save data; other types cost
				// nothing here.
				switch(startCreateBlocks[i]){
				case Type.SameColorRelease:
					SaveData.instance.data.rainbowPoint--;
					break;
				case Type.Slow:
					SaveData.instance.data.slowPoint--;
					break;
				case Type.Bomb:
					SaveData.instance.data.bombPoint--;
					break;
				case Type.CrossRelease:
					SaveData.instance.data.crossPoint--;
					break;
				}
				
				break;
			}
		}
		startCreateBlocks.Clear();


		// 初回作成時でないことを保存しておく
		firstCreate = false;
	}
	#region 時間追加ブロック
	/// <summary>
	/// Called by name through the AddTime attribute's CallMethod when such a block is cleared; adds
	/// addTimeBlockBonus (20 by default) to the time gauge.
	/// </summary>
	public void AddTimeBlockBonus(){
		timeGauge.AddTime(addTimeBlockBonus);
	}
	#endregion

	// ---------------------
	/// <summary>
	/// 交換の初期化
	/// </summary>
	// ---------------------

	private void InitSwap()
	{
		// Only the current selection is cleared; the Prev references used to place special blocks
		// stay.
		catchBlock      = null;
		swapBlock       = null;
	}

	// ---------------------
	/// <summary>
	/// 交換の処理
	/// </summary>
	// ---------------------

	private void UpdateSwap()
	{
		// catchCurve advances 0.1 per frame and wraps from π to -π, about 63 frames per cycle. Its
		// sine drives the pulsing of the caught block here and of the hint pair in UpdateHint.
		catchCurve = (catchCurve<Mathf.PI) ? catchCurve + 0.1f : -Mathf.PI;
		float sin = Mathf.Sin(catchCurve);
		if(Input.GetMouseButtonDown(0))
		{
			Catch();
		}
		if(catchBlock != null){
			// Pulses between 0.75 and 1.25 times the type's sprite scale.
			catchBlock.sprite.transform.localScale =blockAttributeList[catchBlock.type].spriteScale * (1 + sin * 0.25f);
			// Runs while dragging, or when a tap on a neighbour has just set swapBlock.
			if(Input.GetMouseButton(0)||swapBlock != null){
				SwapJudge();
			}
		}
	}

	// --------------------
	/// <summary>
	/// ドラッグで選んだブロックを掴む
	/// </summary>
	// --------------------

	private void Catch()
	{
		// マウスのポジションを入れる
		Vector3 catchPoint = Input.mousePosition;
		
		// 1番近いブロックを入れる
		float distance = 1000000.0f;
		// Finds the cell whose centre is nearest the pointer in screen space by testing every
		// cell.
		Block		min = null;
		
		// ブロックの数だけ回す
		for (int i = 0; i < blockTotalX; i++) {
			for (int j = 0; j < blockTotalY; j++) {
				
				// 掴んだ場所との距離を出す
				float current = Vector2.Distance (eyeCamera.WorldToScreenPoint (blocks [j,i].transform.position), catchPoint);
				
				// 1番近いとこを出す
				if (current < distance) {
					distance = current;
					min = blocks [j,i];
				}
			}
		}

		// 掴めないブロックなら処理しない
		if (!blockAttributeList [min.type].swapPossible) {
			// Tapping an unswappable cell leaves any earlier selection as it was.
			return;
		}
		
		// もし、1回掴んだ状態なら
		if (catchBlock != null) {
			// 1個前に掴んだブロックのポジションと
			// 今回掴んだブロックのポジションが
			// 隣接しているかを調べる
			int diff = Mathf.Abs (min.indexX - catchBlock.indexX) + Mathf.Abs (min.indexY - catchBlock.indexY);
			// Manhattan distance in grid cells. 0 is the held block itself, and 1 is an orthogonal
			// neighbour that becomes the target of a tap-tap swap. Anything farther starts a new
			// selection.
			if (diff <= 1) {
				// 同じブロックなら処理しない
				if(diff == 0){
					return;
				}
				// 隣接していたら交換予定ブロックへ
				swapBlock = min;
				return;
			}else{
				// Restores the old selection's size before the new one replaces it.
				catchBlock.sprite.transform.localScale = blockAttributeList[catchBlock.type].spriteScale;
			}
		}
		
		//掴んだ位置と、掴んだブロックを記録
		catchPos = catchPoint;
		// The catch is dropped if the block is animating or being released, or if the pointer is
		// more than blockOffsetX screen pixels from its centre.
		catchBlock = min;

		// もしアニメーション中か消える状態か、離れすぎていたら
		if ( catchBlock.status != Block.Status.Wait || catchBlock.releaseFlag || distance > blockOffsetX) {

			// 掴まないことにする
			catchBlock = null;
		}
	}

	// --------------------
	/// <summary>
	/// 交換できるブロックを見つける
	/// </summary>
	// --------------------

	private void SwapJudge()
	{
		// 盤面の外に交換しようとしたか
		bool outOfRangeFlag = false;
		// With no target from a tap, the drag direction picks one once the pointer has moved
		// nearest to another cell.
		if(swapBlock == null){
			// 現在のマウスの位置を掴む
			Vector3 movePoint = Input.mousePosition;
			
			// 最も近いブロックを見つける
			float distance = 1000000.0f;
			Block		min = null;
			
			// ブロックの数だけ回す
			for(int i = 0;i < blockTotalX;i++)
			{
				for(int j = 0;j < blockTotalY;j++)
				{
					// 掴んだ位置とブロックの距離比べる
					float current = Vector2.Distance(eyeCamera.WorldToScreenPoint(blocks[j,i].transform.position ), movePoint);
					
					// また近いぞ
					if(current < distance)
					{
						
						// ブロックの距離をminとみなす
						distance = current;
						
						// そしてブロックも
						min = blocks[j,i];
					}
				}
			}
			
			// もし探したブロックが掴んでいるブロックだったら退避
			if(min != null && min.indexX == catchBlock.indexX && min.indexY == catchBlock.indexY){
				// Still over the held block: keep waiting for more drag.
				return;
			}
			
			// 掴んでる最中に掴んだポジションと現在のポジションを差比べる
			Vector3 direction = Input.mousePosition-catchPos;
			
			// The dominant axis of the drag decides; a drag of (30, -10) pixels picks the
			// right-hand neighbour.
			if(Mathf.Abs(direction.x) > Mathf.Abs(direction.y)){
				if(direction.x < 0){					
					if(catchBlock.indexX -1 < 0){
						outOfRangeFlag = true;
					}else{
						swapBlock = blocks[catchBlock.indexY,catchBlock.indexX -1];
					}
				}else{					
					if(catchBlock.indexX +1 >= blockTotalX){
						outOfRangeFlag = true;
					}else{
						swapBlock = blocks[catchBlock.indexY,catchBlock.indexX +1];
					}
				}
			}else{
				// Screen y grows upward while row indices grow downward, so an upward drag picks
				// row indexY - 1.
				if(direction.y > 0){					
					if(catchBlock.indexY -1 < 0){
						outOfRangeFlag = true;
					}else{
						swapBlock = blocks[catchBlock.indexY -1,catchBlock.indexX];
					}
				}else{					
					if(catchBlock.indexY +1 >= blockTotalY){
						outOfRangeFlag = true;
					}else{
						swapBlock = blocks[catchBlock.indexY +1,catchBlock.indexX];
					}
				}
			}
		}

		// A drag off the board edge skips the swap but still drops the selection below.
		if(!outOfRangeFlag){
			// ブロック消しの最中なら退避
			if(releaseFlag){
				// While a release is in progress, the selection is kept and the swap is tried
				// again on a later frame.
				return;
			}
		
			// 消れる状態じゃなかったら退避
			if( swapBlock.releaseFlag || swapBlock.status != Block.Status.Wait || catchBlock.releaseFlag || catchBlock.status != Block.Status.Wait ){
			}else {
				// もし交換できるブロックじゃなかったら退避
				if (!blockAttributeList [swapBlock.type].swapPossible) {
					// Here too the selection stays and nothing is swapped.
					return;
				}
				// On success, the contents are exchanged at once, so the board data is final while
				// the animations play; the callbacks then run in list order.
				bool successFlag = SwapSuccess(catchBlock,swapBlock);
				if(successFlag){
					
					// 交換処理実行
					BlockSwap (catchBlock, swapBlock);

					for (int i=0; i<swapSuccessCallMethodList.Count; i++) {
						swapSuccessCallMethodList[i].Send();
					}
				}
				
				
				// はれて交換処理へ
				catchBlock.SwapStart (swapBlock,successFlag);
				swapBlock.SwapStart (catchBlock,successFlag);
			}
		}
		
		// The Prev references remember this pair so BlockReleaseStartX and BlockReleaseStartY can
		// put a newly made special block where the player swapped.
		catchBlock.sprite.transform.localScale = blockAttributeList [catchBlock.type].spriteScale;
		catchBlockPrev = catchBlock;
		catchBlock = null;
		swapBlockPrev = swapBlock;
		swapBlock = null;
	}

	// --------------------
	/// <summary>
	/// ブロック交換できるかのチェック
	/// </summary>
	// --------------------

	private bool SwapSuccess(Block blockA,Block blockB)
	{

		// もし交換できないブロックだったら退場
		if (!blockAttributeList [blockA.type].swapPossible) {
			// Both blocks must be swappable before any other rule applies.
			return false;
		}
		
		// もし交換できないブロックだったら退場
		if (!blockAttributeList [blockB.type].swapPossible ) {
			return false;
		}
		
		// 同色じゃなくても交換できるキングチェック
		for (int i = 0; i < blockAttributeList [blockA.type].swapPossibleTypeList.Count; i++) {
			// A listed partner type on either side allows the swap without a match; Normal with
			// SameColorRelease passes because index 1 lists Normal.
			if(blockAttributeList [blockA.type].swapPossibleTypeList [i] == blockB.type){
				return true;
			}
		}
		for (int i = 0; i < blockAttributeList [blockB.type].swapPossibleTypeList.Count; i++) {
			if(blockAttributeList [blockB.type].swapPossibleTypeList [i] == blockA.type){
				return true;
			}
		}
		// The Slow type's flag accepts any swappable partner.
		if(blockAttributeList [blockA.type].swapPossibleAllFlag ||
		   blockAttributeList [blockB.type].swapPossibleAllFlag ){
			return true;
		}
		
		
		// 仮に交換してみる
		BlockSwap (blockA, blockB, false);
		
		
		
		// 揃う状態になるかを調べる
		bool successFlag = false;
		// Tested on a trial swap of data only, with sprite changes off. The second BlockSwap
		// exchanges the same fields back.
		if(SameCheck (blockA)){
			successFlag = true;
		}
		if(SameCheck (blockB)){
			successFlag = true;
		}
		
		// もどす
		BlockSwap (blockA, blockB, false);
		
		// 揃うかどうかを返す
		return successFlag;
	}

	// --------------------
	/// <summary>
	/// 数を数える
	/// </summary>
	// --------------------

	private bool SameCheck(Block center)
	{
		// Returns true if the row or column through center holds a run of at least
		// blockReleaseCount blocks of center's colour that are waiting, matchable and not being
		// released. The run may lie anywhere within blockReleaseCount cells of center.
		Block block;

		// 蓄積用
		int sameX = 0;
		int sameY = 0;

		// X方向に何回連続で同じ色なのか
		int startX = center.indexX - blockReleaseCount;
		// The window is clamped to the board; center x = 2 with count 5 scans x = 0 to 7 on a
		// 9-wide board.
		int endX = center.indexX + blockReleaseCount;
		int startY = center.indexY - blockReleaseCount;
		int endY = center.indexY + blockReleaseCount;
		if (startX < 0) {
			startX = 0;
		}
		if (endX >= blockTotalX) {
			endX = blockTotalX - 1;
		}
		if (startY < 0) {
			startY = 0;
		}
		if (endY >= blockTotalY) {
			endY = blockTotalY - 1;
		}
		for (int i=startX; i<=endX; i++){
			block = blocks [center.indexY, i];
			if( block.blockColor == center.blockColor && block.status == Block.Status.Wait && blockAttributeList[block.type].sameCheckFlag && !block.releaseFlag){
				sameX ++ ;
			}
			else{
				// Stopping keeps a run that is already long enough; otherwise the count restarts
				// at the next matching cell.
				if( sameX >= blockReleaseCount ){
					break;
				}

				sameX = 0;
			}
		}

		// Y方向に何回連続で同じ色なのか
		for (int i=startY; i<=endY; i++){
			block = blocks [i, center.indexX];
			if( block.blockColor == center.blockColor && block.status == Block.Status.Wait && blockAttributeList[block.type].sameCheckFlag && !block.releaseFlag){
				sameY ++ ;
			}
			else{
				if( sameY >= blockReleaseCount ){
					break;
				}
				
				sameY = 0;
			}
		}

		// 指定された回数以上XかYのどっちかが同じかを調べる
		if (sameX >= blockReleaseCount || sameY >= blockReleaseCount) {
			return true;
		} else {
			return false;
		}
	}

	// --------------------
	/// <summary>
	/// 実際にブロックを交換する
	/// </summary>
	// --------------------
	public void BlockSwap(Block blockA,Block blockB){
		// Visible form: sprites follow the exchanged colour and type.
		BlockSwap(blockA,blockB,true);
	}

	/// <summary>
	/// Exchanges the contents of two fixed cells: colour, status, releaseFlag, changeType,
	/// blockPos, transform scale, lifePoint and type. It does not exchange indexX, indexY or
	/// transform position, so the blocks array never needs reordering.
	/// </summary>
	public void BlockSwap(Block blockA,Block blockB,bool spriteChangeFlag){
		intTemp				= blockA.blockColor;


		// With sprite changes off, only the stored colour moves, which is how SwapSuccess tests a
		// swap invisibly.
		if (spriteChangeFlag) {
			blockA.ChangeBlockColor (blockB.blockColor);
			blockB.ChangeBlockColor (intTemp);
		} else {
			blockA.blockColor = blockB.blockColor;
			blockB.blockColor = intTemp;
		}

		statusTemp			= blockA.status;

		blockA.status		= blockB.status;
		blockB.status		= statusTemp;

		bool boolTemp = blockA.releaseFlag;
		blockA.releaseFlag		= blockB.releaseFlag;
		blockB.releaseFlag		= boolTemp;

		intTemp				= blockA.changeType;
		blockA.changeType		= blockB.changeType;
		blockB.changeType		= intTemp;
		
		vecTemp				= blockA.blockPos;
		blockA.blockPos		= blockB.blockPos;
		blockB.blockPos		= vecTemp;
		
		vecTemp				= blockA.transform.localScale;
		blockA.transform.localScale		= blockB.transform.localScale;
		blockB.transform.localScale		= vecTemp;
		
		intTemp				= blockA.lifePoint;
		blockA.lifePoint		= blockB.lifePoint;
		blockB.lifePoint		= intTemp;

		// Type is applied last, after lifePoint and the other fields have moved.
		intTemp				= blockA.type;
		blockA.SetType(blockB.type,spriteChangeFlag,false);
		blockB.SetType(intTemp,spriteChangeFlag,false);
	}

	// ---------------------
	/// <summary>
	/// 判定の初期化
	/// </summary>
	// ---------------------

	private void InitJudge()
	{
		// 判定はしない
		judgeFlag = false;
		
		// 落ちている数
		fallTotal = 0;
	}

	// ---------------------
	/// <summary>
	/// 判定の処理
	/// </summary>
	// ---------------------

	private void UpdateJudge()
	{
		// インターバルの計測
		bool intervalFlag = false;
		// judgeTimer uses scaled time, so a slow-motion effect also stretches the one-second
		// interval.
		judgeTimer += Time.deltaTime;
		if (judgeTimer >= judgeSpan) {
			judgeTimer = 0;
			intervalFlag = true;
		}

		// もし判定する状態だったら
		if (intervalFlag || judgeFlag){

			// 左から右に探していく
			for(int x = 0;x < blockTotalX;x++)
			{
				// 下から上に探していく
				for(int y = blockTotalY-1;y >= 0;y--)
				{
					// Each waiting Empty cell is refilled from above, bottom row first in each
					// column.
					if( blockAttributeList[blocks[y,x].type].emptyFlag && blocks[y,x].status == Block.Status.Wait ){
						// ブロックを消す処理
						BlockReleaseAndCreate(x,y);
					}
				}
			}

			// 左から右に探していく
			for(int x = 0;x < blockTotalX;x++)
			{
				// 下から上に探していく
				for(int y = blockTotalY-1;y >= 0;y--)
				{
					// もし下に、落ちる状態のブロックがあったら
					if( blockAttributeList[blocks[y,x].type].fallFlag && y < blockTotalY-1){

						// ナナメ下見る探すか
						Block block = null;
						// A fallable block slides diagonally into an empty, waiting cell below,
						// trying down-right and then down-left, each with a one-in-two chance. The
						// cell directly above the target must not already be falling into it.
						if( x < blockTotalX-1 && Random.Range(0,2) == 0 ){
							block = blocks[y+1,x+1];
							if( blockAttributeList[block.type].emptyFlag && block.status == Block.Status.Wait && blocks[y,x+1].status != Block.Status.Fall){
							}else{
								block = null;
							}
						}

						// ナナメ下を見つけられなかったら、反対側を見る
						if( block == null && x > 0 && Random.Range(0,2) == 0){
							block = blocks[y+1,x-1];
							if( blockAttributeList[block.type].emptyFlag && block.status == Block.Status.Wait && blocks[y,x-1].status != Block.Status.Fall){
							}else{
								block = null;
							}
						}

						// どっちの方にも空がなかった
						if(block == null){
							continue;
						}

						// 空だったら交換処理
						if(blocks[y,x].status == Block.Status.Wait && block.status == Block.Status.Wait){
							// Linear easing for the diagonal slide; the swapped data is final
							// immediately.
							BlockSwap(blocks[y,x],block);
							blocks[y,x].SwapStart(block,true,iTween.EaseType.linear);
							block.SwapStart(blocks[y,x],true,iTween.EaseType.linear);
						}
					}
				}
			}
		}

		// 判定を行う
		if (judgeFlag) {

			// 落ちている数が0の時
			if (fallTotal <= 0 && swapTotal <= 0) {
			
				// 数をもとに戻す
				if(fallTotal <0){
					Debug.LogError("fallTotal = "+fallTotal);
				}
				if(swapTotal <0){
					Debug.LogError("swapTotal = "+swapTotal);
				}
				// Counters are forced back to zero even if they went negative, so the next round
				// counts from zero.
				fallTotal = 0;
				swapTotal = 0;
				fallWaitTime=0;
				
				// コのままだとまた判定続けちゃうので
				judgeFlag = false;

				// 判定本体
				Judge ();

				// judgeFlag is cleared before Judge, so this block runs once per settled board;
				// callbacks see the board right after matches were marked.
				for (int i = 0; i < judgeTimingCallMethodList.Count; i++) {
					judgeTimingCallMethodList[i].Send();
				}
			}else{

				// If falls or swaps have not settled after 20 seconds of scaled time, all tweens
				// are stopped and every cell is set to waiting. judgeFlag stays set, so Judge runs
				// on the next frame.
				fallWaitTime+=Time.deltaTime;
				float fallWaitTimeMax=20.0f;
				if(fallWaitTime > fallWaitTimeMax){
					Debug.LogError("fallWaitTime > "+ fallWaitTimeMax);
					fallTotal = 0;
					swapTotal =0;
					for(int x=0; x<blockTotalX;x++){
						for(int y=0; y<blockTotalY;y++){
							iTween.Stop(blocks[y,x].gameObject);
							blocks[y,x].status = Block.Status.Wait;
						}
					}
				}
			}
		}
	}

	// ---------------------
	/// <summary>
	/// 判定本体
	/// </summary>
	// ---------------------
	
	private void Judge()
	{
		// カラーのデータ
		int		same			= 0;
		int		sameColor		= 0;

		// 特殊消しブロック系を補充する
		for(int y=0; y<blockTotalY;y++){
			for(int x=0; x<blockTotalX;x++){
				// Pending special types recorded on a cell (changeTypeTemp other than Normal) are
				// started first.
				if(blocks[y,x].changeTypeTemp != (int)Type.Normal){
					blocks[y,x].TypeChangeTweenStart(blocks[y,x].changeTypeTemp);
				}
			}
		}

		// 自動発動系を補充する
		for(int y=0; y<blockTotalY;y++){
			for(int x=0; x<blockTotalX;x++){
				// Auto-release types start releasing on every judge, whether or not they are in a
				// run.
				if( blockAttributeList[blocks[y,x].type].autoRelease ){
					blocks[y,x].ReleaseTweenStart();
				}
			}
		}
		// Horizontal scan: same counts the current run of same-colour, waiting, matchable cells.
		// When a cell breaks the run, BlockReleaseStartX gets the index just past it; five reds at
		// x = 0 to 4 and a blue at x = 5 call it with x = 5 and same = 5.
		for(int y=0; y<blockTotalY;y++){
			int x;
			for(x=0; x<blockTotalX;x++){
				if(same == 0){
					sameColor=blocks[y,x].blockColor;
				}
				if( blocks[y,x].blockColor == sameColor && blocks[y,x].status == Block.Status.Wait && blockAttributeList[blocks[y,x].type].sameCheckFlag){
					same++;
				}else{
					BlockReleaseStartX(x,y,same);
					// The breaking cell starts a new run of 1, or 0 if its type cannot match.
					same = (blockAttributeList[blocks[y,x].type].sameCheckFlag) ? 1:0;
					sameColor=blocks[y,x].blockColor;
				}
			}
			// Flushes a run that reaches the right edge, with x equal to blockTotalX.
			BlockReleaseStartX(x,y,same);
			same=0;
		}

		// 左から右に探していく
		for(int x=0; x<blockTotalX;x++){
			
			// 上から下に探していく
			int y;
			// The vertical scan works the same way, top to bottom. It runs after the horizontal
			// one so BlockReleaseStartY can see the xReleaseFlag marks.
			for(y=0; y<blockTotalY;y++){
				if(same == 0){
					sameColor=blocks[y,x].blockColor;
				}
				if( blocks[y,x].blockColor == sameColor && blocks[y,x].status == Block.Status.Wait && blockAttributeList[blocks[y,x].type].sameCheckFlag){
					same++;
				}else{
					BlockReleaseStartY(x,y,same);
					same = (blockAttributeList[blocks[y,x].type].sameCheckFlag) ? 1:0;
					sameColor=blocks[y,x].blockColor;
				}
			}
			BlockReleaseStartY(x,y,same);
			same=0;
		}

		// 横方向で揃ったブロックを消す
		for(int y=0; y<blockTotalY;y++){
			for(int x=0; x<blockTotalX;x++){
				// Horizontal matches are released only now, after the vertical scan had its chance
				// to turn a crossing cell into a Bomb.
				if(blocks[y,x].xReleaseFlag){
					blocks[y,x].ReleaseTweenStart();
				}
				blocks[y,x].xReleaseFlag=false;
			}
		}

		judgeFlag = false;
	}

	/// <summary>
	/// Handles one horizontal run ending before column x, visiting cells x-1 down to x-same from
	/// right to left. The first visited cell that is the last swapped or caught block, or else the
	/// leftmost cell, becomes the first attribute in list order whose specialCreateSameX is at most
	/// same. A run makes at most one such block this way; every other cell gets xReleaseFlag.
	/// </summary>
	private void BlockReleaseStartX(int x,int y,int same){


		bool specialBlockFlag=false;
		// Runs shorter than blockReleaseCount change nothing.
		if (same >= blockReleaseCount) {

			// 一個ずつさかのぼって消す
			for (int i=0; i<same; i++) {

				// このブロックが特殊ブロックに変わったか
				bool changeFlag=false;
				
				// 特殊消しブロック系を補充する
				for(int j=0;j<blockAttributeList.Count;j++){
					if(blockAttributeList[j].specialCreateSameX<= same && !specialBlockFlag){
					
						// ブロック交換した箇所だったら特殊消しブロックを入れる
						if((swapBlockPrev != null && blocks[y,x-i-1].indexX == swapBlockPrev.indexX && blocks[y,x-i-1].indexY ==  swapBlockPrev.indexY)
						   ||(catchBlockPrev != null && blocks[y,x-i-1].indexX == catchBlockPrev.indexX && blocks[y,x-i-1].indexY ==  catchBlockPrev.indexY)
						   ||(i == same-1)
						   ){
							blocks[y,x-i-1].TypeChangeTweenStart(j);
							
							specialBlockFlag=true;
							changeFlag=true;
							break;
						}
					}
				}
				
				// 特殊ブロックに変わらなかったら消す印をつける
				if(!changeFlag){
					blocks[y,x-i-1].xReleaseFlag=true;
				}
			}
		}
	}
	/// <summary>
	/// Vertical counterpart, visiting cells y-1 up to y-same, bottom first, and using
	/// specialCreateSameY. Cells that stay unchanged are released at once rather than marked.
	/// </summary>
	private void BlockReleaseStartY(int x,int y,int same){


		bool specialBlockFlag=false;
		if (same >= blockReleaseCount) {
			
			// 一個ずつさかのぼって消す
			for (int i=0; i<same; i++) {

				// このブロックが特殊ブロックに変わったか
				bool changeFlag=false;
				
				// 特殊消しブロック系を補充する
				for(int j=0;j<blockAttributeList.Count;j++){
					if(blockAttributeList[j].specialCreateSameY<= same && !specialBlockFlag){
						
						// ブロック交換した箇所だったら特殊消しブロックを入れる
						if((swapBlockPrev != null && blocks[y-i-1,x].indexX == swapBlockPrev.indexX && blocks[y-i-1,x].indexY ==  swapBlockPrev.indexY)
						   ||(catchBlockPrev != null && blocks[y-i-1,x].indexX == catchBlockPrev.indexX && blocks[y-i-1,x].indexY ==  catchBlockPrev.indexY)
						   ||(i == same-1)
						   ){
							blocks[y-i-1,x].TypeChangeTweenStart(j);
							
							specialBlockFlag=true;
							changeFlag=true;
							break;
						}
					}
					// A cell already marked by a horizontal run turns into an attribute with
					// specialCreateCross, the Bomb entry, even after this run has made its one
					// special block.
					if(blockAttributeList[j].specialCreateCross
					   && blocks[y-i-1,x].xReleaseFlag
					){
						blocks[y-i-1,x].TypeChangeTweenStart(j);
						specialBlockFlag=true;
						changeFlag=true;
						break;
					}
				}
				
				// 特殊ブロックに変わらなかったら消す
				if(!changeFlag){
					blocks[y-i-1,x].ReleaseTweenStart();
				}
			}
		}
	}
	

	// ---------------------------------
	/// <summary>
	/// ブロック消しの初期化
	/// </summary>
	// ---------------------------------

	private void InitBlockRelease(){
		
		// 消している最中かの判定
		releaseFlag = false;
		
		// 消し終わった数
		releaseFinish = 0;
		
		// 消さないといけない数
		releaseTotal = 0;
		// Rebuilt here so colour counts restart at zero, sized to spriteNames.
		colorReleaseCountsValue = new List<int>();
		for(int i=0;i<spriteNames.Count;i++)
		{
			colorReleaseCounts.Add(0);
		}
		typeReleaseCountsValue = new List<int>();
		// Sized to blockAttributeList, one slot per Type value, which is why CreateBlocks must
		// have run first.
		for(int i=0;i<blockAttributeList.Count;i++)
		{
			typeReleaseCounts.Add(0);
		}
	}

	// ---------------------------------
	/// <summary>
	/// ブロック消しの処理の処理
	/// </summary>
	// ---------------------------------

	private void UpdateBlockRelease(){
		
		// 交換演出が終わったら
		if (swapTotal == 0 && releaseTotal > 0) {
			
			// ブロック消した数分処理を行っていたならブロックの演出を始める
			if (releaseFinish >= releaseTotal) {
				// Each completed release round raises comboCount by one; UpdateCombo resets it
				// once everything settles.
				releaseWaitTime=0;
				comboCount++;
				ReleaseFinish ();
			}else{
				releaseWaitTime+=Time.deltaTime;
				// After 3 seconds of scaled time waiting on releaseFinish, the counts are forced
				// equal so the round finishes next frame. This class itself only reads and resets
				// releaseTotal and releaseFinish.
				if( releaseWaitTime > 3){
					Debug.LogError("releaseWaitTime > 3");
					Debug.LogError("releaseFinish = "+releaseFinish);
					Debug.LogError("releaseTotal = "+releaseTotal);
					releaseFinish = releaseTotal;
				}
			}
		}
	}

	// --------------------
	/// <summary>
	/// ブロック消し終了時
	/// </summary>
	// --------------------
	
	private void ReleaseFinish(){

		// 後で消す特殊ブロックに反応するブロック
		List<Block> hinderBlocks = null;

		// 消れる範囲に隣接したブロックを消す
		for(int x=0; x<blockTotalX;x++){
			for(int y=0; y<blockTotalY;y++){
				// 隣接ブロックが消すブロック
				if( blockAttributeList[blocks[y,x].type].sideReleaseFlag  ){
					// A side-release block reacts when any orthogonal neighbour is being released
					// and is not itself a side-release block. Because of that exclusion, clearing
					// one hinder does not damage the hinder next to it in the same pass.
					if(y > 0 && blocks[y-1,x].releaseFlag && !blockAttributeList[blocks[y-1,x].type].sideReleaseFlag
					   || (y< blockTotalY-1 && blocks[y+1,x].releaseFlag && !blockAttributeList[blocks[y+1,x].type].sideReleaseFlag)
					   || (x>0 && blocks[y,x-1].releaseFlag && !blockAttributeList[blocks[y,x-1].type].sideReleaseFlag)
					   || ( x< blockTotalX-1 && blocks[y,x+1].releaseFlag && !blockAttributeList[blocks[y,x+1].type].sideReleaseFlag)
					   ){
						// Blocks with a specialBlockToHinderList are collected and released only
						// after this round ends.
						if( blockAttributeList[blocks[y,x].type].specialBlockToHinderList.Count > 0){
							if(hinderBlocks == null){
								hinderBlocks = new List<Block>();
							}
							hinderBlocks.Add(blocks[y,x]);
						}else{
							// Otherwise the block loses one life. If life is still above zero it
							// only shows damage; otherwise it is marked for release and joins this
							// round.
							blocks[y,x].AddLife(-1);
							if( blocks[y,x].lifePoint > 0){
								damageEffect.Create(blocks[y,x]);
							}else{
								blocks[y,x].releaseFlag=true;
								ReleaseEffect.Create(blocks[y,x]);
							}
						}
					}
				}
			}
		}

		// 消れるブロックはパーティクル鳴らす
		for(int x=0; x<blockTotalX;x++){
			for(int y=0; y<blockTotalY;y++){
				if( blocks[y,x].releaseFlag ){
					// A false particleFlag skips the effects for this one release, and the flag is
					// set again afterwards.
					if(blocks[y,x].particleFlag){

						// 特殊なブロックの演出の場合
						if( blockAttributeList[blocks[y,x].type].explosionMaterial != null){
							blocks[y,x].plateExplosion.renderer.material=blockAttributeList[blocks[y,x].type].explosionMaterial;
							blocks[y,x].plateExplosion.Play();
						}

						// 大きいブロックを出す
						if( blockAttributeList[blocks[y,x].type].bigParticleMaterialList.Count >0){
							// The material is picked by blockColor, so the list needs an entry for
							// the block's colour.
							blocks[y,x].bigParticle.renderer.material=blockAttributeList[blocks[y,x].type].bigParticleMaterialList[blocks[y,x].blockColor];
							blocks[y,x].bigParticle.Play();
						}
						
					}
					blocks[y,x].particleFlag=true;
					// Each released enemy lowers enemyTotal by one.
					if( blockAttributeList[blocks[y,x].type].enemyFlag){
						enemyTotal--;
						EnemyExplosion.Create(blocks[y,x]);
					}
				}
			}
		}

		// 空のブロックを消しておく
		for(int x=0; x<blockTotalX;x++){
			for(int y=0; y<blockTotalY;y++){
				// 消れる処理を入れる
				if( blockAttributeList[blocks[y,x].type].emptyFlag ){
					// Marking every Empty cell lets the bottom-up pass that follows refill it like
					// a cleared block. That pass repeats BlockReleaseAndCreate on a cell while its
					// releaseFlag stays set, because content pulled down into the cell brings its
					// own releaseFlag through BlockSwap.
					blocks[y,x].releaseFlag=true;
				}
			}
		}

		// 消れるブロックはブロック消しをする
		for(int x=0; x<blockTotalX;x++){
			
			// 下から上に探していく
			for(int y=blockTotalY-1;y>=0;y--){
				
				// もし消れる状態のブロックなら
				if( blocks[y,x].releaseFlag){
					
					// ブロック消しを行う
					BlockReleaseAndCreate(x,y);
					
					// 消れる状態のブロックならもうひとつ消そうと試みる
					while( blocks[y,x].releaseFlag){
						
						// 消してから
						BlockReleaseAndCreate(x,y);
					}
				}
			}
		}
		

		// デリゲートを呼ぶ
		for(int i=0;i<blockReleaseFuncs.Count;i++){
			blockReleaseFuncs[i].Invoke();
		}

		// 音を出す
		if( !SaveData.instance.data.muteFlag ) {
			// Pitch rises 0.1 per combo from 0.7, capped at 1.3: the first round (combo 1) plays
			// at 0.8, and combo 6 or more at 1.3.
			releaseSound.pitch=0.7f + 0.1f* comboCount;
			if( releaseSound.pitch> 1.3f){
				releaseSound.pitch=1.3f;
			}
			releaseSound.PlayDelayed(0.1f);
		}
		releaseFinish = 0;
		releaseTotal = 0;
		releaseFlag = false;
		// Setting judgeFlag makes UpdateJudge judge again once the falls settle, which is how
		// chains continue.
		judgeFlag = true;

		// Deferred blocks start releasing only after the counters were reset, so they belong to
		// the next round.
		if (hinderBlocks != null) {
			for (int i = 0; i < hinderBlocks.Count; i++) {
				hinderBlocks [i].ReleaseTweenStart ();
			}
		}
	}

	// --------------------
	/// <summary>
	/// ブロック消し、ブロック落下
	/// </summary>
	// --------------------

	public void BlockReleaseAndCreate(int idxX,int idxY)
	{		
		// Runs the cleared type's finish callbacks before anything changes; for AddTime, that is
		// AddTimeBlockBonus.
		for (int i = 0; i < blockAttributeList [blocks [idxY,idxX].type].releaseFinishMethodList.Count; i++) {
			blockAttributeList[blocks [idxY,idxX].type].releaseFinishMethodList[i].Send();
		}

		// 色カウントを求める場合
		if (blockAttributeList [blocks [idxY,idxX].type].sameCheckFlag) {
			colorReleaseCounts [blocks [idxY,idxX].blockColor]++;
		}

		typeReleaseCounts [blocks [idxY,idxX].type]++;

		// 変化先の種類が指定されている場合もう1回登場
		if (blocks [idxY,idxX].changeType != 0) {
			// A pending changeType (non-zero, with Normal being 0) keeps the block in place as the
			// new type, and nothing falls.
			blocks [idxY,idxX].releaseFlag = false;
			blocks [idxY,idxX].sprite.transform.localEulerAngles  = Vector3.zero;
			
			blocks [idxY,idxX].sprite.transform.localScale = blockAttributeList [blocks [idxY,idxX].type].spriteScale;

			blocks [idxY,idxX].SetType(blocks [idxY,idxX].changeType);
			
			blocks [idxY,idxX].changeType=0 ;
			
			return;
		}

		// 消えた時に別の種類に変わるブロックの場合
		else if (blockAttributeList [blocks [idxY,idxX].type].releaseChangeType.Count > 0) {

			// Otherwise, a type with releaseChangeType becomes one of those types at random, in
			// place; Lock becomes Normal and Hinder2 becomes Hinder.
			int rand=Random.Range(0,blockAttributeList [blocks [idxY,idxX].type].releaseChangeType.Count);
			blocks [idxY,idxX].releaseFlag = false;
			blocks [idxY,idxX].sprite.transform.localEulerAngles  = Vector3.zero;
			
			blocks [idxY,idxX].sprite.transform.localScale = blockAttributeList [blocks [idxY,idxX].type].spriteScale;
			blocks [idxY,idxX].SetType(blockAttributeList [blocks [idxY,idxX].type].releaseChangeType[rand]);

			return;
		}
		
		// ここからはブロック消して落下する処理

		Block block = blocks [idxY,idxX];
		// Otherwise the column above is pulled down: the cleared content is swapped upward one
		// fallable cell at a time until it reaches the top, where it is respawned.
		for (int i = idxY-1; i>= 0; i--) {

			// Hide, Wall and Empty cells are skipped, so blocks fall across them.
			if(blockAttributeList[blocks [i,idxX].type].throughFlag){
				continue;
			}

			// A fixed or swapping block above ends the fall. This cell becomes Empty, its sprite
			// placed at the blocker's drawing offset, and a later judge may fill it diagonally.
			if( !blockAttributeList[blocks [i,idxX].type].fallFlag || blocks [i,idxX].status == Block.Status.Swap){

				block.SetType((int)BlockManager.Type.Empty);
				
				block.releaseFlag = false;
				block.sprite.transform.localEulerAngles  = Vector3.zero;
				block.sprite.transform.localPosition = blocks [i,idxX].blockPos;
				block.sprite.transform.localScale = blockAttributeList [block.type].spriteScale;

				return;
			}
			
			// 上から降ってくるブロックと交換する
			BlockSwap (block, blocks [i,idxX]);
			
			// 降りてくるブロック数に１を足す
			if (block.status == Block.Status.Wait) {
				// Each block moved down counts once toward fallTotal unless it was already
				// falling. Its blockPosY is then raised by the rows between its old cell i and
				// this one, so the sprite starts where it was and animates down. Releasing row 5
				// under a Hide cell at row 4 pulls row 3's block down with a 2-row offset.
				fallTotal++;
			}
			
			// 降ってくるステータスに変更する
			block.status = Block.Status.Fall;

			// 次に降ってくるところで
			// 移動先場所を上に用意しておいて
			block.blockPosY += blockOffsetY * (block.indexY - i);

			block.sprite.transform.localEulerAngles  = Vector3.zero;
			block.sprite.transform.localScale = blockAttributeList [block.type].spriteScale;
			block.sprite.transform.localPosition = block.blockPos;

			// !!!UITextureの重なりベースなので、
			// !!!UIに対しての重なりを考慮しないといけない

			// 前下を表示することで、今あるポジション1つ下、本来あるポジション2つ下を表示する処理
			vecTemp = block.hideSprite.transform.localPosition;
			vecTemp = block.blockPos;
			vecTemp.z -= 2;
			block.hideSprite.transform.localPosition = vecTemp;

			// The cleared content now sits in cell i and keeps climbing.
			block = blocks [i,idxX];
		}

		// 降りてくるブロック数に１を足す
		if (block.status == Block.Status.Wait) {
			// The cleared content has reached the top fallable cell and becomes a new block there.
			fallTotal++;
		}
		
		// 色とか変更する
		block.ChangeBlockColor (Random.Range (0, blockColorTotal));

		block.TypeRandom();

		// 降ってくるステータスに変更する
		block.status = Block.Status.Fall;

		// Its sprite is raised by one row plus blockCreateHeight, 10 + 180 = 190 units with the
		// defaults, so it drops into view.
		block.releaseFlag = false;

		// 次に降ってくるところで
		// 移動先場所を上に用意しておいて
		block.blockPosY += blockOffsetY + blockCreateHeight;
		block.sprite.transform.localEulerAngles  = Vector3.zero;
		block.sprite.transform.localPosition = block.blockPos;
		block.sprite.transform.localScale = blockAttributeList [block.type].spriteScale;

		// !!!UITextureの重なりベースなので、
		// !!!UIに対しての重なりを考慮しないといけない
		
		// 前下を表示することで、今あるポジション1つ下、本来あるポジション2つ下を表示する処理
		vecTemp = block.hideSprite.transform.localPosition;
		vecTemp = block.blockPos;
		vecTemp.z -= 2;
		block.hideSprite.transform.localPosition = vecTemp;
		

		// クリアブロックが足りなかったら新しいブロックをクリアブロックに置き換える
		if (clearBlockExist < clearBlockExistMax) {
			// While fewer clear blocks have been placed than clearBlockExistMax, the new block
			// becomes a clear block. Its colour is picked at random among the colours whose Total
			// has not been reached yet.
			List<int> clearList=new List<int>();
			if(clearBlockATotal > clearBlockAExist){
				clearList.Add(0);
			}
			if(clearBlockBTotal > clearBlockBExist){
				clearList.Add(1);
			}
			if(clearBlockCTotal > clearBlockCExist){
				clearList.Add(2);
			}
			if(clearList.Count > 0){
				int color=clearList[Random.Range(0,clearList.Count)];
				block.ChangeBlockColor (color);
				block.SetType ((int)BlockManager.Type.Clear);
				switch(color){
				case 0:
					clearBlockAExist++;
					break;
				case 1:
					clearBlockBExist++;
					break;
				case 2:
					clearBlockCExist++;
					break;
				}
			}
			clearBlockExist++;
		}
	}

	// --------------------
	/// <summary>
	/// 連鎖の初期化
	/// </summary>
	// --------------------

	private void InitCombo()
	{
		// maxを0の状態で初期化　コンボなし
		comboCount = 0;
	}

	// --------------------
	/// <summary>
	/// 連鎖の処理
	/// </summary>
	// --------------------

	private void UpdateCombo()
	{
		// コンボ状態だったら
		if(comboCount>0 && fallTotal == 0 && releaseTotal == 0 && swapTotal == 0){

			// コンボリセット
			comboCount = 0;

			// Once a chain ends, with comboCount above 0 and no falls, releases or swaps left, the
			// special blocks act once. Movers step to a random neighbour, colour changers
			// recolour, and long swappers trade places with a random cell. comboCount only rises
			// when a release round finishes, so a move without a match triggers none of this.
			for(int x=0; x<blockTotalX;x++){
				for(int y=0; y<blockTotalY;y++){
					// 自動で移動するブロック
					if( blockAttributeList[blocks[y,x].type].autoMoveFlag && blocks [y,x].status == Block.Status.Wait){
						// Up to 10 random directions are tried, skipping off-board, busy or
						// unswappable targets; after 10 misses the block stays.
						for(int idx=0; idx< 10;idx++){
							Block block1 = blocks[y,x];
							Block block2 = null;
							switch(Random.Range(0,4)){
							case 0:{
								if( y>0 ){
									block2 = blocks[y-1,x];
								}
							}
								break;
							case 1:{
								if( y<blockTotalY-1 ){
									block2 = blocks[y+1,x];
								}
							}
								break;
							case 2:{
								if( x>0 ){
									block2 = blocks[y,x-1];
								}
							}
								break;
							case 3:{
								if( x<blockTotalX-1 ){
									block2 = blocks[y,x+1];
								}
							}
								break;
							}
						
							if(block2 == null){
								continue;
							}

							if(block2.status != Block.Status.Wait || !blockAttributeList[block2.type].swapPossible){
								continue;
							}


							// 交換する
							BlockSwap(block1,block2);
							block1.SwapStart(block2,true);
							block2.SwapStart(block1,true);
							break;
						}
					}

					// 色変更するブロック
					if( blockAttributeList[blocks[y,x].type].autoColorChangeFlag && blocks [y,x].status == Block.Status.Wait){
						// The new colour comes from the type's own sprite count, not from
						// blockColorTotal.
						blocks[y,x].ChangeBlockColor(Random.Range(0,blockAttributeList[blocks[y,x].type].spriteNames.Count));
						blocks[y,x].UpdateParticle( );
						blocks[y,x].bonusParticle.renderer.material=blockAttributeList[blocks[y,x].type].bonusParticleMaterialList[blocks[y,x].blockColor];
						blocks[y,x].particle.Play();
						// Judging again lets the new colour form a match.
						judgeFlag=true;
					}

					// ランダムに交換
					if( blockAttributeList[blocks[y,x].type].autoLongSwapFlag && blocks [y,x].status == Block.Status.Wait){
						// Up to 10 random cells anywhere on the board are tried, and the first
						// waiting, swappable one is swapped with this block.
						for(int idx=0; idx< 10;idx++){
							Block block1 = blocks[y,x];
							Block block2 = blocks[Random.Range(0,blockTotalY),Random.Range(0,blockTotalX)];
							
							if(block2.status != Block.Status.Wait || !blockAttributeList[block2.type].swapPossible){
								continue;
							}
							
							
							// 交換する
							block1.particle.renderer.material=blockAttributeList[block1.type].particleMaterialList[block1.blockColor];
							block1.particle.Play();
							
							BlockSwap(block1,block2);
							block1.SwapStart(block2,true);
							block2.SwapStart(block1,true);
							break;
						}
					}
				}
			}
			
			// These callbacks run once per finished chain.
			for (int i = 0; i < comboFinishCallMethodList.Count; i++) {
				comboFinishCallMethodList[i].Send();
			}
		}
	}

	/// <summary>
	/// Restores the hinted pair's size and hides the marker; hintBlockA and hintBlockB are always
	/// set and cleared together.
	/// </summary>
	void InitHint(){
		if (hintBlockA != null) {
			hintBlockA.sprite.transform.localScale = blockAttributeList [hintBlockA.type].spriteScale;
			hintBlockB.sprite.transform.localScale = blockAttributeList [hintBlockB.type].spriteScale;
			hintBlockA = null;
			hintBlockB = null;
		}
		if (hintMark.gameObject.activeSelf) {
			hintMark.gameObject.SetActive(false);
		}
		hintTimer = 0;
	}
	/// <summary>
	/// Waits for an idle board, then tests every vertical and horizontal neighbour pair with
	/// SwapSuccess once per idle period. A random valid pair is shown after hintTime seconds. If no
	/// pair works, the colours are re-rolled through CreateBlocks.
	/// </summary>
	private void UpdateHint(){
		// 何もしにゃい時ヒント
		if (fallTotal == 0 && releaseTotal == 0 && swapTotal == 0) {
			
			// 不可能な状態になったら条件を満たしているブロックを探しなおす
			if( cantSameCheckFlag ){
				// Vertical pairs (y, y-1) are tested first, then horizontal pairs (x, x-1); each
				// test is a trial swap that is undone.
				bool cond=false;
				for(int y=1; y<blockTotalY;y++){
					for(int x=0; x<blockTotalX;x++){
						if(SwapSuccess(blocks[y,x],blocks[y-1,x])){
							hintBlockAList.Add(blocks[y,x]);
							hintBlockBList.Add(blocks[y-1,x]);
							cond=true;
						}
					}
				}
				for(int y=0; y<blockTotalY;y++){
					for(int x=1; x<blockTotalX;x++){
						if( SwapSuccess(blocks[y,x],blocks[y,x-1])){
							hintBlockAList.Add(blocks[y,x]);
							hintBlockBList.Add(blocks[y,x-1]);
							cond=true;
						}
					}
				}
				if(cond){
					// Both lists are filled in step, so one random index gives a matching pair.
					int rand=Random.Range(0,hintBlockAList.Count);
					hintBlockA=hintBlockAList[rand];
					hintBlockB=hintBlockBList[rand];
					hintBlockAList.Clear();
					hintBlockBList.Clear();
				}else{
					// 消されるブロック演出
					for(int y=0; y<blockTotalY;y++){
						for(int x=0; x<blockTotalX;x++){
							// Normal blocks get a change effect before the reshuffle. The
							// reshuffle keeps types and re-rolls colours because firstCreate is
							// false by now.
							if( blocks[y,x].type == (int)BlockManager.Type.Normal){
								TypeChangeEffect.Create(blocks[y,x]);
							}
						}
					}
					CreateBlocks();
				}
				// The search runs once and is armed again only when the board becomes busy.
				cantSameCheckFlag=false;
			}
			if (hintBlockA != null) {
				hintTimer += Time.deltaTime;			
				if (hintTimer >= hintTime) {
					
					// ヒント表示開始
					if(!hintMark.gameObject.activeSelf){
						hintMark.gameObject.SetActive(true);
						vecTemp = hintMark.transform.localPosition;
						// The marker goes midway between the pair, 10 units nearer the camera.
						vecTemp = (hintBlockA.transform.localPosition+hintBlockB.transform.localPosition)/2;
						
						// 前に表示
						vecTemp.z += -10;
						hintMark.transform.localPosition = vecTemp;
						
						// A shared column means a vertical pair, drawn at angle 0; otherwise the
						// angle is 90.
						float angle = (hintBlockA.indexX - hintBlockB.indexX == 0) ? 0 : 90 ;
						hintMark.transform.localEulerAngles = Vector3.forward * angle;
					}
					
					// Shares catchCurve with the drag pulse; the marker's alpha swings between 0
					// and 1.
					float sin = Mathf.Sin(catchCurve);
					hintBlockA.sprite.transform.localScale
						= blockAttributeList [hintBlockA.type].spriteScale * (1 + sin * 0.25f);
					hintBlockB.sprite.transform.localScale
						= blockAttributeList [hintBlockB.type].spriteScale * (1 + sin * 0.25f);
					hintMark.color = new Color(1f, 1f, 1f, 0.5f + sin * 0.5f);
				}
			}
		} else {
			// 不可能な状態でなくなったら次を探すので、hintBlockを初期化する
			cantSameCheckFlag = true;
			// Any activity resets the timer and hides the hint.
			hintTimer = 0;
			if (hintBlockA != null) {
				hintBlockA.sprite.transform.localScale = blockAttributeList [hintBlockA.type].spriteScale;
				hintBlockB.sprite.transform.localScale = blockAttributeList [hintBlockB.type].spriteScale;
				hintBlockA = null;
				hintBlockB = null;
				if (hintMark.gameObject.activeSelf) {
					hintMark.gameObject.SetActive(false);
				}
			}
		}
	}

	// --------------------
	/// <summary>
	/// 時間を止める初期化
	/// </summary>
	// --------------------
	void InitStop(){

		// デフォルトでは止めない
		stopFlag = false;
	}
	/// <summary>
	/// Stores the gauge's inspector scale so each SlowStart with a gauge can restore it.
	/// </summary>
	void InitSlow(){
		if (slowUI.gameObject.activeSelf) {
			slowUI.gameObject.SetActive(false);
		}
		defSlowGaugeScale = slowGauge.transform.localScale;
	}
	/// <summary>
	/// Counts down in scaled time, so SlowStart(0.2f, 2f) lasts about 10 real seconds; the gauge
	/// shrinks with slowTimer / slowTime.
	/// </summary>
	private void UpdateSlow(){
		if (slowTimer > 0) {
			slowTimer -= Time.deltaTime;
			
			if( showSlowGauge){
				// The logo's alpha falls by 3 × fixedDeltaTime per frame, and starting from 4 it
				// stays above 1 for a while before fading.
				slowTimeLogo.color-=new Color(0,0,0,3)*Time.fixedDeltaTime;
				slowGauge.transform.localScale=new Vector3(slowTimer/slowTime,1,1);
			}
			if(slowTimer <=0){
				slowTimer=0;
				slowTimeLogo.color=new Color(1,1,1,0);
				// At zero, the normal time scale returns and the slow particle and UI stop.
				Time.timeScale=1;
				slowParticle.Stop();
				
				if (slowUI.gameObject.activeSelf) {
					slowUI.gameObject.SetActive(false);
				}
			}
		}
	}
	/// <summary>
	/// Overload without the gauge.
	/// </summary>
	public void SlowStart(float timeScale,float time){

		SlowStart (timeScale, time,false);
	}
	public void SlowStart(float timeScale,float time,bool showSlowGauge){
		// Sets the global time scale straight away; a second call restarts the timer with the new
		// length.
		Time.timeScale=timeScale;
		slowTime=slowTimer=time;
		slowParticle.Play();
		this.showSlowGauge=showSlowGauge;
		if( showSlowGauge){
			if(!slowUI.gameObject.activeSelf){
				slowUI.gameObject.SetActive(true);
			}
			// The alpha starts at 4 so the logo stays fully shown for a while before UpdateSlow
			// fades it.
			slowTimeLogo.color=new Color(1,1,1,4);
			slowGauge.transform.localScale=defSlowGaugeScale;
		}
	}
	
	/// <summary>
	/// Re-activates the banner and restarts both tweens from the beginning, so repeated calls
	/// replay it.
	/// </summary>
	public void SetMoves5Left(){
		if (!Moves5Left.activeSelf) {
			Moves5Left.SetActive (true);
		}
		Moves5Left.GetComponent<TweenScale> ().Reset ();
		Moves5Left.GetComponent<TweenAlpha> ().Reset ();
		Moves5Left.GetComponent<TweenScale> ().Play (true);
		Moves5Left.GetComponent<TweenAlpha> ().Play (true);


	}
	/// <summary>
	/// Hides the banner if it is showing.
	/// </summary>
	void FinishMoves5Left(){
		if (Moves5Left.activeSelf) {
			Moves5Left.SetActive(false);
		}
	}
}
