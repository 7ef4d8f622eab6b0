/*
 * Registers four scene builders with Runtime by name. Each one creates GameObjects in code with
 * the names, parents, local positions and components that the game scripts look up, and sets their
 * inspector fields. Boot makes the engine object with its managers and milestone table, the camera
 * rig and the loading screen. Common and FE add GUI skins, layout rects and the list rows. Game
 * builds the table, the ball prefab, the bonus objects, the menus and the scoreboard. Assets are
 * blank: textures are 1x1, and sounds, materials and skin styles only carry names taken from their
 * fields or enum members.
 */
using System;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Stands in for the scene files of the Unity editor: builds in code, per scene, the objects that
/// the scripts look up by name, with their components, inspector values, blank placeholder assets
/// named after their fields, and the prefabs. Layout rects are authored for 640x960.
/// </summary>
public static class Scenes
{
	// The front end's orthographic camera shows 4.4 screen pixels per world unit on a 960-high
	// screen: the four rows at y 53, 20, -13 and -46 sit between the header and the bottom bar.
	public const float FeOrthographicSize = 110f;
	public static readonly string[] Lists = { "PrizesTables", "PrizesBalls", "PrizesPrizes", "ShopTickets", "ShopThemes", "ShopUpgrade", "ShopTimeSaver" };
	
	public static void Register()
	{
		Runtime.RegisterScene("Boot", Boot);
		Runtime.RegisterScene("Common", Common);
		Runtime.RegisterScene("FE", Fe);
		Runtime.RegisterScene("Game", Game);
	}
	
	/***************************************************************
	 * Boot: the engine object, the camera rig and the loading screen
	 ***************************************************************/
	static void Boot()
	{
		GameObject engine = Make("GameEngine", null);
		GameFlow gameFlow = Fill(engine.AddComponent<GameFlow>());
		gameFlow.wavesBannerPos = R(0, 0, 640, 90);
		engine.AddComponent<LoadManager>();
		// The ticket milestones of ScoreManager.ResetRewardInfo, as level and ticket bonus pairs.
		int[] levels = { 10, 25, 50, 50, 200, 75, 300, 25, 400, 50, 500, 75, 700, 25, 800, 50, 900, 75, 1250, 50,
			1500, 75, 1750, 100, 2000, 50, 2500, 75, 2750, 100, 3000, 75, 3250, 100, 3500, 125, 4000, 75, 4250, 100,
			4500, 125, 4750, 75, 5000, 100, 5250, 125, 5750, 75, 6000, 100, 6250, 125, 6500, 75, 6750, 100, 7000, 75,
			7250, 100, 7750, 125, 8000, 150, 8250, 100, 8500, 125, 8750, 150, 9000, 100, 9250, 125, 9500, 150, 9750, 100 };
		ScoreManager scoreManager = engine.AddComponent<ScoreManager>();
		scoreManager.gamesPlayedLevels = new ScoreManager.GamesPlayedLevel[levels.Length / 2];
		for(int i = 0; i < scoreManager.gamesPlayedLevels.Length; i++)
		{
			ScoreManager.GamesPlayedLevel level = new ScoreManager.GamesPlayedLevel();
			level.level = levels[2 * i];
			level.ticketBonus = levels[2 * i + 1];
			level.prizeBonus = "ticket";
			scoreManager.gamesPlayedLevels[i] = level;
		}
		Fill(engine.AddComponent<AssetBundleManager>());
		engine.AddComponent<Leaderboards>();
		
		// The rig: Zoom carries the roll and the zoom towards the holes, CameraRotation the pose
		// that CameraLogic sets: behind the lane's start, above the ball (y 0.38), looking down the
		// lane along -z. SetFeCamera puts both back at the origin, looking +z at the rows (z 0.31).
		GameObject zoom = Make("Zoom", null);
		GameObject rotation = Make("CameraRotation", zoom);
		GameObject shake = Make("Shake", rotation);
		GameObject cameraObject = Make("Main Camera", shake);
		cameraObject.tag = "MainCamera";
		Camera camera = cameraObject.AddComponent<Camera>();
		camera.fieldOfView = 45f;
		camera.orthographicSize = FeOrthographicSize;
		CameraLogic cameraLogic = cameraObject.AddComponent<CameraLogic>();
		cameraLogic.rotationSpeed = 1f;
		cameraLogic.maxRotationAngle = 15f;
		cameraLogic.translationSpeed = 5f;
		cameraLogic.zoomPosition = new Vector3(0f, 0.5f, -1.2f);
		cameraLogic.iPhoneTransform = new Vector3(0f, 0.5f, 0.7f);
		cameraLogic.iPhoneRotation = new Vector3(0f, 180f, 0f);
		cameraLogic.iPhoneFov = 45f;
		cameraLogic.iPadTransform = new Vector3(0f, 0.55f, 0.75f);
		cameraLogic.iPadRotation = new Vector3(0f, 180f, 0f);
		cameraLogic.iPadFov = 42f;
		Tween(shake, "Shake", 0.4f, "ShakeEnd", cameraObject);
		
		LoadingAnimation loading = Fill(Make("LoadingAnimation", null).AddComponent<LoadingAnimation>());
		loading.cycleTime = 0.25f;
		loading.gradientPos = R(0, 0, 640, 960);
		loading.logoPos = R(120, 80, 400, 160);
		loading.devicePos = R(220, 280, 200, 280);
		loading.loadingPos = R(170, 620, 300, 60);
		loading.downPos = R(170, 600, 300, 60);
		loading.loadingPos2 = R(170, 680, 300, 60);
		loading.ipadDownPos = loading.downPos;
		loading.ipadLoadingPos2 = loading.loadingPos2;
		loading.dotPos = new Rect[5];
		for(int i = 0; i < loading.dotPos.Length; i++)
		{
			loading.dotPos[i] = R(195 + 50 * i, 780, 30, 30);
		}
		loading.dotArrowPos = R(445, 775, 40, 40);
	}
	
