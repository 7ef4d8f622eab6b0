/*
 * Runs the in-game scene of a ball-launching game. Awake fills shared table, wall, floor, ball and
 * prop assets for the saved theme, finds the scene's managers, and parents the popup menus to the
 * camera. While GameStateManager reports GAME, Update turns mouse or touch swipes and optional
 * tilt into ball launches and camera rotation, and its pause and XP buttons open menus by setting
 * Time.timeScale to zero. OnGUI draws the popup for the current state and places its GUIText
 * numbers over the 3D menu. TouchBegin and TouchEnd share the touch start fields, and ResumeGame
 * undoes the pause steps.
 */
using UnityEngine;

public class MainGame : MonoBehaviour
{
	// Isolation variables
	public bool isTuning;
	
	//Swipe tuning variables (Gameplay)
	public float xSensitivity;
	/// <summary>
	/// Multiplies the world x of the touch-down point to give the ball's start position in
	/// TouchBegin.
	/// </summary>
	public float ballStartSensitivity;
	/// <summary>
	/// Minimum upward world-space distance between touch-down and release; a shorter or downward
	/// swipe launches nothing.
	/// </summary>
	public float swipeMinLength;
	/// <summary>
	/// Swipe length at which the length term reaches its cap of 1 on screens whose GUI x scale is 1
	/// or less.
	/// </summary>
	public float swipeMaxLength;
	/// <summary>
	/// Swipe duration at which the speed term equals 1; quicker swipes give a speed term above 1,
	/// because TouchEnd clamps it only from below.
	/// </summary>
	public float swipeMinTime;
	/// <summary>
	/// Swipe duration at which the speed term falls to 0 on screens whose GUI x scale is 1 or less.
	/// </summary>
	public float swipeMaxTime;
	/// <summary>
	/// Weight of the length term in launch power; the speed term gets one minus this, so the two
	/// weights always add up to 1.
	/// </summary>
	public float swipeLengthFactor;
	/// <summary>
	/// Any Inspector value is replaced in Awake, and again every frame on desktop players, by 1 -
	/// swipeLengthFactor.
	/// </summary>
	public float swipeSpeedFactor;
	/// <summary>
	/// Used in place of swipeMaxLength and swipeMaxTime when the GUI x scale is above 1.
	/// </summary>
	public float ipadSwipeMaxLength;
	public float ipadSwipeMaxTime;
	public float maxAngle;
	
	//Swipe tuning variables (GP Menu)
	public Color fontColor; 
	
	// Backgrounds and props
	public Material tableMaterial;
	/// <summary>
	/// These are material assets, so Awake changes the materials themselves and every renderer
	/// using them changes too; ExitBackend clears the textures again.
	/// </summary>
	public Material tableBackboardMaterial;
	public Material ballMaterial;
	public Material wallMaterial;
	public Material floorMaterial;
	
	// Text postions and stuff
	public Vector3 xpMenuGamesPlayedPos;
	/// <summary>
	/// Each offset is added to its menu's world position, and OnGUI projects the sum to viewport
	/// space on every GUI pass to place the matching GUIText over the 3D popup.
	/// </summary>
	public Vector3 xpMenuNextLevelPos;
	public Vector3 xpMenuRewardTicketDataPos;
	public Vector3 gameOverHighScorePos;
	public Vector3 gameOverScorePos;
	public Vector3 gameOverTicketsPos;
	public Vector3 gameOverTotalTicketsPos;
	public Vector3 gameOverRewardTicketPos;
	public Vector3 rewardMenuGamesPlayedPos;
	public Vector3 rewardMenuNextLevelPos;
	/// <summary>
	/// Scaled by GameFlow.GetScaledBackgroundRect and filled with the black image behind the reward
	/// popup.
	/// </summary>
	public Rect rewardMenuBlackPos;
	public Vector3 rewardMenuRewardTicketDataPos;
	
	// Instances
	private CameraLogic cameraLogic;
	private GameFlow gameFlow;
	private GameAssets gameAssets;
	
	private LoadManager loadManager; 
	private BallManager ballManager; 
	private BonusManager bonusManager;
	
	private CommonAssets commonAssets;
	
	// GUI skins
	private GUISkin commonGuiSkin;	
	private GUISkin gameGuiSkin; 
	
	// Setting
	private bool audioEnabled;	
	private bool tiltEnabled;
	
	// Main Camera and objects
	private Camera myCamera;
	private Transform myCameraTransform;
	private GameObject props;
	
	/// <summary>
	/// Screen position of the last touch-down. It is reset to (0, 1000) after each release and when
	/// a menu opens, so a later release is not measured from an old start.
	/// </summary>
	private Vector2 touchBeginPos;
	/// <summary>
	/// Time.time at touch-down; TouchEnd subtracts it from touchEndTime to get the swipe duration.
	/// </summary>
	private float touchBeginTime;
	private float touchEndTime;
	
	/// <summary>
	/// Set when a Facebook post is asked for before a session exists; Update posts once the session
	/// is valid and then clears it.
	/// </summary>
	private bool sendDelayedFacebookPost;
	
	// Buttons
	private GUITexture pauseButton;
	private GUITexture xpButton;
	
	// Menus
	private GameObject pauseMenu;
	
	private GameObject gameOverMenu;
	private Transform gameOverTransform;
	
	private GameObject xpMenu;
	private Transform xpMenuTransform;
	
	private GameObject rewardMenu;
	private Transform rewardMenuTransform;
	
	// GP Menu XP Popup Text	
	private GUIText xpMenuGamesPlayedData;
	private Transform xpMenuGamesPlayedTransform;
	private GUIText xpMenuNextLevelData;
	private Transform xpMenuNextLevelTransform;
	private GUIText xpMenuRewardTicketData;
	private Transform xpMenuRewardTicketTransform;
	
	// GP Menu Prize Thumbnail
	private Texture2D xpMenuRewardPrize;
	private Renderer xpMenuRewardTicket;
	
	// Game Over popup text
	private GUIText gameOverHighScoreData;
	private Transform gameOverHighScoreTransform;
	private GUIText gameOverScoreData;
	private Transform gameOverScoreTransform;
	private GUIText gameOverTicketsData;
	private Transform gameOverTicketsTransform;
	private GUIText gameOverTotalTicketsData;
	private Transform gameOverTotalTicketsTransform;
	
	// Reward Popup Text
	private GUIText rewardMenuGamesPlayedData;
	private Transform rewardMenuGamesPlayedTransform;
	private GUIText rewardMenuNextLevelData;
	private Transform rewardMenuNextLevelTransform;
	private Renderer rewardMenuRewardTicket;
	private Renderer rewardMenuExtraTicketTitle;
	private Renderer rewardMenuNewPrizeTitle;
	private GUIText rewardMenuRewardTicketData;
	private Transform rewardMenuRewardTicketTransform;
	
	// Reward System Stuff
	private int nextGamesPlayedLevel;
	private int nextRewardTickets;
	/// <summary>
	/// True when the next reward is a ticket bonus (nextRewardTickets), false when it is a prize
	/// shown by its thumbnail.
	/// </summary>
	private bool ticketReward;
	
	/// <summary>
	/// Only the exclusive balls picked from saved preferences turn this on; a ball supplied by
	/// LoadManager leaves it false.
	/// </summary>
	private bool showBallTrail;
	
	// Correct data between ipad and iphone
	private float swipeMaxLengthCorrect;
	private float swipeMaxTimeCorrect;
	
	/// <summary>
	/// Desktop-only tilt value built up from the arrow keys and passed to the camera and ball spin.
	/// </summary>
	private float keyboardRotation;
	
