// The scenes that the game loads by name, built as the Unity editor's scene files would hold them:
// the game's own components, their inspector fields and their message wiring. Nothing else.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Cross;
using Cross.Android;
using ObveZa.Android.Analytics;
using ObveZa.MonoBehaviour.More;

/// <summary>
/// Builds each scene in code when its name is loaded. Scene names are plain strings shared with the
/// buttons below ("StageSelect000", "Stage", "Title"), so renaming one here means renaming it there
/// too.
/// </summary>
public static class Scenes
{
	public static void Register(bool android)
	{
		// The lambda captures android, so Boot sees the value given to Register every time the
		// scene loads.
		Engine.RegisterScene("Boot", () => Boot(android));
		Engine.RegisterScene("Title", Title);
		Engine.RegisterScene("StageSelect000", StageSelect);
		Engine.RegisterScene("Stage", Stage);
	}

	#region helpers
	/// <summary>
	/// Parenting comes before SetActive. With active false the object starts disabled, as an
	/// unchecked object in a scene file would, and components can still be added to it.
	/// </summary>
	static GameObject Obj(string name, GameObject parent = null, bool active = true)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		go.SetActive(active);
		return go;
	}

	static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component
	{
		return Obj(name, parent, active).AddComponent<T>();
	}

	/// <summary>A private field that the inspector would have set.</summary>
	static void Set(object target, string field, object value)
	{
		// GetField with DeclaredOnly sees only fields declared on that exact type, so the loop
		// climbs the base types to reach private fields of a base class. When a name repeats, the
		// most derived field wins.
		for (System.Type t = target.GetType(); t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
			// SetValue throws ArgumentException when value doesn't fit the field's type.
			if (f != null) { f.SetValue(target, value); return; }
		}
		// A renamed or removed field fails here, when the scene is built, not later in play.
		throw new System.MissingFieldException(target.GetType().Name, field);
	}

	/// <summary>
	/// The unqualified CallMethod is the global-namespace type, found ahead of Cross.CallMethod
	/// from the using directive. The two are different types, and each list below takes only one of
	/// them.
	/// </summary>
	static CallMethod Call(Component target, string method) { return new CallMethod(target.gameObject, method, ""); }
	static Cross.CallMethod CrossCall(Component target, string method) { return new Cross.CallMethod(target.gameObject, method); }

	/// <summary>A button that sends one message, or loads a scene.</summary>
	static TouchMessage Button(string name, GameObject parent, Component target, string method, string scene = null)
	{
		var button = Add<TouchMessage>(name, parent);
		// A fresh list, so the button never carries messages set elsewhere. With a null target it
		// stays empty.
		button.sendObjects = new List<TouchMessage.SendObject>();
		if (target != null) button.sendObjects.Add(new TouchMessage.SendObject(target.gameObject, method, ""));
		button.nextSceneName = scene;
		// A Unity raycast only hits colliders, so the button needs one to be touched.
		button.gameObject.AddComponent<BoxCollider>();
		return button;
	}

	/// <summary>A closed MessageWindow with a text label, scaling open and closed.</summary>
	static T Window<T>(string name, GameObject parent) where T : MessageWindow
	{
		// The window starts inactive, that is, closed.
		var window = Add<T>(name, parent, false);
		window.textMesh = Add<UILabel>(name + "Text", window.gameObject);
		window.tweenInvisibleObjects = new List<GameObject>();
		// The filter hangs under parent, beside the window rather than inside it, so it doesn't
		// follow the window's active state. It too starts inactive.
		window.fillter = Obj(name + "Filter", parent, false);
		window.openTweenType = MessageWindow.TweenType.Scale;
		window.closeTweenType = MessageWindow.TweenType.Scale;
		window.tweenTime = 0.3f;
		return window;
	}

	/// <summary>
	/// Names run from name0 to name(count-1): Materials("particle", 5) gives particle0 to
	/// particle4. A count of 0 gives an empty list.
	/// </summary>
	static List<Material> Materials(string name, int count)
	{
		var list = new List<Material>();
		for (int i = 0; i < count; i++) list.Add(new Material(name + i));
		return list;
	}
	#endregion

	/// <summary>The first scene: the objects kept alive for the whole game, and StartManager.</summary>
	static void Boot(bool android)
	{
		var device = Obj("Android");
		device.AddComponent<AndroidManager>();
		var quit = device.AddComponent<AndroidButtonDialogQuit>();
		// Set reaches fields that the inspector would fill but the class keeps private.
		Set(quit, "keyCode", KeyCode.Escape);
		// In both languages the buttons send Positive and Negative to the device object itself.
		// Only the texts differ between jp and us.
		Set(quit, "jp", new AlertDialog.Paramater(R.drawable.ic_dialog_alert, "確認", "アプリを終了しますか？",
			new AlertDialog.Paramater.Button("はい", device, "Positive", ""), null, new AlertDialog.Paramater.Button("いいえ", device, "Negative", "")));
		Set(quit, "us", new AlertDialog.Paramater(R.drawable.ic_dialog_alert, "Check", "App Exit?",
			new AlertDialog.Paramater.Button("Yes", device, "Positive", ""), null, new AlertDialog.Paramater.Button("No", device, "Negative", "")));
		device.AddComponent<AlertDialog>();
		device.AddComponent<UserData>();
		device.AddComponent<ProgressDialog>();
		device.AddComponent<Notification>();
		device.AddComponent<UrlScheme>();
		device.AddComponent<InstallReferrer>();
		device.AddComponent<BillingManager>();
		device.AddComponent<AnalyticsManager>().id = "UA-HOST-1";
		var menu = device.AddComponent<AndroidMenuButton>();
		// Hosts that aren't Android get no ExchangerPlugin object at all.
		if (android) Obj("ExchangerPlugin").AddComponent<ExchangerPluginAndroid>();

		var main = Obj("Main");
		var sql = main.AddComponent<SimpleSQL.SimpleSQLManager>();
		// Resources.Load gives null for a missing asset, and the cast passes null through. A
		// missing Database therefore leaves databaseFile null rather than failing here.
		sql.databaseFile = (TextAsset)Resources.Load("Database");
		var orm = main.AddComponent<ORMAccess>();
		orm.dbManager = sql;
		main.AddComponent<AudioSource>();
		var mainManager = main.AddComponent<MainManager>();
		var save = main.AddComponent<SaveData>();
		save.oRMAccess = orm;
		Set(save, "mainManager", mainManager);
		// The menu's Quit item sends the same Positive message as the quit dialog's yes button.
		Set(menu, "item", new List<AndroidMenuButton.Item> {
			new AndroidMenuButton.Item { text = "Quit", icon = R.drawable.ic_menu_close_clear_cancel, target = device, method = "Positive" },
		});

		var scenes = Add<SceneManager2>("SceneManager2");
		scenes.fadeSprite = Add<UIPanel>("Fade", scenes.gameObject);
		scenes.fadeTime = 0.5f;
		// Added last, so every object above already exists when StartManager is created.
		Obj("Start").AddComponent<StartManager>();
	}

	static void Title()
	{
		var camera = Add<Camera>("Main Camera");
		camera.gameObject.AddComponent<AdjustAspect>();
		var root = Add<UIRoot>("UI Root");
		root.gameObject.AddComponent<NGUIUtilScalableUIRoot>();
		var ui = root.gameObject;
		Add<AnalyticsPageView>("TitlePage", ui).start = true;

		// Mode select: the login bonus panel, then the mode window.
		var mode = Add<ModeSelectManager>("ModeSelect", ui);
		mode.loginBonusWindow = Add<LoginBonus>("LoginBonus", ui, false);
		mode.defaultButtons = Obj("DefaultButtons", ui);
		mode.loginButtons = Obj("LoginButtons", ui);
		mode.window = Window<MessageWindow>("ModeWindow", ui);
		// This button sends no message and only loads the scene. The WorldModeButton beside it
		// carries the Normal mode.
		mode.stageButton = Button("StartButton", mode.window.gameObject, null, null, "StageSelect000");
		mode.stageButton.gameObject.AddComponent<AnalyticsButton>();
		mode.stageButton.gameObject.AddComponent<WorldModeButton>().mode = WorldManager.Mode.Normal;
		mode.window.textMesh.text = "Start";

		var setting = Add<Setting>("Setting", ui);
		setting.window = Window<MessageWindow>("SettingWindow", ui);
		setting.SoundCheckSprite = Add<UISprite>("SoundCheck", setting.window.gameObject);
		setting.NotificationCheckSprite = Add<UISprite>("NotificationCheck", setting.window.gameObject);
		setting.soundLabel = Add<UISprite>("SoundLabel", setting.window.gameObject);
		setting.notificationLabel = Add<UISprite>("NotificationLabel", setting.window.gameObject);
		// Messages go by method name as text, so the compiler won't catch a renamed Setting
		// method. Keep these strings in step with Setting.
		Button("SettingButton", ui, setting, "Open");
		Button("SoundButton", setting.window.gameObject, setting, "ToggleMute");
		Button("NotificationButton", setting.window.gameObject, setting, "ToggleNotification");
		Button("PolicyButton", setting.window.gameObject, setting, "OpenPlivacyPolicy");
		Button("SettingClose", setting.window.gameObject, setting, "Close");

		var shop = Add<DiamondShop>("DiamondShop", ui);
		shop.velue1 = Add<UILabel>("Price1", shop.gameObject);
		shop.velue2 = Add<UILabel>("Price2", shop.gameObject);
		shop.velue3 = Add<UILabel>("Price3", shop.gameObject);
		shop.velue4 = Add<UILabel>("Price4", shop.gameObject);
		shop.velue5 = Add<UILabel>("Price5", shop.gameObject);
		shop.velue6 = Add<UILabel>("Price6", shop.gameObject);

		var heart = Add<Heart>("Hearts", ui);
		heart.heartBase = Add<UISprite>("heart", heart.gameObject).gameObject;
		heart.heartBase.transform.localScale = new Vector3(40, 40, 1);
		heart.heartFrame = Add<UISprite>("heart_frame", heart.gameObject).gameObject;
		heart.fallTarget = Obj("HeartTarget", ui);
		heart.fallTarget.transform.localPosition = new Vector3(0, -300, 0);
		heart.heartParticle = Add<ParticleSystem>("HeartParticle", heart.gameObject);
		heart.heartLoopParticle = Add<ParticleSystem>("HeartLoopParticle", heart.gameObject);
		heart.heartSound = Add<AudioSource>("HeartSound", heart.gameObject);
		heart.animeFilter = Obj("HeartFilter", ui, false);

		var events = Add<EventWindow>("EventMenu", ui);
		events.eventWindow = Window<MessageWindow>("EventWindow", ui);
		var list = events.eventWindow.gameObject;
		events.saturdaySundayButton = EventButton("SaturdaySundayButton", list, WorldManager.Mode.SaturdaySunday);
		events.mondayButton = EventButton("MondayButton", list, WorldManager.Mode.Monday);
		events.tuesdayButton = EventButton("TuesdayButton", list, WorldManager.Mode.Tuesday);
		events.wednesdayButton = EventButton("WednesdayButton", list, WorldManager.Mode.Wednesday);
		events.thursdayButton = EventButton("ThursdayButton", list, WorldManager.Mode.Thursday);
		events.fridayButton = EventButton("FridayButton", list, WorldManager.Mode.Friday);
		events.event1Button = EventButton("EventButton", list, WorldManager.Mode.Event1);
		events.eventWorldButton = Obj("EventWorldButton", ui, false);
		events.eventWorldButtonSprite = Add<UISprite>("EventWorldSprite", events.eventWorldButton);
		events.eventWorldButtonSprite.gameObject.AddComponent<BoxCollider>();
		events.eventWindowLogoSprite = Add<UISprite>("EventLogo", list);
		events.lockSprite = Obj("EventLock", ui, false);
		events.rankingButton = Obj("RankingButton", list, false);
		events.draggablePanel = Add<UIPanel>("EventPanel", list);
		events.dragFillter = Add<UIDragPanelContents>("EventDrag", list);
		Button("EventMenuButton", ui, events, "OpenEventWindow");
		// Close goes to the window itself, not to EventWindow.
		Button("EventClose", list, events.eventWindow, "Close");

		var more = Add<IconManager>("MoreApps", ui);
		more.gameObject.AddComponent<MeshRenderer>().material = new Material("MoreIcon");

		var gift = Add<GiftIndex>("GiftRow", ui);
		gift.textLabel = Add<UILabel>("GiftText", gift.gameObject);
		gift.textLabel.text = "Hammer x3";
		gift.insertTimeLabel = Add<UILabel>("GiftInsertTime", gift.gameObject);
		gift.getTimeLabel = Add<UILabel>("GiftGetTime", gift.gameObject);
		gift.getCountLabel = Add<UILabel>("GiftCount", gift.gameObject);
		gift.icon = Add<UISprite>("GiftIcon", gift.gameObject);
		gift.background = Add<UISprite>("GiftBackground", gift.gameObject);
		// The get button sends OnClick back to its own GiftIndex.
		gift.getButton = Button("GiftGetButton", gift.gameObject, gift, "OnClick");
		Add<UILabel>("GiftGetLabel", gift.getButton.gameObject);
		gift.id = 1;
		// presentType holds the enum as an int, and elementVolume 3 matches the "Hammer x3" label
		// above.
		gift.presentType = (int)BuyDiamondWindow.Category.Hammer;
		gift.elementVolume = 3;
	}

	/// <summary>An event list button with its Title, Date and Icon children: it enters its mode and
	/// loads the stage select.</summary>
	static GameObject EventButton(string name, GameObject parent, WorldManager.Mode mode)
	{
		// As with the start button, this only loads the scene. The mode rides on its
		// WorldModeButton.
		var button = Button(name, parent, null, null, "StageSelect000").gameObject;
		button.AddComponent<WorldModeButton>().mode = mode;
		Add<UILabel>("Title", button);
		Add<UILabel>("Date", button);
		Add<UISprite>("Icon", button);
		return button;
	}

	static void StageSelect()
	{
		Add<Camera>("Main Camera");
		var ui = Add<UIRoot>("UI Root").gameObject;
		Add<StageSelectManager>("StageSelect", ui);
		Button("PlayButton", ui, null, null, "Stage");
		Button("TitleButton", ui, null, null, "Title");
	}

	static void Stage()
	{
		var camera = Add<Camera>("Main Camera");
		var ui = Add<UIRoot>("UI Root").gameObject;

		var board = Add<BlockManager>("BlockManager", ui);
		// game must exist before the board's message lists below are filled with calls to it.
		var game = Add<StageModeManager>("StageModeManager", ui);
		board.eyeCamera = camera;
		board.blockOffsetX = 60;
		board.blockOffsetY = 60;
		board.blockReleaseCount = 3;
		board.addTimeBlockProbability = 5;
		board.particleMaterials = Materials("particle", 5);
		board.sameColorReleaseParticeMaterial = new Material("rainbow");
		board.plateExplosionMaterial = new Material("plate");
		board.hinderExplosionMaterial = new Material("hinder");
		board.hinder2ExplosionMaterial = new Material("hinder2");
		board.lockExplosionMaterial = new Material("lock");
		board.boxExplosionMaterial = new Material("box");
		board.autoMoveBlockExplosionMaterial = new Material("enemy1");
		board.slowBlockExplosionMaterial = new Material("slow");
		board.autoColorChangeBlockExplosionMaterial = new Material("colorChange");
		board.autoLongSwapBlockExplosionMaterial = new Material("enemy2");
		board.bombSound = Add<AudioSource>("BombSound", board.gameObject);
		board.damageSound = Add<AudioSource>("DamageSound", board.gameObject);
		board.lineReleaseSound = Add<AudioSource>("LineSound", board.gameObject);
		board.rainbowSound = Add<AudioSource>("RainbowSound", board.gameObject);
		board.EnemyExplosionSound = Add<AudioSource>("EnemySound", board.gameObject);
		board.fallFinishSound = Add<AudioSource>("FallSound", board.gameObject);
		board.releaseSound = Add<AudioSource>("ReleaseSound", board.gameObject);
		// Add relies on BlockManager creating these two lists itself. comboFinishCallMethodList is
		// replaced outright, dropping any entry it started with.
		board.swapSuccessCallMethodList.Add(Call(game, "RestTouchDecrement"));
		board.judgeTimingCallMethodList.Add(Call(game, "CheckClear"));
		board.comboFinishCallMethodList = new List<CallMethod> { Call(game, "CheckGameOver") };
		board.hintMark = Add<UISprite>("Hint", ui, false);
		board.slowUI = Obj("SlowUI", ui, false);
		board.slowGauge = Obj("SlowGauge", board.slowUI);
		board.slowTimeLogo = Add<UISprite>("SlowLogo", board.slowUI);
		board.slowParticle = Add<ParticleSystem>("SlowParticle", ui);
		board.Moves5Left = Obj("Moves5Left", ui, false);
		board.Moves5Left.AddComponent<UILabel>().text = "5 moves left";
		var bannerScale = board.Moves5Left.AddComponent<TweenScale>();
		bannerScale.from = new Vector3(2, 2, 1);
		// Both tweens start disabled, so neither runs when the scene is built. When the fade ends
		// it calls FinishMoves5Left on the board.
		bannerScale.enabled = false;
		var bannerFade = board.Moves5Left.AddComponent<TweenAlpha>();
		bannerFade.duration = 2f;
		bannerFade.to = 0;
		bannerFade.eventReceiver = board.gameObject;
		bannerFade.callWhenFinished = "FinishMoves5Left";
		bannerFade.enabled = false;

		// One cell, which CreateBlocks copies 81 times.
		var grid = Obj("Board", ui);
		var cell = Add<Block>("BlockBase", grid);
		// Nine cells 60 apart, starting at -240, end at -240 + 8 × 60 = 240, which centres a 9 × 9
		// board on the origin.
		cell.transform.localPosition = new Vector3(-240, 240, 0);
		cell.blockManager = board;
		cell.sprite = Add<UISprite>("Sprite", cell.gameObject);
		cell.background = Obj("Background", cell.gameObject);
		Add<UISprite>("Background", cell.background);
		cell.hideSprite = Add<UISprite>("Cover", cell.gameObject);
		cell.plate = Add<UISprite>("Plate", cell.gameObject);
		cell.plate.enabled = false;
		cell.particle = Add<ParticleSystem>("Particle", cell.gameObject);
		cell.bonusParticle = Add<ParticleSystem>("BonusParticle", cell.gameObject);
		cell.bigParticle = Add<ParticleSystem>("BigParticle", cell.gameObject);
		cell.plateExplosion = Add<ParticleSystem>("PlateExplosion", cell.gameObject);
		board.blockBase = cell;

		// The effect templates that the pools copy.
		var effects = Add<BlockEffectManager>("Effects", ui);
		effects.blockManager = board;
		// The templates start inactive, so the originals stay hidden.
		var release = Add<ReleaseEffect>("ReleaseEffect", grid, false);
		release.sprite = Add<UISprite>("Sprite", release.gameObject);
		release.particle = Add<ParticleSystem>("Particle", release.gameObject);
		board.lineXReleaseEffect = Add<LineReleaseEffect>("LineXEffect", grid, false);
		board.lineXReleaseEffect.sprite = Add<UISprite>("Sprite", board.lineXReleaseEffect.gameObject);
		board.lineYReleaseEffect = Add<LineReleaseEffect>("LineYEffect", grid, false);
		board.lineYReleaseEffect.sprite = Add<UISprite>("Sprite", board.lineYReleaseEffect.gameObject);
		board.nineReleaseEffect = Add<NineReleaseEffect>("NineEffect", grid, false);
		board.nineReleaseEffect.sprite = Add<UISprite>("Sprite", board.nineReleaseEffect.gameObject);
		board.rainbowBlockEffect = Add<RainbowBlockEffect>("RainbowEffect", grid, false);
		board.rainbowBlockEffect.sprite = Add<UISprite>("Sprite", board.rainbowBlockEffect.gameObject);
		board.damageEffect = Add<DamageEffect>("DamageEffect", grid, false);
		board.damageEffect.sprite = Add<UISprite>("Sprite", board.damageEffect.gameObject);
		var enemy = Add<EnemyExplosion>("EnemyExplosion", grid, false);
		enemy.sprite = Add<UISprite>("Sprite", enemy.gameObject);
		enemy.particle = Add<ParticleSystem>("Particle", enemy.gameObject);
		// The curve rises to 0.5 halfway and falls back to 0. The stub curve is linear, so
		// Evaluate(0.25) gives 0.25.
		enemy.positionYCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 0.5f), new Keyframe(1, 0));
		var change = Add<TypeChangeEffect>("TypeChangeEffect", grid, false);
		change.sprite = Add<UISprite>("Sprite", change.gameObject);
		change.particle = Add<ParticleSystem>("Particle", change.gameObject);

		// The gauges.
		game.blockManager = board;
		// One TimeGauge, shared by the board and the stage.
		game.timeGauge = board.timeGauge = Add<TimeGauge>("TimeGauge", ui);
		game.timeGauge.timeGaugePrefab = Obj("Gauge", game.timeGauge.gameObject);
		game.timeGauge.timeLogoPrefab = Obj("TimeLogo", game.timeGauge.gameObject);
		game.timeGauge.bgPrefab = Obj("GaugeBackground", game.timeGauge.gameObject);
		game.timeGauge.addTimeLabel = Add<UILabel>("AddTime", game.timeGauge.gameObject);
		game.timeGauge.restTimeLabel = Add<UILabel>("Time", game.timeGauge.gameObject);
		game.score = Add<Score>("Score", ui);
		game.score.numberLabel = Add<UILabel>("ScoreLabel", game.score.gameObject);
		game.effect = Add<Effect>("ComboEffect", ui);
		game.effect.label = Add<UILabel>("ComboLabel", game.effect.gameObject);
		game.effect.label.gameObject.AddComponent<TweenScale>().from = new Vector3(2, 2, 1);
		game.effect.label.gameObject.AddComponent<TweenAlpha>().from = 1;
		// GetComponent finds the TweenAlpha added on the line above, whose from was set there. The
		// label fades from 1 to 0 and its scale tween starts at 2.
		game.effect.label.GetComponent<TweenAlpha>().to = 0;
		game.restTouchLabel = Add<UILabel>("Moves", ui);
		game.stageNumberText = Add<UILabel>("StageNumber", ui);
		game.analyticsPageView = Add<AnalyticsPageView>("StagePage", ui);
		game.analyticsPageView.start = true;

		// The goals, shown while their count is above zero.
		game.layoutWidth = 60;
		game.layoutLeftPos = -200;
		game.clearBlockA = Obj("GoalClearA", ui, false);
		game.clearBlockARestLabel = Add<UILabel>("Count", game.clearBlockA);
		game.clearBlockB = Obj("GoalClearB", ui, false);
		game.clearBlockBRestLabel = Add<UILabel>("Count", game.clearBlockB);
		game.clearBlockC = Obj("GoalClearC", ui, false);
		game.clearBlockCRestLabel = Add<UILabel>("Count", game.clearBlockC);
		game.plateIcon = Obj("GoalPlate", ui, false);
		game.plateRestLabel = Add<UILabel>("Count", game.plateIcon);
		game.enemyIcon = Obj("GoalEnemy", ui, false);
		game.enemyRestLabel = Add<UILabel>("Count", game.enemyIcon);
		game.colorIconOriginal = Obj("GoalColor", ui, false);
		Add<UISprite>("Sprite", game.colorIconOriginal);
		Add<UILabel>("Label", game.colorIconOriginal);

		// The result: logos stay transparent until a result fades one in.
		var result = game.resultWindow = Add<ResultWindow>("ResultWindow", ui, false);
		// The result window and the stage share one logo sprite.
		game.resultLogo = result.resultLogo = Add<UISprite>("ResultLogo", result.gameObject);
		game.clearLogo = Add<UISprite>("ClearLogo", result.gameObject);
		game.clearLogo.spriteName = "logo_clear";
		game.gameOverLogo = Add<UISprite>("GameOverLogo", result.gameObject);
		game.gameOverLogo.spriteName = "logo_gameover";
		result.retryButton = Button("RetryButton", result.gameObject, game, "Retry");
		result.retryLogo = Add<UISprite>("RetryLogo", result.retryButton.gameObject);
		Button("ResultBack", result.gameObject, game, "StageBack");
		game.getBlockPointLabel = Add<UILabel>("BlockPoint", result.gameObject);
		game.starBase = Obj("Star", result.gameObject);
		Add<AudioSource>("StarSound", game.starBase);
		game.starWaku = Obj("StarFrame", result.gameObject);

		// The pause menu on the back key; closing it lets play go on.
		game.menuWindow = Window<Window>("MenuWindow", ui);
		game.menuWindow.closeFinishMethodList.Add(CrossCall(game, "StopFinishWindowClose"));
		Button("MenuClose", game.menuWindow.gameObject, game.menuWindow, "Close");
		game.backButtons = new List<TouchMessage> { Button("MenuBack", game.menuWindow.gameObject, null, null) };

		game.continueWindow = Window<MessageWindow>("ContinueWindow", ui);
		Button("ContinueButton", game.continueWindow.gameObject, game, "Continue");
		Button("GiveUpButton", game.continueWindow.gameObject, game, "OpenGameOver");
		game.restContinueLabel = Add<UILabel>("Tickets", ui);
		game.restLifeLabel = Add<UILabel>("Lives", ui);

		// The shop: one buy window for every item button, and the diamond shop behind its plus.
		game.diamondShopWindow = Window<MessageWindow>("DiamondShopWindow", ui);
		game.shopDiamondList = new List<UILabel> { Add<UILabel>("Diamonds", ui) };
		var buyWindow = Window<MessageWindow>("BuyWindow", ui);
		// The BuyDiamondWindow component sits on a child of buyWindow, and buy.window points back
		// at it. Its two method lists start empty.
		var buy = Add<BuyDiamondWindow>("BuyButton", buyWindow.gameObject);
		buy.gameObject.AddComponent<BillingControllerCustom>();
		buy.window = buyWindow;
		buy.title = Add<UILabel>("BuyTitle", buyWindow.gameObject);
		buy.text = Add<UILabel>("BuyText", buyWindow.gameObject);
		buy.text2 = Add<UILabel>("BuyText2", buyWindow.gameObject);
		buy.diamondText = Add<UILabel>("BuyPrice", buyWindow.gameObject);
		buy.itemSprite = Add<UISprite>("BuyItem", buyWindow.gameObject);
		buy.plusButton = Button("PlusButton", buyWindow.gameObject, game, "OpenDiamondShopWindow").gameObject;
		buy.buySccessMethodList = new List<CallMethod>();
		buy.buyCloseMethodList = new List<CallMethod>();
		Button("BuyClose", buyWindow.gameObject, buyWindow, "Close");
		// Closing the buy window calls the same StopFinishWindowClose as closing the pause menu.
		buyWindow.closeFinishMethodList.Add(CrossCall(game, "StopFinishWindowClose"));

		game.hammerIcon = ItemButton("HammerButton", ui, buy, BuyDiamondButton.ItemType.Hammer, game, "OnClickHammerButton");
		Add<BreathMove>("HammerIcon", game.hammerIcon.gameObject).rotMoveSpeed = new Vector3(0, 0, 10);
		game.restHammerText = Add<UILabel>("Hammers", ui);
		game.hammerParticle = Add<ParticleSystem>("HammerParticle", ui);
		game.rainbowButton = ItemButton("RainbowButton", ui, buy, BuyDiamondButton.ItemType.Rainbow, game, "OnClickRainbowButton");
		game.rainbowSprite = Add<BreathMove>("RainbowIcon", game.rainbowButton.gameObject);
		game.rainbowSprite.rotMoveSpeed = new Vector3(0, 0, 10);
		game.restRainbowText = Add<UILabel>("Rainbows", ui);
		game.continueTicketBuyButton = ItemButton("TicketBuyButton", ui, buy, BuyDiamondButton.ItemType.ContinueTicket, null, null);
		game.continueTicketBuyButton.directFlag = true;
		game.lifeBuyButton = ItemButton("LifeBuyButton", ui, buy, BuyDiamondButton.ItemType.LifeUp, null, null);

		game.itemGetWindow = Window<MessageWindow>("ItemGetWindow", ui);
		Add<UISprite>("GetItemSprite", game.itemGetWindow.gameObject);
		Add<UILabel>("GetItemName", game.itemGetWindow.gameObject);
		Add<UILabel>("GetPowerText", game.itemGetWindow.gameObject);
		// Close is appended after GetDiamond, so the list holds the stage's message first.
		Button("ItemGetButton", game.itemGetWindow.gameObject, game, "GetDiamond").sendObjects.Add(new TouchMessage.SendObject(game.itemGetWindow.gameObject, "Close", ""));

		var mission = Add<MissionWindow>("Mission", ui);
		mission.window = Window<MessageWindow>("MissionWindow", ui);
		mission.blockManager = board;
		mission.stageModeManager = game;
		mission.bossLabel = Add<UILabel>("Boss", ui);
	}

	/// <summary>An item button: its own click goes to the stage (or opens the buy window when it has
	/// no stage message), and it fills the shared buy window.</summary>
	static BuyDiamondButton ItemButton(string name, GameObject parent, BuyDiamondWindow window, BuyDiamondButton.ItemType item, Component target, string method)
	{
		var button = Button(name, parent, target, method).gameObject.AddComponent<BuyDiamondButton>();
		button.itemType = item;
		button.buyDiamondWindow = window;
		// True exactly when no stage message was given, as for the ticket and life buttons.
		button.onClickFlag = target == null;
		return button;
	}
}