	/***************************************************************
	 * Common: the skin and bars shared by the front end and the game
	 ***************************************************************/
	static void Common()
	{
		CommonAssets common = Fill(Make("Common", null).AddComponent<CommonAssets>());
		common.guiSkin = Skin("CommonSkin", typeof(CommonAssets.GUISKIN_CUSTOM));
		common.mainMenuButtonPos = R(20, 860, 280, 80);
		common.androidCommon.mainMenuButtonPos = common.mainMenuButtonPos;
		common.bottomBackingPos = R(0, 840, 640, 120);
		common.bottomBackingDividerPos = R(318, 850, 4, 100);
		common.optionPanelTopliningPos = R(0, 836, 640, 4);
		common.ticketIconPos = R(360, 100, 60, 60);
	}
	
	/***************************************************************
	 * FE: menus, lists and the large thumbnail
	 ***************************************************************/
	static void Fe()
	{
		GameObject rowPrefab = Runtime.MakePrefab(Row(null, 0f));
		
		// The children are made before the root so that they Awake first: FE.Awake deactivates the
		// upgrade and time saver rows, which must have found their parts by then.
		GameObject assetsObject = Make("FEAssets", null);
		FEAssets a = Fill(assetsObject.AddComponent<FEAssets>());
		a.guiSkin = Skin("FESkin", typeof(FEAssets.GUISKIN_CUSTOM));
		a.common.backButtonPos = R(20, 860, 280, 80);
		a.common.backButtonDividerPos = R(318, 850, 4, 100);
		a.common.topTexturePos = a.common.topTexturePos2 = a.common.topTexturePos3 = R(0, 0, 640, 840);
		a.common.topTextureSubMenuPos = R(0, 0, 640, 180);
		a.common.confirmBlackPos = R(0, 0, 640, 960);
		a.common.confirmBackgroundPos = R(70, 300, 500, 320);
		a.common.confirmTextPos = a.androidFe.confirmTextPos = R(100, 340, 440, 80);
		a.common.confirmYesPos = R(110, 480, 190, 100);
		a.common.confirmNoPos = R(340, 480, 190, 100);
		FEAssets.MainMenu m = a.mainMenu;
		m.logoPos = a.androidFe.mainMenuLogoPos = R(120, 110, 400, 180);
		m.playButtonPos = R(195, 300, 250, 250);
		m.shopButtonPos = R(40, 600, 260, 120);
		m.prizesButtonPos = R(340, 600, 260, 120);
		m.audioTogglePos = R(20, 860, 130, 80);
		m.infoTogglePos = R(180, 860, 130, 80);
		m.snsTogglePos = a.androidFe.snsTogglePos = R(340, 860, 130, 80);
		m.bottomBackingDividerPos = R(158, 850, 4, 100);
		m.snsOverlayBackingPos = m.infoOverlayBackingPos = R(40, 280, 560, 540);
		m.snsHorizontalRulePos = m.infoHorizontalRulePos = R(40, 350, 560, 4);
		m.snsTitlePos = m.infoTitlePos = R(170, 290, 300, 50);
		m.gameCenterPos = R(60, 380, 80, 80);
		m.gameCenterLoggedInTextPos = m.gameCenterLoggedOffTextPos = R(160, 400, 220, 40);
		m.gameCenterLoginPos = R(400, 385, 170, 70);
		m.twitterPos = R(60, 500, 80, 80);
		m.twitterLoggedInTextPos = m.twitterLoggedOffTextPos = R(160, 520, 220, 40);
		m.twitterLoginPos = R(400, 505, 170, 70);
		m.facebookPos = R(60, 620, 80, 80);
		m.facebookLoggedInTextPos = m.facebookLoggedOffTextPos = R(160, 640, 220, 40);
		m.facebookLoginPos = R(400, 625, 170, 70);
		m.infoFanPagePos = R(120, 390, 400, 100);
		m.infoWebsitePos = m.ipadInfoWebsitePos = R(120, 520, 400, 100);
		m.infoMoreGamesPos = R(120, 650, 400, 100);
		FEAssets.PrizesMenu p = a.prizesMenu;
		p.redeemPrizesTitlePos = a.androidFe.prizesMenuRedeemPrizesTitlePos = R(120, 110, 400, 60);
		p.horizontalRulePos = R(40, 185, 560, 4);
		p.ticketIconMainPos = R(200, 200, 60, 60);
		p.ticketDataMainPos = a.androidFe.prizesMenuTicketDataMainPos = R(270, 200, 200, 60);
		p.ballsButtonPos = R(60, 290, 520, 130);
		p.tablesButtonPos = R(60, 440, 520, 130);
		p.prizesButtonPos = R(60, 590, 520, 130);
		p.exclusivesButtonPos = R(60, 730, 520, 100);
		p.ticketIconSubMenuPos = R(360, 100, 60, 60);
		p.ticketDataSubMenuPos = a.androidFe.prizesMenuTicketDataSubMenuPos = R(430, 100, 190, 60);
		FEAssets.ShopMenu s = a.shopMenu;
		s.shopTitlePos = s.ticketsTitlePos = s.themesTitlePos = R(170, 100, 300, 60);
		s.upgradeTitlePos = s.timeSaverTitlePos = R(120, 100, 400, 60);
		s.horizontalRulePos = R(40, 175, 560, 4);
		s.upgradeButtonPos = R(60, 200, 520, 120);
		s.ticketsButtonPos = R(60, 340, 520, 120);
		s.themesButtonPos = R(60, 480, 520, 120);
		s.timeSaverButtonPos = R(60, 620, 520, 120);
		s.upgradeKeepProgressPos = a.androidFe.upgradeKeepProgressPos = R(60, 200, 520, 60);
		s.upgradeNoAdsPos = a.androidFe.upgradeNoAdsPos = R(60, 270, 520, 60);
		s.upgradeExclusivesPos = a.androidFe.upgradeExclusivesPos = R(60, 340, 520, 60);
		s.upgradeExclusivesBall1Pos = R(100, 420, 120, 120);
		s.upgradeExclusivesBall2Pos = R(260, 420, 120, 120);
		s.upgradeExclusivesBall3Pos = R(420, 420, 120, 120);
		s.timeSaverDisclaimerPos = a.androidFe.timeSaverDisclaimerPos = R(60, 200, 520, 60);
		s.timeSaverIncludesUpdatesPos = a.androidFe.timeSaverIncludesUpdatesPos = R(60, 270, 520, 60);
		s.timeSaverSoldSeparatelyPos = a.androidFe.timeSaverSoldSeparatelyPos = R(60, 340, 520, 60);
		s.timeSaverUnlockEverythingPos = a.androidFe.timeSaverUnlockEverythingPos = R(60, 410, 520, 60);
		
		GameObject[] children = new GameObject[Lists.Length + 4];
		children[0] = assetsObject;
		for(int i = 0; i < Lists.Length; i++)
		{
			children[i + 1] = Make(Lists[i], null);
		}
		// The single upgrade and time saver rows take the fourth row's place, below their texts.
		Row(children[6], -46f);
		Row(children[7], -46f);
		children[8] = GuiTexture("ThumbnailLarge", null, 0.5f, 0.5f, R(-200, -200, 400, 400)).gameObject;
		children[9] = GuiTexture("ThumbnailLargeBorder", null, 0.5f, 0.5f, R(-210, -210, 420, 420)).gameObject;
		children[10] = GuiTexture("ZoomOut", null, 0.74f, 0.75f, R(-40, -40, 80, 80)).gameObject;
		GameObject root = Make("FE", null);
		foreach(GameObject child in children)
		{
			child.transform.parent = root.transform;
		}
		FE fe = root.AddComponent<FE>();
		fe.listObjectPrefab = (ListObject)rowPrefab.GetComponent(typeof(ListObject));
	}
	