	/// <summary>
	/// Builds the scene before play: theme assets first, then the lookups of managers and menus,
	/// menu layout, fonts, reward data, and the tilt and swipe settings. The later steps rely on
	/// the lookups, so keep that order.
	/// </summary>
	void Awake()
	{
		// Reset before the ball choice below, which may turn it on.
		showBallTrail = false;

		// Determine which theme to load
		if(LoadManager.table != null)
		{
			// A theme asset that LoadManager has already loaded takes priority over the name saved
			// in preferences.
			tableMaterial.mainTexture = LoadManager.table.mainAsset as Texture2D;
		}
		else
		{
			// Any saved name not matched below falls through to the Classic texture.
			string table = PlayerPrefsManager.GetSafeString("TableTexture");
			
			if(table == "Pirate")
			{
				tableMaterial.mainTexture = Resources.Load("Textures/Table/Pirate/table_tex_cabinet_pirate", typeof(Texture2D)) as Texture2D;
			}
			else if(table == "Renown")
			{
				tableMaterial.mainTexture = Resources.Load("Textures/Table/Renown/table_tex_cabinet_renown", typeof(Texture2D)) as Texture2D;
			}
			else if(table == "Sports")
			{
				tableMaterial.mainTexture = Resources.Load("Textures/Table/Sports/table_tex_cabinet_sport", typeof(Texture2D)) as Texture2D;
			}
			else
			{
				tableMaterial.mainTexture = Resources.Load("Textures/Table/Classic/table_tex_cabinet_classic", typeof(Texture2D)) as Texture2D;
			}	
		}
		
		// Determine which theme to load
		if(LoadManager.tableBackboard != null)
		{
			tableBackboardMaterial.mainTexture = LoadManager.tableBackboard.mainAsset as Texture2D;
		}
		else
		{
			string tableBackboard = PlayerPrefsManager.GetSafeString("TableBackboardTexture");
			
			if(tableBackboard == "Pirate")
			{
				tableBackboardMaterial.mainTexture = Resources.Load("Textures/Table/Pirate/table_tex_backboard_pirate", typeof(Texture2D)) as Texture2D;
			}
			else if(tableBackboard == "Renown")
			{
				tableBackboardMaterial.mainTexture = Resources.Load("Textures/Table/Renown/table_tex_backboard_renown", typeof(Texture2D)) as Texture2D;
			}
			else if(tableBackboard == "Sports")
			{
				tableBackboardMaterial.mainTexture = Resources.Load("Textures/Table/Sports/table_tex_backboard_sport", typeof(Texture2D)) as Texture2D;
			}
			else
			{
				tableBackboardMaterial.mainTexture = Resources.Load("Textures/Table/Classic/table_tex_backboard_classic", typeof(Texture2D)) as Texture2D;
			}
		}
		
		// Stays null for Pirate, so the standard wall lightmap is used further down.
		Texture2D lightMapWall = null;
		
		// Determine which theme to load
		if(LoadManager.wall != null)
		{
			wallMaterial.mainTexture = LoadManager.wall.mainAsset as Texture2D;
		}
		else
		{
			string wall = PlayerPrefsManager.GetSafeString("TableWallTexture");
			
			if(wall == "Pirate")
			{
				wallMaterial.mainTexture = Resources.Load("Textures/Table/Pirate/backdrop_pirate_wall_tile", typeof(Texture2D)) as Texture2D;
			}
			else if(wall == "Renown")
			{
				wallMaterial.mainTexture = Resources.Load("Textures/Table/Renown/backdrop_renown_classic_wall_tile", typeof(Texture2D)) as Texture2D;
				lightMapWall = Resources.Load("Textures/Lightmaps/lightmaps_theme_renown/lightmap_wall_renown", typeof(Texture2D)) as Texture2D;
			}
			else if(wall == "Sports")
			{
				wallMaterial.mainTexture = Resources.Load("Textures/Table/Sports/sport_wall_tile", typeof(Texture2D)) as Texture2D;
				lightMapWall = Resources.Load("Textures/Lightmaps/lightmaps_theme_sport/lightmap_wall_sport", typeof(Texture2D)) as Texture2D;
			}
			else
			{
				wallMaterial.mainTexture = Resources.Load("Textures/Table/Classic/backdrop_classic_wall_tile", typeof(Texture2D)) as Texture2D;
				lightMapWall = Resources.Load("Textures/Lightmaps/lightmaps_theme_classic/lightmap_wall_classic", typeof(Texture2D)) as Texture2D;
			}
		}
		
		// A loaded lightmap replaces the theme's lightmap even when the wall texture itself came
		// from preferences.
		if(LoadManager.wallLightmap != null)
		{
			lightMapWall = LoadManager.wallLightmap.mainAsset as Texture2D;
		}
		
		// Fallback for Pirate, and for a LoadManager wall that has no matching lightmap.
		if(lightMapWall == null)
		{
			lightMapWall = Resources.Load("Textures/Lightmaps/lightmaps_standard/lightmap_standard_wall", typeof(Texture2D)) as Texture2D;
		}
		
		// Written to the material's "_LightMap" texture slot, which the wall shader is expected to
		// read.
		wallMaterial.SetTexture("_LightMap", lightMapWall);
	
		Texture lightMapFloor = null;
		
		// Determine which theme to load
		if(LoadManager.floor != null)
		{
			floorMaterial.mainTexture = LoadManager.floor.mainAsset as Texture2D;
		}
		else
		{
			string floor = PlayerPrefsManager.GetSafeString("TableFloorTexture");
			
			if(floor == "Pirate")
			{
				floorMaterial.mainTexture = Resources.Load("Textures/Table/Pirate/backdrop_pirate_floor_tile", typeof(Texture2D)) as Texture2D;
			}
			else if(floor == "Renown")
			{
				floorMaterial.mainTexture = Resources.Load("Textures/Table/Renown/backdrop_renown_classic_floor_tile", typeof(Texture2D)) as Texture2D;
				lightMapFloor = Resources.Load("Textures/Lightmaps/lightmaps_theme_renown/lightmap_floor_renown", typeof(Texture2D)) as Texture2D;
			}
			else if(floor == "Sports")
			{
				floorMaterial.mainTexture = Resources.Load("Textures/Table/Sports/backdrop_sport_floor_tile", typeof(Texture2D)) as Texture2D;
				lightMapFloor = Resources.Load("Textures/Lightmaps/lightmaps_theme_sport/lightmap_floor_sport", typeof(Texture2D)) as Texture2D;
			}
			else
			{
				floorMaterial.mainTexture = Resources.Load("Textures/Table/Classic/backdrop_classic_floor_tile", typeof(Texture2D)) as Texture2D;
				lightMapFloor = Resources.Load("Textures/Lightmaps/lightmaps_theme_classic/lightmap_floor_classic", typeof(Texture2D)) as Texture2D;
			}
		}
		
		if(LoadManager.floorLightmap != null)
		{
			lightMapFloor =  LoadManager.floorLightmap.mainAsset as Texture2D;
		}
		
		if(lightMapFloor == null)
		{
			lightMapFloor = Resources.Load("Textures/Lightmaps/lightmaps_standard/lightmap_standard_floor", typeof(Texture2D)) as Texture2D;
		}
		
		floorMaterial.SetTexture("_LightMap", lightMapFloor);
		
		// Tiles the wall texture twice across and the floor texture six by four times over their
		// surfaces.
		wallMaterial.SetTextureScale("_MainTex", new Vector2(2.0f, 1.0f));
	    floorMaterial.SetTextureScale("_MainTex", new Vector2(6.0f, 4.0f));

		if(LoadManager.prop != null)
		{
			// Parented under this object so the props sit in its hierarchy; ExitBackend also
			// destroys them directly.
			props = Instantiate(LoadManager.prop.mainAsset) as GameObject;
			props.transform.parent = transform;
		}
		else
		{
		
			// Load props
			string props = PlayerPrefsManager.GetSafeString("TableProp");
			
			// The local string hides the field of the same name, so the field is reached as
			// this.props. No else branch exists here, so an unmatched name creates no props and
			// the field stays null.
			if(props == "Pirate")
			{	
				this.props = Instantiate(Resources.Load("Props/PirateTheme", typeof(GameObject))) as GameObject;
				this.props.transform.parent = transform;
			}
			else if(props == "Renown")
			{
				this.props = Instantiate(Resources.Load("Props/RenownTheme", typeof(GameObject))) as GameObject;
				this.props.transform.parent = transform;
			}
			else if(props == "Sports")
			{
				this.props = Instantiate(Resources.Load("Props/SportsTheme", typeof(GameObject))) as GameObject;
				this.props.transform.parent = transform;
			}
			else if(props == "Classic")
			{
				this.props = Instantiate(Resources.Load("Props/ClassicTheme", typeof(GameObject))) as GameObject;
				this.props.transform.parent = transform;
			}					
		}
		
		// Determine which theme to load
		if(LoadManager.ball != null)
		{
			ballMaterial.mainTexture = LoadManager.ball.mainAsset as Texture2D;
		}
		else
		{
		
			// Determine which theme to load
			string ball = PlayerPrefsManager.GetSafeString("BallTexture");
			
			// Each saved ball name maps to one texture under Textures/Ball; an unmatched name gets
			// the classic ball.
			if(ball == "Bling")
			{
				ballMaterial.mainTexture = Resources.Load("Textures/Ball/ball_tex_bling", typeof(Texture2D)) as Texture2D;
			}
			else if(ball == "EightBall")
			{
				ballMaterial.mainTexture = Resources.Load("Textures/Ball/ball_tex_eightball", typeof(Texture2D)) as Texture2D;
			}
			else if(ball == "Eyeball")
			{
				ballMaterial.mainTexture = Resources.Load("Textures/Ball/pirate_ball_eyeball", typeof(Texture2D)) as Texture2D;
			}
			else if(ball == "GiantMarble")
			{
				ballMaterial.mainTexture = Resources.Load("Textures/Ball/ball_tex_giantmarble", typeof(Texture2D)) as Texture2D;
			}
			else if(ball == "MiniBowling")
			{
				ballMaterial.mainTexture = Resources.Load("Textures/Ball/ball_tex_minibowling", typeof(Texture2D)) as Texture2D;
			}
			else if(ball == "BHSmiley")
			{
				ballMaterial.mainTexture = Resources.Load("Textures/Ball/ball_BHSmiley", typeof(Texture2D)) as Texture2D;
			}
			else if(ball == "Plasma")
			{
				ballMaterial.mainTexture = Resources.Load("Textures/Ball/ball_tex_plasma", typeof(Texture2D)) as Texture2D;
			}
			else if(ball == "Rainbow")
			{
				ballMaterial.mainTexture = Resources.Load("Textures/Ball/ball_tex_rainbow", typeof(Texture2D)) as Texture2D;
			}
			else if(ball == "RedWhite")
			{
				ballMaterial.mainTexture = Resources.Load("Textures/Ball/ball_tex_red_white", typeof(Texture2D)) as Texture2D;
			}
			else if(ball == "Zebra")
			{
				ballMaterial.mainTexture = Resources.Load("Textures/Ball/ball_tex_zebra", typeof(Texture2D)) as Texture2D;
			}
			else if(ball == "PirateAnchor")
			{
				ballMaterial.mainTexture = Resources.Load("Textures/Ball/pirate_ball_anchor", typeof(Texture2D)) as Texture2D;
			}
			else if(ball == "PirateCannonBall")
			{
				ballMaterial.mainTexture = Resources.Load("Textures/Ball/pirate_ball_cannonball", typeof(Texture2D)) as Texture2D;
			}
			else if(ball == "PirateCoin")
			{
				ballMaterial.mainTexture = Resources.Load("Textures/Ball/pirate_ball_coin", typeof(Texture2D)) as Texture2D;
			}
			else if(ball == "PirateCompass")
			{
				ballMaterial.mainTexture = Resources.Load("Textures/Ball/pirate_ball_compass", typeof(Texture2D)) as Texture2D;
			}
			else if(ball == "PirateGem")
			{
				ballMaterial.mainTexture = Resources.Load("Textures/Ball/pirate_ball_gem", typeof(Texture2D)) as Texture2D;
			}
			else if(ball == "PirateHook")
			{
				ballMaterial.mainTexture = Resources.Load("Textures/Ball/pirate_ball_hook", typeof(Texture2D)) as Texture2D;
			}
			else if(ball == "PirateMermaid")
			{
				ballMaterial.mainTexture = Resources.Load("Textures/Ball/pirate_ball_mermaid", typeof(Texture2D)) as Texture2D;
			}
			else if(ball == "PirateParrot")
			{
				ballMaterial.mainTexture = Resources.Load("Textures/Ball/pirate_ball_parrot", typeof(Texture2D)) as Texture2D;
			}
			else if(ball == "PirateRuby")
			{
				ballMaterial.mainTexture = Resources.Load("Textures/Ball/pirate_ball_ruby", typeof(Texture2D)) as Texture2D;
			}
			else if(ball == "PirateSeaweed")
			{
				ballMaterial.mainTexture = Resources.Load("Textures/Ball/pirate_ball_seaweed", typeof(Texture2D)) as Texture2D;
			}
			else if(ball == "PirateShipwheel")
			{
				ballMaterial.mainTexture = Resources.Load("Textures/Ball/pirate_ball_shipwheel", typeof(Texture2D)) as Texture2D;
			}
			else if(ball == "Starfish")
			{
				ballMaterial.mainTexture = Resources.Load("Textures/Ball/pirate_ball_starfish", typeof(Texture2D)) as Texture2D;
			}
			else if(ball == "PirateSword")
			{
				ballMaterial.mainTexture = Resources.Load("Textures/Ball/pirate_ball_sword", typeof(Texture2D)) as Texture2D;
			}
			else if(ball == "PirateTreasureMap")
			{
				ballMaterial.mainTexture = Resources.Load("Textures/Ball/pirate_ball_treauremap", typeof(Texture2D)) as Texture2D;
			}
			else if(ball == "PirateBHSmiley")
			{
				ballMaterial.mainTexture = Resources.Load("Textures/Ball/pirate_ball_BHSmiley", typeof(Texture2D)) as Texture2D;
			}
			else if(ball == "ExclusiveDiamond")
			{
				// Only these three exclusive balls turn on the trail that ShowBallTrail reports.
				showBallTrail = true;
				ballMaterial.mainTexture = Resources.Load("Textures/Ball/exclusive balls/ball_tex_diamond", typeof(Texture2D)) as Texture2D;
			}
			else if(ball == "ExclusiveDiscoGold")
			{
				showBallTrail = true;
				ballMaterial.mainTexture = Resources.Load("Textures/Ball/exclusive balls/ball_tex_gold_disco", typeof(Texture2D)) as Texture2D;
			}
			else if(ball == "ExclusiveShield")
			{
				showBallTrail = true;
				ballMaterial.mainTexture = Resources.Load("Textures/Ball/exclusive balls/ball_tex_shield", typeof(Texture2D)) as Texture2D;
			}
			else
			{
				ballMaterial.mainTexture = Resources.Load("Textures/Ball/ball_tex_classic", typeof(Texture2D)) as Texture2D;
			}
		}

		// In tuning mode play starts directly.
		gameFlow = (GameFlow)(GameObject.Find("GameEngine")).GetComponent(typeof(GameFlow));
		// Managers are found by object name; if an object is missing, GameObject.Find returns null
		// and the GetComponent call on it throws.
		gameAssets = (GameAssets)(GameObject.Find("GameAssets")).GetComponent(typeof(GameAssets));
		
		gameGuiSkin = gameAssets.GetGuiSkin();
		
		if(isTuning)
		{
			// Tuning mode skips menu flow and enters gameplay state directly.
			GameStateManager.SetGameState(GAME_STATE.GAME);
		}

		loadManager = (LoadManager)(GameObject.Find("GameEngine")).GetComponent(typeof(LoadManager));
		ballManager = (BallManager)(GameObject.Find("BallManager")).GetComponent(typeof(BallManager));
		commonAssets = (CommonAssets)(GameObject.Find("Common")).GetComponent(typeof(CommonAssets));
		
		commonGuiSkin = commonAssets.GetGuiSkin();

		GameObject cameraObject = GameObject.Find("Main Camera");
		myCameraTransform = cameraObject.transform;
		// Camera component through the legacy component shortcut; TouchBegin and TouchEnd use it
		// to map screen points to world points.
		myCamera = cameraObject.camera;
		cameraLogic = (CameraLogic)(cameraObject.GetComponent(typeof(CameraLogic)));
		
		bonusManager = (BonusManager)(GameObject.Find("BonusManager")).GetComponent(typeof(BonusManager));
		
		// Same reset value used after every release, so the first release is not measured from (0,
		// 0).
		touchBeginPos = new Vector2(0.0f, 1000.0f);
		// Keeps the two power weights summing to 1; for example, a length factor of 0.7 leaves 0.3
		// for speed.
		swipeSpeedFactor = 1.0f - swipeLengthFactor;
		
		sendDelayedFacebookPost = false;
		
		// Initialize buttons
		pauseButton = transform.Find("PauseButton").guiTexture;
		// Kept for the font choice and swipe-limit choice further down in Awake.
		float xScale = GameFlow.GetGuiXScale();
		// Rescales the authored pixel inset to the current screen with the shared GUI scale.
		pauseButton.pixelInset = GameFlow.GetScaledRect(pauseButton.pixelInset);
		
		xpButton = transform.Find("XpButton").guiTexture;
		xpButton.pixelInset = GameFlow.GetScaledRect(xpButton.pixelInset);
		
		// Initialize Pause Menu
		pauseMenu = GameObject.Find("PauseMenu");
		// The menu's scene world position becomes its offset from the camera, so after reparenting
		// it keeps that spot in view and follows the camera. It is hidden until Update opens it.
		Vector3 localPosition = pauseMenu.transform.position;
		pauseMenu.transform.parent = myCameraTransform;
		pauseMenu.transform.localPosition = localPosition;
		pauseMenu.transform.localRotation = Quaternion.identity;
		pauseMenu.SetActiveRecursively(false);
		
		// Initialize Game Over Menu
		gameOverMenu = GameObject.Find("GameOverMenu");
		gameOverTransform = gameOverMenu.transform;
		localPosition = gameOverTransform.position;
		gameOverTransform.parent = myCameraTransform;
		gameOverTransform.localPosition = localPosition;
		gameOverTransform.localRotation = Quaternion.identity;
		gameOverMenu.SetActiveRecursively(false);
		
		// Initialize Rewards Menu
		rewardMenu = GameObject.Find("RewardMenu");
		rewardMenuTransform = rewardMenu.transform;
		localPosition = rewardMenuTransform.position;
		rewardMenuTransform.parent = myCameraTransform;
		rewardMenuTransform.localPosition = localPosition;
		rewardMenuTransform.localRotation = Quaternion.identity;
		rewardMenu.SetActiveRecursively(false);
		
		// Initialize XP Menu
		xpMenu = GameObject.Find("XpMenu");
		xpMenuTransform = xpMenu.transform;
		localPosition = xpMenu.transform.position;
		xpMenu.transform.parent = myCameraTransform;
		xpMenu.transform.localPosition = localPosition;
		xpMenu.transform.localRotation = Quaternion.identity;
		
		// For older style iPhone rendering leave it in original package format
		if(!GameFlow.Is320x480())
		{
			// On screens other than 320x480, titles, rules and logos are narrowed to 0.9 scale and
			// shifted in x; on 320x480 the authored layout is left alone.
			Transform xpMenuGamesPlayedTitleTransform = xpMenu.transform.Find("GamesPlayedTitle").transform;
			xpMenuGamesPlayedTitleTransform.localPosition = new Vector3(-0.015f, xpMenuGamesPlayedTitleTransform.localPosition.y, xpMenuGamesPlayedTitleTransform.localPosition.z);
			xpMenuGamesPlayedTitleTransform.localScale = new Vector3(0.9f, 0.9f, xpMenuGamesPlayedTitleTransform.localScale.z);
		
			Transform xpMenuHorizontalRuleTransform = xpMenu.transform.Find("HorizontalRule").transform;
			xpMenuHorizontalRuleTransform.localScale = new Vector3(0.9f, xpMenuHorizontalRuleTransform.localScale.y, xpMenuHorizontalRuleTransform.localScale.z);
			
			Transform xpMenuLogoTransform = xpMenu.transform.Find("Logo").transform;
			xpMenuLogoTransform.localScale = new Vector3(0.9f, 0.9f, 1.0f);
			xpMenuLogoTransform.localPosition = new Vector3(-0.09f, xpMenuLogoTransform.localPosition.y, xpMenuLogoTransform.localPosition.z);

			// Fix the position of the Pause Menu Title
			Transform pauseMenuPauseTitleTransform = pauseMenu.transform.Find("PauseTitle").transform;
			pauseMenuPauseTitleTransform.localPosition = new Vector3(-0.078f, pauseMenuPauseTitleTransform.localPosition.y, pauseMenuPauseTitleTransform.localPosition.z);
			pauseMenuPauseTitleTransform.localScale = new Vector3(0.9f, 0.9f, pauseMenuPauseTitleTransform.localScale.z);
		
			Transform pauseMenuHorizontalRuleTransform = pauseMenu.transform.Find("HorizontalRule").transform;
			pauseMenuHorizontalRuleTransform.localScale = new Vector3(0.9f, pauseMenuHorizontalRuleTransform.localScale.y, pauseMenuHorizontalRuleTransform.localScale.z);
			
			// Fix the location of the Game Over Title
			Transform gameOverGameOverTitleTransform = gameOverMenu.transform.Find("GameOverTitle").transform;
			gameOverGameOverTitleTransform.localPosition = new Vector3(-0.046f, gameOverGameOverTitleTransform.localPosition.y, gameOverGameOverTitleTransform.localPosition.z);
			gameOverGameOverTitleTransform.localScale = new Vector3(0.9f, 0.9f, 1.0f);
			
			Transform gameOverHorizontalRuleTransform = gameOverMenu.transform.Find("HorizontalRule").transform;
			gameOverHorizontalRuleTransform.localScale = new Vector3(0.9f, gameOverHorizontalRuleTransform.localScale.y, gameOverHorizontalRuleTransform.localScale.z);
		
			Transform gameOverLogoTransform = gameOverMenu.transform.Find("Logo").transform;
			gameOverLogoTransform.localScale = new Vector3(0.9f, 0.9f, 1.0f);
			gameOverLogoTransform.localPosition = new Vector3(-0.096f, gameOverLogoTransform.localPosition.y, gameOverLogoTransform.localPosition.z);

			// Fix the Extra Tickets Title
			Transform rewardMenuExtraTicketsTitleTransform = rewardMenu.transform.Find("ExtraTicketsTitle").transform;
			rewardMenuExtraTicketsTitleTransform.localPosition = new Vector3(-0.012f, rewardMenuExtraTicketsTitleTransform.localPosition.y, rewardMenuExtraTicketsTitleTransform.localPosition.z);
			rewardMenuExtraTicketsTitleTransform.localScale = new Vector3( 0.9f, 0.9f, 1.0f);
		
			Transform rewardMenuHorizontalRuleTransform = rewardMenu.transform.Find("HorizontalRule").transform;
			rewardMenuHorizontalRuleTransform.localScale = new Vector3(0.9f, rewardMenuHorizontalRuleTransform.localScale.y, rewardMenuHorizontalRuleTransform.localScale.z);
		
			Transform rewardMenuLogoTransform = rewardMenu.transform.Find("Logo").transform;
			rewardMenuLogoTransform.localScale = new Vector3(0.9f, 0.9f, rewardMenuLogoTransform.localScale.z);
			rewardMenuLogoTransform.localPosition = new Vector3(-0.096f, rewardMenuLogoTransform.localPosition.y, rewardMenuLogoTransform.localPosition.z);
			
			Transform rewardMenuNewPrizeTitleTransform = rewardMenu.transform.Find("NewPrizeTitle").transform;
			rewardMenuNewPrizeTitleTransform.localPosition = new Vector3(-0.05f, rewardMenuNewPrizeTitleTransform.localPosition.y, rewardMenuNewPrizeTitleTransform.localPosition.z);
			rewardMenuNewPrizeTitleTransform.localScale = new Vector3(0.9f, 0.9f, 1.0f);
		}

		// The XP menu is hidden only now, after its children have been adjusted above.
		xpMenu.SetActiveRecursively(false);
		
		// Transform.Find also finds children of inactive objects, so these lookups still work on
		// menus hidden above.
		xpMenuGamesPlayedTransform = xpMenu.transform.Find("GamesPlayedData");
		xpMenuGamesPlayedData = xpMenuGamesPlayedTransform.guiText;
		
		xpMenuNextLevelTransform = xpMenu.transform.Find("NextLevelData");
		xpMenuNextLevelData = xpMenuNextLevelTransform.guiText;
		
		xpMenuRewardTicketTransform = xpMenu.transform.Find("RewardTicketData");
		xpMenuRewardTicketData = xpMenuRewardTicketTransform.guiText;
		xpMenuRewardTicket = xpMenu.transform.Find("RewardTicket").renderer;
		
		gameOverHighScoreTransform = gameOverMenu.transform.Find("HighScoreData");
		gameOverHighScoreData = gameOverHighScoreTransform.guiText;
		
		gameOverScoreTransform = gameOverMenu.transform.Find("ScoreData");
		gameOverScoreData = gameOverScoreTransform.guiText;
		
		gameOverTicketsTransform = gameOverMenu.transform.Find("TicketsData");
		gameOverTicketsData = gameOverTicketsTransform.guiText;
		
		gameOverTotalTicketsTransform = gameOverMenu.transform.Find("TotalTicketsData");
		gameOverTotalTicketsData = gameOverTotalTicketsTransform.guiText;
		
		rewardMenuGamesPlayedTransform = rewardMenu.transform.Find("GamesPlayedData");
		rewardMenuGamesPlayedData = rewardMenuGamesPlayedTransform.guiText;
		
		rewardMenuNextLevelTransform = rewardMenu.transform.Find("NextLevelData");
		rewardMenuNextLevelData = rewardMenuNextLevelTransform.guiText;
		
		rewardMenuRewardTicketTransform = rewardMenu.transform.Find("RewardTicketData");
		rewardMenuRewardTicketData = rewardMenuRewardTicketTransform.guiText;
		rewardMenuRewardTicket = rewardMenu.transform.Find("RewardTicket").renderer;
		rewardMenuExtraTicketTitle = rewardMenu.transform.Find("ExtraTicketsTitle").renderer;
		rewardMenuNewPrizeTitle = rewardMenu.transform.Find("NewPrizeTitle").renderer;
	
		Font font;
		
		// Chooses the larger 64 font at a GUI x scale of 0.75 or above (0.8 gets it) and the 32
		// font below that (0.5 gets it).
		if(xScale >= 0.75f)
		{
			font = Resources.Load("Fonts/HelveticaNeueLTStd-Bd-64", typeof(Font)) as Font;
		}
		else
		{
			font = Resources.Load("Fonts/HelveticaNeueLTStd-Bd-32", typeof(Font)) as Font;
		}
		
		xpMenuGamesPlayedData.font = font;
		// All ten number texts share the same font and the Inspector fontColor.
		xpMenuGamesPlayedData.material.color = fontColor;
		
		xpMenuNextLevelData.font = font;
		xpMenuNextLevelData.material.color = fontColor;
		
		xpMenuRewardTicketData.font = font;
		xpMenuRewardTicketData.material.color = fontColor;
		
		gameOverHighScoreData.font = font;
		gameOverHighScoreData.material.color = fontColor;
		
		gameOverScoreData.font = font;
		gameOverScoreData.material.color = fontColor;
		
		gameOverTicketsData.font = font;
		gameOverTicketsData.material.color = fontColor;
		
		gameOverTotalTicketsData.font = font;
		gameOverTotalTicketsData.material.color = fontColor;
		
		rewardMenuGamesPlayedData.font = font;
		rewardMenuGamesPlayedData.material.color = fontColor;
		
		rewardMenuNextLevelData.font = font;
		rewardMenuNextLevelData.material.color = fontColor;
		
		rewardMenuRewardTicketData.font = font;
		rewardMenuRewardTicketData.material.color = fontColor;
		
		ticketReward = false;
		// Default meaning "no next reward", kept when LoadPrizeThumbnail finds none.
		nextGamesPlayedLevel = -1;
		
		// Sets nextGamesPlayedLevel and ticketReward before the menus read them. If there is no
		// next reward, nextGamesPlayedLevel stays -1.
		LoadPrizeThumbnail();
		
		// On first run this stores 1, so tilt starts off. It must happen before any IsTiltEnabled
		// call, because PlayerPrefs.GetInt returns 0 for a missing key, which would read as
		// enabled.
		if(!PlayerPrefs.HasKey("TiltDisabled"))
		{
			PlayerPrefs.SetInt("TiltDisabled", 1);
		}
	
		// Starting values for the pause menu's audio and tilt toggles.
		audioEnabled = GameFlow.IsAudioEnabled();
		tiltEnabled = IsTiltEnabled();

		// Only a scale strictly above 1 picks the tablet limits; a scale of exactly 1 uses the
		// phone limits.
		if(xScale > 1.0f)
		{
			swipeMaxLengthCorrect = ipadSwipeMaxLength;
			swipeMaxTimeCorrect = ipadSwipeMaxTime;
		}
		else
		{
			swipeMaxLengthCorrect = swipeMaxLength;
			swipeMaxTimeCorrect = swipeMaxTime;
		}
			
		keyboardRotation = 0.0f;
	}
	