	// A list row: collider for taps, thumbnail, title, price, lock and selection marks.
	static GameObject Row(GameObject parent, float y)
	{
		GameObject row = Make("ListObject", parent, 0f, y, 0.310f);
		BoxCollider box = row.AddComponent<BoxCollider>();
		box.size = new Vector3(130f, 30f, 1f);
		Model("Thumbnail", row, -50f, 0f);
		Make("Title", row, -30f, 6f, 0f).AddComponent<TextMesh>();
		Make("Price", row, -30f, -7f, 0f).AddComponent<TextMesh>();
		Model("Lock", row, 50f, 0f);
		Model("Selected", row, 50f, 0f);
		row.AddComponent<ListObject>();
		return row;
	}
	
	/***************************************************************
	 * Game: the table, the balls, the bonuses and the in-game menus
	 ***************************************************************/
	static void Game()
	{
		GameObject game = Make("Game", null);
		MainGame mainGame = Fill(game.AddComponent<MainGame>());
		// A swipe's world length at the camera's distance (0.7): 0.58 units a screen height. A quick
		// (0.15 s) swipe of 600 pixels gives power above 0.9; a short slow one the 0.2 floor.
		mainGame.xSensitivity = 1f;
		mainGame.ballStartSensitivity = 1f;
		mainGame.swipeMinLength = 0.02f;
		mainGame.swipeMaxLength = 0.35f;
		mainGame.ipadSwipeMaxLength = 0.42f;
		mainGame.swipeMinTime = 0.1f;
		mainGame.swipeMaxTime = mainGame.ipadSwipeMaxTime = 0.5f;
		mainGame.swipeLengthFactor = 0.5f;
		mainGame.maxAngle = 30f;
		mainGame.fontColor = Color.white;
		mainGame.xpMenuGamesPlayedPos = mainGame.rewardMenuGamesPlayedPos = new Vector3(0f, 0.04f, 0f);
		mainGame.xpMenuNextLevelPos = mainGame.rewardMenuNextLevelPos = new Vector3(0f, 0f, 0f);
		mainGame.xpMenuRewardTicketDataPos = mainGame.rewardMenuRewardTicketDataPos = mainGame.gameOverRewardTicketPos = new Vector3(0f, -0.04f, 0f);
		mainGame.gameOverHighScorePos = new Vector3(0f, 0.06f, 0f);
		mainGame.gameOverScorePos = new Vector3(0f, 0.03f, 0f);
		mainGame.gameOverTicketsPos = new Vector3(0f, 0f, 0f);
		mainGame.gameOverTotalTicketsPos = new Vector3(0f, -0.03f, 0f);
		mainGame.rewardMenuBlackPos = R(0, 0, 640, 960);
		GuiTexture("PauseButton", game, 1f, 1f, R(-110, -200, 100, 100));
		GuiTexture("XpButton", game, 0f, 1f, R(10, -200, 100, 100));
		
		// Menus sit in front of the camera; MainGame moves them under it.
		Menu(game, "PauseMenu", "PauseTitle", "HorizontalRule");
		Menu(game, "GameOverMenu", "GameOverTitle", "HorizontalRule", "Logo", "HighScoreData", "ScoreData", "TicketsData", "TotalTicketsData");
		Menu(game, "RewardMenu", "ExtraTicketsTitle", "NewPrizeTitle", "HorizontalRule", "Logo", "RewardTicket", "GamesPlayedData", "NextLevelData", "RewardTicketData");
		Menu(game, "XpMenu", "GamesPlayedTitle", "HorizontalRule", "Logo", "RewardTicket", "GamesPlayedData", "NextLevelData", "RewardTicketData");
		
		GameAssets g = Fill(Make("GameAssets", game).AddComponent<GameAssets>());
		g.guiSkin = Skin("GameSkin", typeof(GameAssets.GUISKIN_CUSTOM));
		g.pauseMenu.resumeButton = R(120, 200, 400, 100);
		g.pauseMenu.restartButton = g.ipadSpecific.restartButtonPos = R(120, 320, 400, 100);
		g.pauseMenu.storeButton = g.androidGame.storeButton = R(120, 440, 400, 100);
		g.pauseMenu.ticketsButton = g.androidGame.ticketsButton = R(120, 560, 400, 100);
		g.pauseMenu.audioToggle = g.androidGame.audioToggle = R(330, 860, 140, 80);
		g.pauseMenu.tiltToggle = g.androidGame.tiltToggle = R(480, 860, 140, 80);
		g.ipadSpecific.mainMenuButtonPos = R(20, 860, 280, 80);
		g.xpMenu.xpDataPos = R(120, 300, 400, 60);
		g.xpMenu.xpNextDataPos = R(120, 380, 400, 60);
		g.xpMenu.xpRewardPrizePos = g.xpMenu.iPadxpRewardPrizePos = g.androidGame.xpRewardPrizePos = g.androidGame.xpRewardPrizePos480x854 = R(220, 460, 200, 200);
		g.xpMenu.lockPos = g.xpMenu.iPadLockPos = g.androidGame.lockPos = R(380, 460, 60, 60);
		g.xpMenu.resumeButtonPos = R(120, 700, 400, 100);
		g.gameOver.logoPos = R(170, 110, 300, 80);
		g.gameOver.highScoreDataPos = R(120, 450, 400, 40);
		g.gameOver.scoreDataPos = R(120, 500, 400, 40);
		g.gameOver.ticketsDataPos = R(120, 550, 400, 40);
		g.gameOver.totalTicketsDataPos = R(120, 600, 400, 40);
		g.gameOver.facebookPos = g.gameOver.ipadFacebookPos = R(120, 680, 190, 100);
		g.gameOver.twitterPos = g.gameOver.ipadTwitterPos = R(330, 680, 190, 100);
		
		GameAudioAssets audio = Fill(Make("GameAudioAssets", game).AddComponent<GameAudioAssets>());
		audio.ballClackVolumeFactor = audio.alleyBankVolumeFactor = audio.hitRubberVolumeFactor = 0.5f;
		audio.hitBackingVolumeFactor = audio.hitGuardVolumeFactor = 0.5f;
		
		// Straight-line physics: a ball keeps y 0.38 and slows by drag 0.3, so it runs v/0.3 units.
		// The weakest throw (power 0.2) starts at 1.6 units/s and runs 5.3; a full one starts at 8
		// and reaches the holes in about 0.3 s.
		GameObject ball = Make("Ball", null);
		ball.tag = "Ball";
		Rigidbody body = ball.AddComponent<Rigidbody>();
		body.mass = 0.1f;
		body.drag = 0.3f;
		ball.AddComponent<SphereCollider>().radius = 0.035f;
		Model("TrailRenderer", ball, 0f, 0f);
		Make("Fire", ball).AddComponent<ParticleEmitter>();
		Make("BlueFire", ball).AddComponent<ParticleEmitter>();
		Model("ball_generic", ball, 0f, 0f);
		Ball ballScript = ball.AddComponent<Ball>();
		ballScript.inHoleSpeed = new Vector3(0f, -0.5f, -0.5f);
		ballScript.spinFactor = 0.05f;
		Runtime.MakePrefab(ball);
		
		GameObject shadow = Make("Shadow", null);
		shadow.AddComponent<Renderer>();
		Shadow shadowScript = shadow.AddComponent<Shadow>();
		shadowScript.myOffset = new Vector3(0f, -0.034f, 0f);
		Runtime.MakePrefab(shadow);
		
		BallManager ballManager = Make("BallManager", game).AddComponent<BallManager>();
		ballManager.ball = ballScript;
		ballManager.numBalls = 9;
		ballManager.maxBallPushForce = 0.8f;
		ballManager.shadowPrefab = shadowScript;
		
		GameObject hud = Make("BonusHud", null, 0f, -0.05f, 0.5f);
		hud.AddComponent<Renderer>();
		hud.AddComponent<PackedSprite>();
		BonusHud hudScript = hud.AddComponent<BonusHud>();
		hudScript.iPhonePosX = 0.06f;
		hudScript.iPadPosX = 0.08f;
		Tween(hud, "MoveUp", 1f, "MoveUpEnd", null);
		Runtime.MakePrefab(hud);
		
		GameObject bonus = Make("BonusManager", game);
		BonusManager bonusManager = bonus.AddComponent<BonusManager>();
		bonusManager.bonusHudPrefab = hudScript;
		bonusManager.numBonusTickets = 10;
		bonusManager.pos = new Vector3[7];
		for(int i = 0; i < 7; i++)
		{
			bonusManager.pos[i] = new Vector3(HoleX(i), 0.5f, -2.3f);
		}
		foreach(string name in new string[] { "MultiplierBonusIcon", "BallsBonusIcon", "TicketsBonusIcon" })
		{
			GameObject icon = Make(name, bonus);
			icon.AddComponent<BonusIcon>();
			Tween(icon, "Launch", 0.5f, "LaunchComplete", bonus);
			Tween(icon, "ScaleUp", 0.5f, null, null);
			Tween(icon, "Pulse", 1f, null, null);
			GameObject icons = Make("bonus_icons3D", icon);
			Model("bonus_icon3D_balls", icons, 0f, 0f);
			Model("bonus_icon3D_multiplier", icons, 0f, 0f);
			Model("bonus_icon_3D_tickets", icons, 0f, 0f);
		}
		GameObject huds = Make("BonusHuds", bonus);
		GameObject onFire = Make("OnFire", huds, 0f, 0.05f, 0.5f);
		Tween(onFire, "ScaleUp", 0.5f, "EndOnFire", bonus);
		Sprite("OnFireText", onFire);
		Sprite("OnFireLogo", onFire);
		GameObject blueFire = Make("BlueFire", huds, 0f, 0.05f, 0.5f);
		Tween(blueFire, "ScaleUp", 0.5f, "EndBlueFire", bonus);
		Tween(blueFire, "Rotate", 0.5f, null, null);
		Sprite("BlueFireText", blueFire);
		Sprite("BlueFireLogo", blueFire);
		foreach(string name in new string[] { "PerfectBonus", "Perfect100", "Perfect50" })
		{
			GameObject perfect = Make(name, huds, 0f, 0f, 0.5f);
			perfect.AddComponent<Renderer>();
			Tween(perfect, "Move", 1.5f, null, null);
		}
		
		// The lane runs from z 0 along -z between two walls; the ball hops at z -1.95 into seven
		// holes side by side (index 0 on the player's left, +x), with the backboard and a wide
		// gutter behind them.
		GameObject table = Make("Table", game);
		table.AddComponent<Table>();
		Box("BallHop", table, new Vector3(0f, 0.38f, -2f), new Vector3(0.7f, 0.3f, 0.1f), "BallHop", false);
		int[] scores = { 10, 20, 30, 40, 50, 100, 100 };
		for(int i = 0; i < scores.Length; i++)
		{
			Hole hole = Box("Hole" + i, table, new Vector3(HoleX(i), 0.38f, -2.3f), new Vector3(0.09f, 0.3f, 0.1f), null, true).gameObject.AddComponent<Hole>();
			hole.index = i;
			hole.score = scores[i];
		}
		Box("Backboard", table, new Vector3(0f, 0.38f, -2.45f), new Vector3(1f, 0.4f, 0.1f), "Backboard", false);
		Hole gutter = Box("Gutter", table, new Vector3(0f, 0.38f, -2.6f), new Vector3(100f, 1f, 0.1f), null, true).gameObject.AddComponent<Hole>();
		gutter.index = -1;
		gutter.score = 0;
		Box("AlleyWallLeft", table, new Vector3(0.4f, 0.38f, -1.2f), new Vector3(0.05f, 0.3f, 2.5f), "AlleyWall", false);
		Box("AlleyWallRight", table, new Vector3(-0.4f, 0.38f, -1.2f), new Vector3(0.05f, 0.3f, 2.5f), "AlleyWall", false);
		
		GameObject scoreboard = Make("Scoreboard", game);
		scoreboard.AddComponent<Scoreboard>();
		Make("Score", scoreboard, 0.25f, 0.86f, 0f).AddComponent<GUIText>();
		Make("Multiplier", scoreboard, 0.75f, 0.86f, 0f).AddComponent<GUIText>();
	}
	