	/// <summary>
	/// Immediate-mode GUI for the pause, GP and game-over popups. It can run several times a frame,
	/// so one-time setup such as activating a menu is guarded by that menu's active flag. The
	/// banner at the end is drawn in every state.
	/// </summary>
	void OnGUI()
	{
		GAME_STATE gameState = GameStateManager.GetGameState();
		
		if(gameState == GAME_STATE.PAUSE)
		{	
			// The backing is drawn before the buttons so the buttons sit on top of it.
			GUI.DrawTexture(commonAssets.GetBottomBackingPos(), commonAssets.bottomBackingImage);
			
			// Buttons carry no label; each look comes from the skin's custom style picked by the
			// enum index.
			if(GUI.Button(gameAssets.GetPauseMenuResumeButtonPos(), string.Empty, gameGuiSkin.customStyles[(int)GameAssets.GUISKIN_CUSTOM.PAUSED_RESUME_BUTTON]))
			{
				ResumeGame();				
			}
			
			if(GUI.Button(gameAssets.GetPauseMenuStoreButtonPos(), string.Empty, gameGuiSkin.customStyles[(int)GameAssets.GUISKIN_CUSTOM.PAUSED_STORE_BUTTON]))
			{
				// Web builds call a page-side script function instead of opening the shop.
				if(gameFlow.IsWebBuild())
				{
					Application.ExternalCall("NotAvailablePopup");
				}
				else
				{
					gameFlow.PlaySelectSfx();
					
					ScoreManager.ResetScore();
					
					// The pause froze time, and Time.timeScale is global and survives scene loads,
					// so it must be restored before leaving or the next scene would stay frozen.
					Time.timeScale = 1.0f;
				
					loadManager.LoadFE(GAME_STATE.SHOP, false);
				}
			}
			
			if(GUI.Button(gameAssets.GetPauseMenuTicketsButtonPos(), string.Empty, gameGuiSkin.customStyles[(int)GameAssets.GUISKIN_CUSTOM.PAUSED_TICKETS_BUTTON]))
			{
				gameFlow.PlaySelectSfx();
				
				ScoreManager.ResetScore();
				
				Time.timeScale = 1.0f;
			
				loadManager.LoadFE(GAME_STATE.PRIZES, false);
			}
			
			// GUI.Toggle returns the new state, so a value different from the stored flag means
			// the user clicked this pass.
			if(audioEnabled != GUI.Toggle(gameAssets.GetPauseMenuAudioTogglePos(), audioEnabled, string.Empty, gameGuiSkin.customStyles[(int)GameAssets.GUISKIN_CUSTOM.PAUSED_AUDIO_TOGGLE])) 
			{ 				
				audioEnabled = !audioEnabled; 
				
				GameFlow.EnableAudio(audioEnabled);
				
				gameFlow.PlaySelectSfx();
			}
			
			if(tiltEnabled != GUI.Toggle(gameAssets.GetPauseMenuTiltTogglePos(), tiltEnabled, string.Empty, gameGuiSkin.customStyles[(int)GameAssets.GUISKIN_CUSTOM.PAUSED_TILT_TOGGLE])) 
			{ 								
				gameFlow.PlaySelectSfx();
				
				tiltEnabled = !tiltEnabled;
				
				// Stored in preferences; Update reads IsTiltEnabled every frame, so the change
				// applies once play resumes.
				EnableTilt(tiltEnabled);
			}
		
			if(GUI.Button(gameAssets.GetPauseMenuRestartButtonPos(), string.Empty, gameGuiSkin.customStyles[(int)GameAssets.GUISKIN_CUSTOM.PAUSED_RESTART_BUTTON]))
			{
				gameFlow.PlaySelectSfx();
				
				ScoreManager.ResetScore();
				
				Time.timeScale = 1.0f;
			
				// Score is reset and time restored before the reload, so the new game starts from
				// zero at normal speed.
				gameFlow.ReloadGame();
			}
			
			if(GUI.Button(gameAssets.GetMainMenuButtonPos(), string.Empty, commonGuiSkin.customStyles[(int)CommonAssets.GUISKIN_CUSTOM.MAIN_MENU_BUTTON]))
			{
				gameFlow.PlaySelectSfx();
				
				ScoreManager.ResetScore();
				Time.timeScale = 1.0f;
			
				loadManager.LoadFE(GAME_STATE.MAIN_MENU, false);
			}
			
			GUI.DrawTexture(commonAssets.GetBottomBackingDividerPos(), commonAssets.bottomBackingDividerImage);
			
			GUI.DrawTexture(commonAssets.GetOptionPanelTopliningPos(), commonAssets.optionPanelTopliningImage);
		}
		else if(gameState == GAME_STATE.GP_MENU)
		{
			// Update the GP Menu GUITexts
			xpMenuGamesPlayedTransform.position = cameraLogic.GetCamera().WorldToViewportPoint((xpMenuTransform.position + xpMenuGamesPlayedPos));
			// Like the line above, adds the tuned offset to the menu's world position and converts
			// it to viewport coordinates, the space GUIText positions use, so the numbers follow
			// the 3D popup.
			xpMenuNextLevelTransform.position = cameraLogic.GetCamera().WorldToViewportPoint((xpMenuTransform.position + xpMenuNextLevelPos));
			xpMenuRewardTicketTransform.position = cameraLogic.GetCamera().WorldToViewportPoint((xpMenuTransform.position + xpMenuRewardTicketDataPos));
			
			// "N0" adds group separators and drops decimals; for example, 12345 becomes "12,345"
			// under an English culture.
			xpMenuGamesPlayedData.text = ScoreManager.GetGamesPlayed().ToString("N0");
			
			if(ticketReward)
			{
				// Display ticket reward
				xpMenuRewardTicketData.text = "+" + nextRewardTickets.ToString("N0");
				// The ticket icon is shown only for ticket rewards; the prize branch hides it and
				// draws the thumbnail instead.
				xpMenuRewardTicket.enabled = true;
			}
			else
			{
				xpMenuRewardTicketData.text = string.Empty;
				xpMenuRewardTicket.enabled = false;
				
				// Display new prize
				if(xpMenuRewardPrize != null)
				{
					// The prize thumbnail and its lock icon are drawn in GUI space; with no
					// thumbnail loaded, neither is drawn.
					GUI.DrawTexture(gameAssets.GetXpMenuRewardPrizePos(), xpMenuRewardPrize);
					GUI.DrawTexture(gameAssets.GetXpMenuLockIconPos(), gameAssets.xpMenu.lockIcon);
				}
			}
			
			// A dash stands in when there is no next reward level.
			string nextLevel = "-";
		
			// -1, no next reward, shows as a dash.
			if(nextGamesPlayedLevel != -1)
			{
				nextLevel = nextGamesPlayedLevel.ToString("N0");
			}
			
			xpMenuNextLevelData.text = nextLevel;

			if(GUI.Button(gameAssets.GetXpMenuResumeButtonPos(), string.Empty, gameGuiSkin.customStyles[(int)GameAssets.GUISKIN_CUSTOM.PAUSED_RESUME_BUTTON]))
			{
				ResumeGame();
			}
		}	
		else if(gameState == GAME_STATE.GAME_OVER)
		{
			// Runs once per game over: it shows the menu, hides the in-game buttons and stops the
			// camera.
			if(!gameOverMenu.active)
			{
				gameOverMenu.SetActiveRecursively(true);
				
				pauseButton.enabled = false;
				xpButton.enabled = false;
				
				cameraLogic.PauseCamera();
			}
			
			GUI.DrawTexture(commonAssets.GetBottomBackingPos(), commonAssets.bottomBackingImage);
			
			// Update the Game Over Popup GUIText
			gameOverHighScoreTransform.position = cameraLogic.GetCamera().WorldToViewportPoint((gameOverTransform.position + gameOverHighScorePos));
			gameOverScoreTransform.position = cameraLogic.GetCamera().WorldToViewportPoint((gameOverTransform.position + gameOverScorePos));
			gameOverTicketsTransform.position = cameraLogic.GetCamera().WorldToViewportPoint((gameOverTransform.position + gameOverTicketsPos));
			gameOverTotalTicketsTransform.position = cameraLogic.GetCamera().WorldToViewportPoint((gameOverTransform.position + gameOverTotalTicketsPos));
			
			// These values are read from ScoreManager on every GUI pass rather than cached.
			gameOverHighScoreData.text = ScoreManager.GetHighScore().ToString("N0");
			gameOverScoreData.text = ScoreManager.GetScore().ToString("N0");
			gameOverTicketsData.text = "+" + ScoreManager.GetCurrentGameTickets().ToString("N0");
			gameOverTotalTicketsData.text = ScoreManager.GetTickets().ToString("N0");	
		
			if(GUI.Button(gameAssets.GetPauseMenuRestartButtonPos(), string.Empty, gameGuiSkin.customStyles[(int)GameAssets.GUISKIN_CUSTOM.PAUSED_RESTART_BUTTON]))
			{	
				// The camera is unpaused before leaving, since the game-over setup paused it.
				cameraLogic.UnpauseCamera();
						
				gameFlow.PlaySelectSfx();
				
				ScoreManager.ResetScore();
				
				gameFlow.ReloadGame();
			}
			
			if(GUI.Button(gameAssets.GetMainMenuButtonPos(), string.Empty, commonGuiSkin.customStyles[(int)CommonAssets.GUISKIN_CUSTOM.MAIN_MENU_BUTTON]))
			{
				cameraLogic.UnpauseCamera();
				
				gameFlow.PlaySelectSfx();
				
				ScoreManager.ResetScore();
		
				loadManager.LoadFE(GAME_STATE.MAIN_MENU, false);
			}
			
			// Share buttons appear only when online and not on Android.
			if(GameFlow.IsOnlineConnected() && Application.platform != RuntimePlatform.Android)
			{
				if(GUI.Button(gameAssets.GetGameOverFacebookButtonPos(), commonAssets.facebookImage, commonGuiSkin.button))
				{	
					gameFlow.PlaySelectSfx();
				
					if(gameFlow.IsWebBuild())
					{
						// On web, a caption with the formatted score and a description go to the
						// page's PostFacebook function.
						string description = "The shiniest Ball-Hop game in the universe! Get it FREE for you iPhone/iPod Touch/iPad and Facebook.";
						string caption = "Can you beat my score of " + ScoreManager.GetScore().ToString("N0") + " in Ball-Hop Bowling?";
					
						Application.ExternalCall("PostFacebook",caption,description);
					}
					else if(Facebook.IsSessionValid())
					{
						// A native post needs a valid session; without one the code logs in and
						// sets the delayed-post flag for Update to finish.
						Facebook.PostToWall(ScoreManager.GetScore().ToString("N0"));
					}
					else
					{
						Facebook.LoginFacebook();
						
						sendDelayedFacebookPost = true;
					}
				}
				
				// This is not supported on WEB
				if(!gameFlow.IsWebBuild() && GUI.Button(gameAssets.GetGameOverTwitterButtonPos(), commonAssets.twitterImage, commonGuiSkin.button))
				{	
					// The && short-circuits, so web builds never create this button. Without
					// authorisation it logs in and sets the static GameFlow.sendDelayedTweet,
					// which this class does not read.
					gameFlow.PlaySelectSfx();
					
					if(Twitter.IsAuthorized())
					{
						Twitter.SendTwitter(GameFlow.GetTweetText());
					}
					else
					{
						Twitter.LoginTwitter();
						
						GameFlow.sendDelayedTweet = true;
					}
				}
			}
			
			GUI.DrawTexture(commonAssets.GetBottomBackingDividerPos(), commonAssets.bottomBackingDividerImage);
			
			GUI.DrawTexture(commonAssets.GetOptionPanelTopliningPos(), commonAssets.optionPanelTopliningImage);
		}
		else if(gameState == GAME_STATE.GAME_OVER_REWARD)
		{
			// The reward popup belongs only to the game that reaches the reward level. With level
			// 10 and 9 games played, the state drops back to GAME_OVER at once.
			if(ScoreManager.GetGamesPlayed() != nextGamesPlayedLevel)
			{
				GameStateManager.SetGameState(GAME_STATE.GAME_OVER);
				
				return;
			}
			
			if(!rewardMenu.active)
			{
				// One-time activation, like the game-over menu, plus a cheer sound from the Table
				// component found by name.
				rewardMenu.SetActiveRecursively(true);
				
				pauseButton.enabled = false;
				xpButton.enabled = false;
				
				cameraLogic.PauseCamera();
				
				Table table = (Table)(GameObject.Find("Table")).GetComponent(typeof(Table));
			
				table.PlayCheerSfx();
			}
			
			// Black backing behind the reward popup, scaled from rewardMenuBlackPos.
			GUI.DrawTexture(GameFlow.GetScaledBackgroundRect(rewardMenuBlackPos), commonAssets.blackImage);
			
			// Update the Reward Menu GUITexts
			rewardMenuGamesPlayedTransform.position = cameraLogic.GetCamera().WorldToViewportPoint((rewardMenuTransform.position + rewardMenuGamesPlayedPos));
			rewardMenuNextLevelTransform.position = cameraLogic.GetCamera().WorldToViewportPoint((rewardMenuTransform.position + rewardMenuNextLevelPos));
			rewardMenuRewardTicketTransform.position = cameraLogic.GetCamera().WorldToViewportPoint((rewardMenuTransform.position + rewardMenuRewardTicketDataPos));
			
			rewardMenuGamesPlayedData.text = ScoreManager.GetGamesPlayed().ToString("N0");
			
			
			// Ticket rewards show the ticket icon and extra-tickets title. Prize rewards show the
			// new-prize title and the thumbnail loaded in Awake.
			if(ticketReward)
			{
				rewardMenuRewardTicketData.text = "+" + nextRewardTickets.ToString("N0");
				rewardMenuRewardTicket.enabled = true;
				rewardMenuExtraTicketTitle.enabled = true;
				rewardMenuNewPrizeTitle.enabled = false;
			}
			else
			{
				rewardMenuRewardTicket.enabled = false;
				rewardMenuExtraTicketTitle.enabled = false;
				rewardMenuNewPrizeTitle.enabled = true;
			
				// Display new prize
				if(xpMenuRewardPrize != null)
				{
					GUI.DrawTexture(gameAssets.GetXpMenuRewardPrizePos(), xpMenuRewardPrize);
				}
			}
			
			// Asked for again on each pass. When null, the level text is blank and the ticket icon
			// is turned on, overriding the prize branch above.
			ScoreManager.RewardInfo rewardInfo = ScoreManager.GetNextReward();
			
			if(rewardInfo != null)
			{
				rewardMenuNextLevelData.text = rewardInfo.gamesPlayedLevel.ToString("N0");
			}
			else
			{
				rewardMenuNextLevelData.text = string.Empty;
				rewardMenuRewardTicket.enabled = true;
			}
			
			if(GUI.Button(gameAssets.GetXpMenuResumeButtonPos(), string.Empty, gameGuiSkin.customStyles[(int)GameAssets.GUISKIN_CUSTOM.PAUSED_RESUME_BUTTON]))
			{
				// This button goes to the game-over screen, not back to play; on the next pass the
				// GAME_OVER branch activates that menu.
				gameFlow.PlaySelectSfx();
				
				GameStateManager.SetGameState(GAME_STATE.GAME_OVER);
				
				rewardMenu.SetActiveRecursively(false);
			}
		}
		
		// WAVES BANNER
		if(!StoreKit.DidPurchaseDisableIAd() && GUI.Button(gameFlow.GetWavesBannerPos(), gameFlow.GetWavesBannerImage(), gameAssets.GetGuiSkin().button))
		{
			// Drawn after every state branch unless DidPurchaseDisableIAd reports a purchase; a
			// click opens the link through GameFlow.
			GameFlow.OpenWavesLink();
		}
	}
	
	/// <summary>
	/// Per-frame input. It first finishes any pending Facebook post and handles desktop test keys.
	/// In GAME state it checks the pause and XP buttons, then swipes and tilt. In PAUSE or GP_MENU
	/// it only listens for the Android back key.
	/// </summary>
	void Update()
	{	
		// Completes a post requested from the game-over screen once login has produced a valid
		// session, then clears the flag so it posts once.
		if(sendDelayedFacebookPost && Facebook.IsSessionValid())
		{
			Facebook.PostToWall(ScoreManager.GetScore().ToString("N0"));
			
			sendDelayedFacebookPost = false;
		}
			
		if((Application.platform != RuntimePlatform.IPhonePlayer) &&
		   (Application.platform != RuntimePlatform.Android) &&
		   (!gameFlow.IsWebBuild()))
		{
			if(Input.GetKeyDown(KeyCode.W))
			{
				// Test launches outside phones and web: each key centres the start position, then
				// calls LaunchNextBall with a fixed x and power pair. Q and E use mirrored x
				// values.
				ballManager.SetBallStartPosition(0.0f); 
				ballManager.LaunchNextBall(0.0f, 0.717f);
			}
			
			if(Input.GetKeyDown(KeyCode.Q)) 
			{
				ballManager.SetBallStartPosition(0.0f); 
				ballManager.LaunchNextBall(0.048f, 0.745f); 
			}
			
			if(Input.GetKeyDown(KeyCode.E)) 
			{ 
				ballManager.SetBallStartPosition(0.0f); 
				ballManager.LaunchNextBall(-0.048f, 0.745f); 
			}
			
			if(Input.GetKeyDown(KeyCode.S)) 
			{ 
				ballManager.SetBallStartPosition(0.0f); 
				ballManager.LaunchNextBall(0.0f, 0.663f); 
			}
			
			if(Input.GetKeyDown(KeyCode.X)) 
			{ 
				ballManager.SetBallStartPosition(0.0f); 
				ballManager.LaunchNextBall(0.0f, 0.581f); 
			}
		}
		
		// Read after the test keys, so those keys launch balls in any state.
		GAME_STATE gameState = GameStateManager.GetGameState();
				
		if(gameState == GAME_STATE.GAME)
		{	
			if(Input.GetMouseButtonDown(0))
			{
				// The buttons are checked before swipe input, and the return stops the same click
				// from also starting a swipe.
				if(pauseButton.HitTest(Input.mousePosition))
				{
					gameFlow.PlaySelectSfx();
					
					GameStateManager.SetGameState(GAME_STATE.PAUSE);
					
					cameraLogic.PauseCamera();
					
					pauseButton.enabled = false;
					xpButton.enabled = false;
				
					// Clears the swipe start so a release after resuming is not measured from
					// before the pause.
					touchBeginPos = new Vector2(0.0f, 1000.0f);
					
					pauseMenu.SetActiveRecursively(true);
					
					// Freezes physics and Time.time until ResumeGame sets the scale back to 1.
					Time.timeScale = 0.0f;
					
					return;
				}
				
				if(xpButton.HitTest(Input.mousePosition))
				{
					gameFlow.PlaySelectSfx();
					
					GameStateManager.SetGameState(GAME_STATE.GP_MENU);
					
					cameraLogic.PauseCamera();
					
					pauseButton.enabled = false;
					xpButton.enabled = false;
					touchBeginPos = new Vector2(0.0f, 1000.0f);
				
					xpMenu.SetActiveRecursively(true);
				
					Time.timeScale = 0.0f;
					
					return;
				}
			}
			
			// Editor, desktop and web players
			if((Application.platform == RuntimePlatform.WindowsEditor) ||
			   (Application.platform == RuntimePlatform.WindowsPlayer) ||
			   (Application.platform == RuntimePlatform.OSXEditor) ||
			   (Application.platform == RuntimePlatform.OSXWebPlayer) ||
			   (Application.platform == RuntimePlatform.OSXPlayer) ||
			   (Application.platform == RuntimePlatform.WindowsWebPlayer) ||
			   (Application.platform == RuntimePlatform.OSXDashboardPlayer))
			{
				// Recomputed every frame on desktop, so swipeLengthFactor edits made while running
				// take effect.
				swipeSpeedFactor = 1.0f - swipeLengthFactor;
				
				// The release is checked first, so a press and release in the same frame runs only
				// TouchEnd.
				if(Input.GetMouseButtonUp(0))
				{
					TouchEnd(Input.mousePosition);
				}
				else if(Input.GetMouseButtonDown(0))
				{
					TouchBegin(Input.mousePosition);
				}
				
				if(IsTiltEnabled())
				{
					if(Input.GetKey(KeyCode.RightArrow)) 
					{ 
						// Each frame an arrow is held adds or takes 0.015 with no reset here;
						// holding right for 60 frames moves the value by 0.9.
						keyboardRotation = keyboardRotation + 0.015f;
					}
					
					if(Input.GetKey(KeyCode.LeftArrow)) 
					{ 
						keyboardRotation = keyboardRotation - 0.015f;
					}
				
					// The same value drives camera rotation and ball spin.
					cameraLogic.RotateCamera(keyboardRotation);
					ballManager.SetSpinFactor(keyboardRotation);
				}
				else
				{
					// With tilt off, both are reset to zero each frame.
					cameraLogic.RotateCamera(0.0f);
					ballManager.SetSpinFactor(0.0f);
				}
			}
			else
			{
				// Touch devices
				foreach(Touch touch in Input.touches)
				{
					// Only the touch with fingerId 0 drives swipes; other fingers are ignored.
					if(touch.fingerId == 0)
					{
						if(touch.phase == TouchPhase.Ended)
						{
							TouchEnd(touch.position);
						}
						else if(touch.phase == TouchPhase.Began)
						{
							TouchBegin(touch.position);
						}
					}
				}
			
				if(IsTiltEnabled())
				{		
					// Only the two portrait orientations are handled; in any other orientation
					// neither RotateCamera nor SetSpinFactor is called this frame.
					if(Screen.orientation == ScreenOrientation.Portrait)
					{				
						if(Application.platform == RuntimePlatform.Android)
						{
							cameraLogic.RotateCamera(-Input.acceleration.y);
							ballManager.SetSpinFactor(-Input.acceleration.y);
						}
						else
						{
							cameraLogic.RotateCamera(Input.acceleration.x);
							ballManager.SetSpinFactor(Input.acceleration.x);
						}
					}
					else if(Screen.orientation == ScreenOrientation.PortraitUpsideDown)
					{
						// Android uses -acceleration.y in both portrait orientations, while other
						// devices use x with the sign flipped upside down.
						if(Application.platform == RuntimePlatform.Android)
						{
							cameraLogic.RotateCamera(-Input.acceleration.y);
							ballManager.SetSpinFactor(-Input.acceleration.y);
						}
						else
						{
							cameraLogic.RotateCamera(-Input.acceleration.x);
							ballManager.SetSpinFactor(-Input.acceleration.x);
						}
					}
				}
				else
				{
					// With tilt off, rotation and spin are zeroed each frame.
					cameraLogic.RotateCamera(0.0f);
					ballManager.SetSpinFactor(0.0f);
				}
			}
		}
		else if((gameState == GAME_STATE.PAUSE) || (gameState == GAME_STATE.GP_MENU))
		{
			// On Android, the back key in the pause or GP menu resumes play.
			if(Application.platform == RuntimePlatform.Android)
			{
				if(Input.GetKeyDown(KeyCode.Escape))
				{
					ResumeGame();
				}
			}
		}
	}
	