	public static float HoleX(int index)
	{
		return 0.27f - 0.09f * index;
	}
	
	// A menu with its parts: "...Data" parts are GUITexts, the others renderers.
	static void Menu(GameObject game, string name, params string[] parts)
	{
		GameObject menu = Make(name, game, 0f, 0f, 0.5f);
		float y = 0.08f;
		foreach(string part in parts)
		{
			GameObject child = Make(part, menu, 0f, y, 0f);
			y -= 0.02f;
			if(part.EndsWith("Data"))
			{
				child.AddComponent<GUIText>();
			}
			else
			{
				child.AddComponent<Renderer>();
			}
		}
	}
	
	/***************************************************************
	 * Helpers
	 ***************************************************************/
	static GameObject Make(string name, GameObject parent)
	{
		return Make(name, parent, 0f, 0f, 0f);
	}
	
	static GameObject Make(string name, GameObject parent, float x, float y, float z)
	{
		GameObject go = new GameObject(name);
		if(parent != null)
		{
			go.transform.parent = parent.transform;
		}
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}
	
	static Rect R(float x, float y, float width, float height)
	{
		return new Rect(x, y, width, height);
	}
	
	static Texture2D Texture(string name)
	{
		Texture2D texture = new Texture2D(1, 1);
		texture.name = name;
		return texture;
	}
	