	/// <summary>
	/// Records where and when a swipe starts, and moves the ball's start position to match the
	/// touch's world x at once.
	/// </summary>
	void TouchBegin(Vector2 inputPosition)
	{
		touchBeginPos = inputPosition;
		touchBeginTime = Time.time;
		
		// The camera's z position is passed as the depth for ScreenToWorldPoint.
		Vector3 point = myCamera.ScreenToWorldPoint(new Vector3(touchBeginPos.x, touchBeginPos.y, myCameraTransform.position.z));
		
		// For example, a world x of 0.5 with ballStartSensitivity 2 sets the start position to
		// 1.0.
		ballManager.SetBallStartPosition(point.x * ballStartSensitivity);
	}
	
	/// <summary>
	/// Turns the swipe from TouchBegin to this point into a launch. Upward length and duration are
	/// mixed into power, and the sideways distance sets direction. The start is always reset
	/// afterwards, whether or not a ball was launched.
	/// </summary>
	void TouchEnd(Vector2 inputPosition)
	{
		Vector3 touchBegin = myCamera.ScreenToWorldPoint(new Vector3(touchBeginPos.x, touchBeginPos.y, myCameraTransform.position.z));
		Vector3 touchEnd = myCamera.ScreenToWorldPoint(new Vector3(inputPosition.x, inputPosition.y, myCameraTransform.position.z));
	
		// The minimum-length test runs on unscaled world points, before any tablet scaling.
		if((touchEnd.y - touchBegin.y) > swipeMinLength)
		{
			// On screens with GUI x scale above 1, both points are scaled, so every distance grows
			// by that factor; at scale 2, an upward length of 1.5 becomes 3.
			if(GameFlow.GetGuiXScale() > 1.0f)
			{
				 touchBegin = new Vector3(GameFlow.GetGuiXScale() * touchBegin.x, GameFlow.GetGuiXScale() * touchBegin.y, GameFlow.GetGuiXScale() * touchBegin.z);
				 touchEnd = new Vector3(GameFlow.GetGuiXScale() * touchEnd.x, GameFlow.GetGuiXScale() * touchEnd.y, GameFlow.GetGuiXScale() * touchEnd.z);
			}
				
			touchEndTime = Time.time;
			
			// The length term is capped at 1. For example, a length of 1.5 against a max of 3
			// gives 0.5, and any length of 3 or more gives 1.
			float length = Mathf.Clamp((Mathf.Abs(touchBegin.y - touchEnd.y) / swipeMaxLengthCorrect), 0.0f, 1.0f);
			// With a min time of 0.1, a max of 0.5 and a 0.3 swipe: 1 - (0.2 / 0.4) = 0.5. A 0.05
			// swipe gives 1.125, and 0.5 or longer gives 0.
			float speed = Mathf.Max(0.0f, 1.0f - ((touchEndTime - touchBeginTime - swipeMinTime) / (swipeMaxTimeCorrect - swipeMinTime)));
			
			// Using the examples above with length factor 0.6 and speed factor 0.4: 0.6 * 0.5 +
			// 0.4 * 0.5 = 0.5.
			float power = (swipeLengthFactor * length) + (swipeSpeedFactor * speed);
				
			// The sideways distance between the two world points, times xSensitivity, sets the
			// launch direction; it is negative for a leftward swipe.
			ballManager.LaunchNextBall((touchEnd.x - touchBegin.x) * xSensitivity, power);
		}

		// Reset so the next release without a new TouchBegin does not reuse this start.
		touchBeginPos = new Vector2(0.0f, 1000.0f);
	}

	/// <summary>
	/// Undoes the asset changes made in Awake. It clears theme textures and lightmaps, destroys the
	/// props, drops the fonts and materials of the XP and game-over texts, and then lets the bonus
	/// manager and table release their own data. The null checks let it skip items that are already
	/// cleared.
	/// </summary>
	public void ExitBackend()
	{
		if(tableMaterial != null)
		{
			tableMaterial.mainTexture = null;
		}
		
		if(tableBackboardMaterial != null)
		{
			tableBackboardMaterial.mainTexture = null;
			tableBackboardMaterial = null;
		}
		
		if(props != null)
		{
			Destroy(props);
			props = null;
		}

		if(ballMaterial != null)
		{
			ballMaterial.mainTexture = null;
			ballMaterial = null;
		}
		
		if(wallMaterial != null)
		{
			wallMaterial.mainTexture = null;
			wallMaterial.SetTexture("_LightMap", null);
			wallMaterial = null;
		}
		
		if(floorMaterial != null)
		{
			floorMaterial.mainTexture = null;
			floorMaterial.SetTexture("_LightMap", null);
			floorMaterial = null;
		}
		
		if(xpMenuGamesPlayedData.font != null)
		{
			xpMenuGamesPlayedData.font = null;
		}
		
		if(xpMenuGamesPlayedData.material != null)
		{
			xpMenuGamesPlayedData.material = null;
		}
		
		if(xpMenuNextLevelData.font != null)
		{
			xpMenuNextLevelData.font = null;
		}
		
		if(xpMenuNextLevelData.material != null)
		{
			xpMenuNextLevelData.material = null;
		}
		
		if(gameOverHighScoreData.font != null)
		{
			gameOverHighScoreData.font = null;
		}
		
		if(gameOverHighScoreData.material != null)
		{
			gameOverHighScoreData.material = null;
		}
		
		if(gameOverScoreData.font != null)
		{
			gameOverScoreData.font = null;
		}
		
		if(gameOverScoreData.material != null)
		{
			gameOverScoreData.material = null;
		}
		
		if(gameOverTicketsData.font != null)
		{
			gameOverTicketsData.font = null;
		}
		
		if(gameOverTicketsData.material != null)
		{
			gameOverTicketsData.material = null;
		}
		
		if(gameOverTotalTicketsData.font != null)
		{
			gameOverTotalTicketsData.font = null;
		}
		
		if(gameOverTotalTicketsData.material != null)
		{
			gameOverTotalTicketsData.material = null;
		}
				
		bonusManager.ExitBackend();
		
		// The table is found by object name, the same way as in OnGUI's reward branch.
		Table table = (Table)(GameObject.Find("Table")).GetComponent(typeof(Table));
		table.ExitBackend();
	}
	