	static Renderer Model(string name, GameObject parent, float x, float y)
	{
		return Make(name, parent, x, y, 0f).AddComponent<Renderer>();
	}
	
	static void Sprite(string name, GameObject parent)
	{
		GameObject go = Make(name, parent);
		go.AddComponent<Renderer>();
		go.AddComponent<PackedSprite>();
	}
	
	static GUITexture GuiTexture(string name, GameObject parent, float x, float y, Rect pixelInset)
	{
		GUITexture guiTexture = Make(name, parent, x, y, 0f).AddComponent<GUITexture>();
		guiTexture.texture = Texture(name);
		guiTexture.pixelInset = pixelInset;
		return guiTexture;
	}
	
	static BoxCollider Box(string name, GameObject parent, Vector3 position, Vector3 size, string tag, bool trigger)
	{
		GameObject go = Make(name, parent, position.x, position.y, position.z);
		if(tag != null)
		{
			go.tag = tag;
		}
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = trigger;
		return box;
	}
	
	static iTweenEvent Tween(GameObject go, string name, float time, string onComplete, GameObject target)
	{
		iTweenEvent tween = go.AddComponent<iTweenEvent>();
		tween.tweenName = name;
		tween.time = time;
		tween.onComplete = onComplete;
		tween.onCompleteTarget = target;
		return tween;
	}
	
	// A skin whose custom styles are named after the given enum, in its order.
	static GUISkin Skin(string name, Type styles)
	{
		GUISkin skin = new GUISkin();
		skin.name = name;
		string[] names = Enum.GetNames(styles);
		skin.customStyles = new GUIStyle[names.Length];
		for(int i = 0; i < names.Length; i++)
		{
			skin.customStyles[i] = new GUIStyle();
			skin.customStyles[i].name = names[i];
		}
		return skin;
	}
	
	// Gives every texture, sound and material field of o, and of its nested inspector classes, a
	// blank placeholder named after the field, as the editor would have serialized them.
	static T Fill<T>(T o)
	{
		foreach(FieldInfo field in o.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			Type type = field.FieldType;
			if(typeof(Texture).IsAssignableFrom(type))
			{
				field.SetValue(o, Texture(field.Name));
			}
			else if(type == typeof(AudioClip) || type == typeof(Material))
			{
				Object asset = (Object)Activator.CreateInstance(type, true);
				asset.name = field.Name;
				field.SetValue(o, asset);
			}
			else if(type.IsClass && type.IsNested && type.IsDefined(typeof(SerializableAttribute), false))
			{
				field.SetValue(o, Fill(field.GetValue(o) ?? Activator.CreateInstance(type)));
			}
		}
		return o;
	}
}