	public void OnApplicationQuit()
	{
		// Runs the same cleanup when the application quits.
		ExitBackend();
	}
	
	/// <summary>
	/// Lets other components hide the in-game pause and XP buttons without changing the game state.
	/// </summary>
	public void DisablePauseButtons()
	{
		pauseButton.enabled = false;
		xpButton.enabled = false;
	}
	
	/// <summary>
	/// Static and read from preferences each call, so it reflects a toggle made in the pause menu.
	/// A stored 0 means enabled; Awake stores 1 on first run.
	/// </summary>
	public static bool IsTiltEnabled()
	{
		return PlayerPrefs.GetInt("TiltDisabled") == 0;
	}
	
	/// <summary>
	/// The stored key is the inverse of the flag: enabling writes 0 and disabling writes 1.
	/// </summary>
	private void EnableTilt(bool enabled)
	{
		if(enabled)
		{
			PlayerPrefs.SetInt("TiltDisabled", 0);
		}
		else
		{
			PlayerPrefs.SetInt("TiltDisabled", 1);
		}
	}
	
	/// <summary>
	/// Reads the next reward once and fills the fields OnGUI uses. A zero ticket bonus means a
	/// prize, whose thumbnail comes from LoadManager if loaded, otherwise from the Resources path
	/// in the reward. A null reward leaves the defaults Awake set.
	/// </summary>
	private void LoadPrizeThumbnail()
	{
		ScoreManager.RewardInfo rewardInfo = ScoreManager.GetNextReward();
		
		if(rewardInfo != null)
		{
			nextGamesPlayedLevel = rewardInfo.gamesPlayedLevel;
			
			if(rewardInfo.ticketBonus == 0)
			{
				ticketReward = false;
				
				if(LoadManager.rewardThumbnail != null)
				{
					xpMenuRewardPrize = LoadManager.rewardThumbnail.mainAsset as Texture2D;
				}
				else
				{
					xpMenuRewardPrize = Resources.Load(rewardInfo.thumbnail, typeof(Texture2D)) as Texture2D;
				}
			}
			else
			{
				ticketReward = true;
				
				nextRewardTickets = rewardInfo.ticketBonus;
			}
		}
	}
	
	/// <summary>
	/// Web builds always show the trail; elsewhere it depends on the exclusive ball chosen in
	/// Awake.
	/// </summary>
	public bool ShowBallTrail()
	{
		if(gameFlow.IsWebBuild())
		{
			return true;
		}
	
		return showBallTrail;
	}
	
	/// <summary>
	/// Shared by the pause and XP menus' resume buttons and the Android back key. It hides both
	/// menus whichever one was open, shows the in-game buttons again, and sets time back to normal
	/// speed.
	/// </summary>
	private void ResumeGame()
	{
		gameFlow.PlaySelectSfx();
					
		GameStateManager.SetGameState(GAME_STATE.GAME);
		
		cameraLogic.UnpauseCamera();
	
		pauseButton.enabled = true;
		xpButton.enabled = true;
		
		pauseMenu.SetActiveRecursively(false);
		
		xpMenu.SetActiveRecursively(false);
	
		Time.timeScale = 1.0f;
	}
}
