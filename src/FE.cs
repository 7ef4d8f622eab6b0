/*
 * Runs the front-end menus: the main menu, the shop and the prize screens, chosen each frame by
 * the state GameStateManager reports. Awake finds the scene objects and seeds defaults, and OnGUI
 * draws the screen for the current state and changes state when buttons are pressed. The catalogue
 * is filled as plain records by ResetTableInfo, ResetBallInfo, ResetPrizeInfo and ResetThemeInfo,
 * and BuildFe then turns those records into scrolling ListObject rows; it must run after them,
 * because the row arrays are sized from the records. Update scrolls whichever list is on screen,
 * shows or hides the large thumbnail on a short delay, credits ticket packs that have been flagged
 * in player prefs, and maps the Android back key. UpdatePlayerPrefs refreshes the prize rows and
 * checks achievements after a purchase or a rebuild.
 */
using UnityEngine;
using System.Collections;

public class FE : MonoBehaviour
{	
	//Member vars
	public ListObject listObjectPrefab;
	/// <summary>
	/// References to other scene components, looked up by object name in Awake; the methods below
	/// assume those objects exist.
	/// </summary>
	CommonAssets commonAssets;
	FEAssets feAssets;
	GameFlow gameFlow;
	CameraLogic cameraLogic;
	LoadManager loadManager;
	/// <summary>
	/// Catalogue records held as untyped ArrayLists of TableInfo, BallInfo and PrizeInfo. Row i in
	/// the matching ListObject array is built from record i, so the order of the Set calls is the
	/// on-screen order.
	/// </summary>
	ArrayList tableInfo;
	ArrayList ballInfo;
	ArrayList prizeInfo;
	ArrayList themeThumbnailTextureStrings;
	/// <summary>
	/// AssetBundles opened by LoadThumbnail for thumbnails that are not in Resources. ExitFe
	/// unloads and clears them.
	/// </summary>
	ArrayList assetBundleCache;
	/// <summary>
	/// Product ids for the ticket packs. Awake and Update index entries 0 to 4 directly, so this
	/// array needs at least five entries.
	/// </summary>
	string[] ticketPackStrings;
	GUISkin feGuiSkin;
	GUISkin commonGuiSkin;
	bool toggleAudio;
	/// <summary>
	/// The info and sns overlays are kept mutually exclusive by the toggle handlers in OnGUI; while
	/// either one is open, the play, shop and prizes buttons are drawn disabled.
	/// </summary>
	bool showInfoMenu;
	bool showSnsMenu;
	bool audioEnabled;
	ListObject[] prizesTablesList;
	GameObject prizesTables;
	ListObject[] prizesBallsList;
	GameObject prizesBalls;
	GameObject prizesPrizes;
	ListObject[] prizesPrizesList;
	ListObject listPrefab;
	ListObject[] shopTicketsList;
	GameObject shopTickets;
	ListObject shopUpgradeList;
	GameObject shopUpgrade;
	ListObject shopTimeSaverList;
	GameObject shopTimeSaver;
	ListObject[] shopThemesList;
	GameObject shopThemes;
	/// <summary>
	/// Drag state for ListNavigationHandler. startingY is the last world y of the touch, targetY is
	/// where the list eases to when no touch is active, and yDown and yDownTime record where and
	/// when the touch began, for swipe detection.
	/// </summary>
	float startingY;
	float targetY;
	float yDown;
	float yDownTime;
	GameObject thumbnailLargeObject;
	GUITexture thumbnailLarge;
	GameObject thumbnailLargeBorder;
	GameObject zoomOut;
	/// <summary>
	/// Time.time deadlines for showing or hiding the large thumbnail, checked in Update; 0 means
	/// nothing is scheduled.
	/// </summary>
	float enableThumbnailLarge;
	float disableThumbnailLarge;
	/// <summary>
	/// Cached by UpdatePlayerPrefs from the time saver purchase key; CheckPrizesAchievements and
	/// other callers read it through IsTimeSaver.
	/// </summary>
	bool isTimeSaver;
	/// <summary>
	/// While set, OnGUI draws the "Are you sure?" dialog and ListNavigationHandler ignores touches,
	/// so a list cannot scroll under the dialog.
	/// </summary>
	bool showConfirmWindow;
	/// <summary>
	/// The row that asked for confirmation through ShowConfirmWindow; the Yes button redeems it.
	/// </summary>
	ListObject selectedListObject;
	
	/// <summary>
	/// Plain records for one catalogue entry. ticketAmount and gamesPlayedLevel are parsed from
	/// strings in the Set methods, and the texture fields become the values a table row writes
	/// under its player-pref keys.
	/// </summary>
	[System.Serializable] //Custom stuff
	public class TableInfo
	{
		public string name;
		public string theme;
		public string thumbnail;
		public int ticketAmount;
		public int gamesPlayedLevel;
		public string mainTexture;
		public string backboardTexture;
		public string wallTexture;
		public string floorTexture;
		public string propFbx;
		public string wallLightmap;
		public string floorLightmap;
	}
	[System.Serializable] //Custom stuff
	public class BallInfo
	{
		public string name;
		public string theme;
		public string thumbnail;
		public int ticketAmount;
		public int gamesPlayedLevel;
		public string mainTexture;
	}
	[System.Serializable] //Custom stuff
	public class PrizeInfo
	{
		public string name;
		public string theme;
		public string thumbnail;
		public int ticketAmount;
		public int gamesPlayedLevel;
	}
	
	/// <summary>
	/// Wires up scene references, scales and places the GUITexture overlays, starts the ad and Game
	/// Center services, and writes default player prefs. It does no list building; BuildFe does
	/// that later, on demand.
	/// </summary>
	void Awake()
	{
		// The prefab is copied into a private field, and BuildFe instantiates every row from that
		// copy.
		listPrefab = listObjectPrefab;
		
		assetBundleCache = new ArrayList();
		tableInfo = new ArrayList();
		ballInfo = new ArrayList();
		prizeInfo = new ArrayList();
		themeThumbnailTextureStrings = new ArrayList();
		// Read once here and reused by Awake, Update and BuildFe, so all three agree on which
		// ticket-pack keys exist.
		ticketPackStrings = StoreKit.GetTicketPackStrings();
		
		commonAssets = (CommonAssets)GameObject.Find("Common").GetComponent(typeof(CommonAssets));
		commonGuiSkin = commonAssets.GetGuiSkin();
		
		// FEAssets is looked up as a child of this object, while the other components are found
		// scene-wide by name.
		feAssets = (FEAssets)transform.Find("FEAssets").GetComponent(typeof(FEAssets));
		feGuiSkin = feAssets.GetGuiSkin();
		
		gameFlow = (GameFlow)GameObject.Find("GameEngine").GetComponent(typeof(GameFlow));
		cameraLogic = (CameraLogic)GameObject.Find("Main Camera").GetComponent(typeof(CameraLogic));
		loadManager = (LoadManager)GameObject.Find("GameEngine").GetComponent(typeof(LoadManager));
		
		//Build tree of lists here
		prizesTables = GameObject.Find("PrizesTables");
		prizesBalls = GameObject.Find("PrizesBalls");
		prizesPrizes = GameObject.Find("PrizesPrizes");
		
		// Each list root is found while it is still active, because GameObject.Find does not
		// return inactive objects; the upgrade and time saver roots are deactivated only after
		// their ListObject child has been fetched.
		shopTickets = GameObject.Find("ShopTickets");
		shopUpgrade = GameObject.Find("ShopUpgrade");
		shopTimeSaver = GameObject.Find("ShopTimeSaver");
		shopThemes = GameObject.Find("ShopThemes");	
		
		thumbnailLargeObject = GameObject.Find("ThumbnailLarge");
		thumbnailLarge = thumbnailLargeObject.guiTexture;
		// Each overlay's pixel inset is rescaled once here through GameFlow.GetScaledRect, so
		// these insets should not be scaled again elsewhere.
		thumbnailLarge.pixelInset = GameFlow.GetScaledRect(thumbnailLarge.pixelInset);
		// The large thumbnail starts hidden. Its active flag is what IsThumbnailLargeEnabled
		// reports, which makes Update start in the branch that handles list scrolling.
		thumbnailLargeObject.SetActiveRecursively(false);
		
		enableThumbnailLarge = 0;
		disableThumbnailLarge = 0;
		
		thumbnailLargeBorder = GameObject.Find("ThumbnailLargeBorder");
		thumbnailLargeBorder.guiTexture.pixelInset = GameFlow.GetScaledRect(thumbnailLargeBorder.guiTexture.pixelInset);
		thumbnailLargeBorder.SetActiveRecursively(false);
		
		zoomOut = GameObject.Find("ZoomOut");
		zoomOut.guiTexture.pixelInset = GameFlow.GetScaledRect(zoomOut.guiTexture.pixelInset);
		// The zoom-out x position is picked in two passes, and the second pass overrides the first
		// on every layout except 320x480. For example, a 480x854 screen ends at 0.78, whatever the
		// GUI x scale is; a 320x480 screen with a scale of 1 keeps 0.74.
		if(GameFlow.GetGuiXScale() > 1){
			zoomOut.transform.localPosition = new Vector3(0.710f, zoomOut.transform.localPosition.y, zoomOut.transform.localPosition.z);	
		}
		else{
			zoomOut.transform.localPosition = new Vector3(0.74f, zoomOut.transform.localPosition.y, zoomOut.transform.localPosition.z);
		}
		if(GameFlow.Is480x854()){
			zoomOut.transform.localPosition = new Vector3(0.78f, zoomOut.transform.localPosition.y, zoomOut.transform.localPosition.z);
		}
		else if(!GameFlow.Is320x480()){
			zoomOut.transform.localPosition = new Vector3(0.764f, zoomOut.transform.localPosition.y, zoomOut.transform.localPosition.z);
		}
		zoomOut.SetActiveRecursively(false);
		
		shopUpgradeList = (ListObject)shopUpgrade.transform.Find("ListObject").GetComponent(typeof(ListObject));
		shopUpgrade.SetActiveRecursively(false);
		
		shopTimeSaverList = (ListObject)shopTimeSaver.transform.Find("ListObject").GetComponent(typeof(ListObject));
		shopTimeSaver.SetActiveRecursively(false);
		
		//init waves adds
		BannerView.StartAdBanner(Screen.orientation, true);
		// When the disable-ads purchase is already recorded, the banners are hidden right after
		// being started. Update repeats the same hide every frame in case the purchase arrives
		// later.
		BannerView.StartAdMob(Screen.orientation, true);
		if(StoreKit.DidPurchaseDisableIAd()){
			BannerView.HideAdBanner();
			BannerView.HideAdMob();
			BannerView.EnableAdBanner(false);
		}
		//Game Center init
		GameCenter.StartGameCenter();
		//Appirater init
		if(GameFlow.isFirstBoot){
			// GameFlow.isFirstBoot is cleared right after the first call, so this start call runs
			// at most once while that static flag keeps its value, even if the front end is loaded
			// again.
			Appirater.StartAppirater();
			GameFlow.isFirstBoot = false;
		}
		
		//init player prefs
		if(!PlayerPrefs.HasKey("TableTexture")){ PlayerPrefsManager.SetSafeString("TableTexture", "Sports"); }
        // Each default is written only when its key is missing, so a choice the player has already
        // saved is never overwritten on later boots.
        if(!PlayerPrefs.HasKey("TableBackboardTexture")){ PlayerPrefsManager.SetSafeString("TableBackboardTexture", "Sports"); }
		if(!PlayerPrefs.HasKey("BallTexture")){ PlayerPrefsManager.SetSafeString("BallTexture", "Classic"); }
		
		if(!PlayerPrefs.HasKey("TableWallTexture")){ PlayerPrefsManager.SetSafeString("TableWallTexture", "Sports"); }
		if(!PlayerPrefs.HasKey("TableFloorTexture")){ PlayerPrefsManager.SetSafeString("TableFloorTexture", "Sports"); }
		if(!PlayerPrefs.HasKey("TableProp")){ PlayerPrefsManager.SetSafeString("TableProp", "Sports"); }
		
		// The "none" key is the same string the free catalogue entries pass as their theme id, and
		// it is seeded to 1 here.
		if(!PlayerPrefs.HasKey("none")){ PlayerPrefsManager.SetSafeInt("none", 1); }
		
		audioEnabled = GameFlow.IsAudioEnabled();
		isTimeSaver = false;
		showConfirmWindow = false;
		// All five ticket-pack keys are seeded to 0, so the per-frame checks in Update read a
		// defined value before any purchase is made.
		if(!PlayerPrefs.HasKey(ticketPackStrings[0])){ PlayerPrefsManager.SetSafeInt(ticketPackStrings[0], 0); }
		if(!PlayerPrefs.HasKey(ticketPackStrings[1])){ PlayerPrefsManager.SetSafeInt(ticketPackStrings[1], 0); }
		if(!PlayerPrefs.HasKey(ticketPackStrings[2])){ PlayerPrefsManager.SetSafeInt(ticketPackStrings[2], 0); }
		if(!PlayerPrefs.HasKey(ticketPackStrings[3])){ PlayerPrefsManager.SetSafeInt(ticketPackStrings[3], 0); }
		if(!PlayerPrefs.HasKey(ticketPackStrings[4])){ PlayerPrefsManager.SetSafeInt(ticketPackStrings[4], 0); }
	}
	
	void Start()
	{
		
	}
	
	/// <summary>
	/// Immediate-mode GUI, called by Unity possibly several times per frame. The state read at the
	/// top picks which screen is drawn, and a button press changes state directly or starts
	/// BuildFe, which switches to LOAD until the lists exist.
	/// </summary>
	void OnGUI()
	{
		GAME_STATE gameState = GameStateManager.GetGameState();
		
		if(gameState == GAME_STATE.MAIN_MENU)
		{
			//background stuff
			GUI.DrawTexture(feAssets.GetTopTexturePos3(), commonAssets.mainMenuOverlayBacking);
			
			//game title logo image
			GUI.DrawTexture(feAssets.GetMainMenuLogoPos(), feAssets.mainMenu.logoImage);
			
			//play globe
			if(showInfoMenu || showSnsMenu){
				// GUI.enabled applies to every control drawn after it, so the three main buttons
				// are disabled while an overlay covers them, and it is restored before the
				// overlays draw their own controls.
				GUI.enabled = false;
			}
			else{
				GUI.enabled = true;
			}
			// Play goes straight to the load manager; it does not pass through BuildFe, because
			// the game does not need the lists.
			if(GUI.Button(feAssets.GetMainMenuPlayButtonPos(), string.Empty, feGuiSkin.customStyles[(int)FEAssets.GUISKIN_CUSTOM.MAIN_MENU_PLAY_BUTTON])){
				gameFlow.PlaySelectSfx();
				loadManager.LoadGame();
			}
			
			//shop Button
			if(GUI.Button(feAssets.GetMainMenuShopButtonPos(), string.Empty, feGuiSkin.customStyles[(int)FEAssets.GUISKIN_CUSTOM.MAIN_MENU_SHOP_BUTTON])){
				gameFlow.PlaySelectSfx();
				//NOTE: Web build crashes
				if(gameFlow.IsWebBuild()){
					// On web builds the shop is replaced by a call into the hosting page, and the
					// state stays MAIN_MENU.
					Application.ExternalCall("NotAvailablePopup");
				}
				else{
					GameStateManager.SetGameState(GAME_STATE.SHOP);
				}
			}
			
			//prizes Button
			if(GUI.Button(feAssets.GetMainMenuPrizesButtonPos(), string.Empty, feGuiSkin.customStyles[(int)FEAssets.GUISKIN_CUSTOM.MAIN_MENU_PRIZES_BUTTON])){
				gameFlow.PlaySelectSfx();
				GameStateManager.SetGameState(GAME_STATE.PRIZES);
			}
			
			//restore gui.enabled
			GUI.enabled = true;
			
			//sns screen
			if(showSnsMenu){
				// The sns overlay is drawn after the main buttons, so it sits on top of them.
				GUI.DrawTexture(feAssets.GetMainMenuSnsOverlayBackingPos(), commonAssets.blackImage);
				
				//title
				GUI.DrawTexture(feAssets.GetMainMenuSnsHorizontalRulePos(), commonAssets.whiteHorizontalRule);
				GUI.DrawTexture(feAssets.GetMainMenuSnsTitlePos(), feAssets.mainMenu.snsTitleImage);
				
				//logos
				GUI.DrawTexture(feAssets.GetMainMenuTwitterPos(), commonAssets.twitterImage);
				GUI.DrawTexture(feAssets.GetMainMenuFacebookPos(), commonAssets.facebookImage);
				GUI.DrawTexture(feAssets.GetMainMenuGameCenterPos(), feAssets.mainMenu.gameCenterImage);
				
				//status + buttons
				if(GameCenter.IsUserAuthenticated()){
					// When Game Center already reports an authenticated user, the login button
					// below is drawn disabled, so it cannot start a second login.
					GUI.DrawTexture(feAssets.GetMainMenuGameCenterLoggedInTextPos(), feAssets.mainMenu.snsLoggedInTextImage);
					GUI.enabled = false;
				}
				else{
					GUI.DrawTexture(feAssets.GetMainMenuGameCenterLoggedOffTextPos(), feAssets.mainMenu.snsLoggedOffTextImage);
					GUI.enabled = true;
				}
				if(GUI.Button(feAssets.GetMainMenuGameCenterLoginPos(), string.Empty, feGuiSkin.customStyles[(int)FEAssets.GUISKIN_CUSTOM.LOGIN_BUTTON])){
					gameFlow.PlaySelectSfx();
					if(GameFlow.IsOnlineConnected()){
						GameCenter.LoginGameCenter();
					}
					else{
						ShowNotConnectedWindow();
					}
				}
				
				//restore gui.enabled
				GUI.enabled = true;
				
				// Twitter and Facebook each draw one button at a single position, which shows
				// logout while a session exists and login otherwise. Both actions are refused with
				// the not-connected dialog when GameFlow reports no connection.
				if(Twitter.IsAuthorized()){
					GUI.DrawTexture(feAssets.GetMainMenuTwitterLoggedInTextPos(), feAssets.mainMenu.snsLoggedInTextImage);
					if(GUI.Button(feAssets.GetMainMenuTwitterLoginPos(), string.Empty, feGuiSkin.customStyles[(int)FEAssets.GUISKIN_CUSTOM.LOGOUT_BUTTON])){
						gameFlow.PlaySelectSfx();
						if(GameFlow.IsOnlineConnected()){
							Twitter.LogoutTwitter();
						}
						else{
							ShowNotConnectedWindow();
						}
					}
				}
				else{
					GUI.DrawTexture(feAssets.GetMainMenuTwitterLoggedOffTextPos(), feAssets.mainMenu.snsLoggedOffTextImage);
					if(GUI.Button(feAssets.GetMainMenuTwitterLoginPos(), string.Empty, feGuiSkin.customStyles[(int)FEAssets.GUISKIN_CUSTOM.LOGIN_BUTTON])){
						gameFlow.PlaySelectSfx();
						if(GameFlow.IsOnlineConnected()){
							Twitter.LoginTwitter();
						}
						else{
							ShowNotConnectedWindow();
						}
					}
				}
				
				if(Facebook.IsSessionValid()){
					GUI.DrawTexture(feAssets.GetMainMenuFacebookLoggedInTextPos(), feAssets.mainMenu.snsLoggedInTextImage);
					if(GUI.Button(feAssets.GetMainMenuFacebookLoginPos(), string.Empty, feGuiSkin.customStyles[(int)FEAssets.GUISKIN_CUSTOM.LOGOUT_BUTTON])){
						gameFlow.PlaySelectSfx();
						if(GameFlow.IsOnlineConnected()){
							Facebook.LogoutFacebook();
						}
						else{
							ShowNotConnectedWindow();
						}
					}
				}
				else{
					GUI.DrawTexture(feAssets.GetMainMenuFacebookLoggedOffTextPos(), feAssets.mainMenu.snsLoggedOffTextImage);
					if(GUI.Button(feAssets.GetMainMenuFacebookLoginPos(), string.Empty, feGuiSkin.customStyles[(int)FEAssets.GUISKIN_CUSTOM.LOGIN_BUTTON])){
						gameFlow.PlaySelectSfx();
						if(GameFlow.IsOnlineConnected()){
							Facebook.LoginFacebook();
						}
						else{
							ShowNotConnectedWindow();
						}
					}
				}
			}		
			
			//info screen
			if(showInfoMenu){
				// The info overlay is drawn after the sns overlay. The toggle handlers keep the
				// two from being open at the same time.
				GUI.DrawTexture(feAssets.GetMainMenuInfoOverlayBackingPos(), commonAssets.blackImage);
				
				//title
				GUI.DrawTexture(feAssets.GetMainMenuInfoHorizontalRulePos(), commonAssets.whiteHorizontalRule);
				GUI.DrawTexture(feAssets.GetMainMenuInfoTitlePos(), feAssets.mainMenu.infoTitleImage);
				
				// Each link opens through the hosting page on web builds and through
				// Application.OpenURL elsewhere.
				if(GUI.Button(feAssets.GetMainMenuInfoFanPagePos(), feAssets.mainMenu.infoFanPageImage, feAssets.GetGuiSkin().button)){
					if(gameFlow.IsWebBuild()){
						Application.ExternalEval("window.open('http://fanpage.ballhop.example/','Ball-Hop Bowling Fan Page')");
					}
					else{
						Application.OpenURL("http://fanpage.ballhop.example/");
					}
				}
				
				if(GUI.Button(feAssets.GetMainMenuInfoWebsitePos(), feAssets.mainMenu.infoWebsiteImage, feAssets.GetGuiSkin().button)){
					if(gameFlow.IsWebBuild()){
						Application.ExternalEval("window.open('http://www.ballhop.example/ballhopbowling/','Ball-Hop Bowling')");
					}
					else{
						Application.OpenURL("http://www.ballhop.example/ballhopbowling/");
					}
				}
				
				// The "more games" target depends on platform: the web page on web builds and
				// Android, and a store link on any other platform.
				if(GUI.Button(feAssets.GetMainMenuInfoMoreGamesPos(), feAssets.mainMenu.infoMoreGamesImage, feAssets.GetGuiSkin().button)){
					if(gameFlow.IsWebBuild()){
						Application.ExternalEval("window.open('http://www.ballhop.example/games.html','More Games')");
					}
					else if(Application.platform == RuntimePlatform.Android){
						Application.OpenURL("http://www.ballhop.example/games.html");
					}
					else{
						Application.OpenURL("itms-apps://itunes.com/apps/oblerix/");
					}
				}
			}
			
			//bottom black boarder
			GUI.DrawTexture(commonAssets.GetBottomBackingPos(), commonAssets.bottomBackingImage);
			// This divider and the audio, info and sns toggles are drawn after the overlays, so
			// they stay visible and clickable while an overlay is open.
			GUI.DrawTexture(commonAssets.GetBottomBackingDividerPos(), commonAssets.bottomBackingDividerImage);
			//dividers
			GUI.DrawTexture(feAssets.GetMainMenuBottomBackingDividerPos(), commonAssets.bottomBackingDividerImage);
			
			//music on/off toggle
			if(GUI.Toggle(feAssets.GetMainMenuAudioTogglePos(), audioEnabled, string.Empty, feGuiSkin.customStyles[(int)FEAssets.GUISKIN_CUSTOM.MAIN_MENU_AUDIO_TOGGLE]) != audioEnabled){
				// GUI.Toggle returns the new state, so a value that differs from the stored flag
				// means a click this frame. The flag is flipped and then passed to
				// GameFlow.EnableAudio.
				audioEnabled = !audioEnabled;
				GameFlow.EnableAudio(audioEnabled);
				gameFlow.PlaySelectSfx();
			}
			
			//info toggle
			if(GUI.Toggle(feAssets.GetMainMenuInfoTogglePos(), showInfoMenu, string.Empty, feGuiSkin.customStyles[(int)FEAssets.GUISKIN_CUSTOM.MAIN_MENU_INFO_TOGGLE]) != showInfoMenu){
				// Opening the info overlay closes the sns overlay. Closing it leaves the sns flag
				// alone, which is already false.
				gameFlow.PlaySelectSfx();
				showInfoMenu = !showInfoMenu;
				if(showInfoMenu){
					showSnsMenu = false;
				}
			}
			//sns toggle
			if(GUI.Toggle(feAssets.GetMainMenuSnsTogglePos(), showSnsMenu, string.Empty, feGuiSkin.customStyles[(int)FEAssets.GUISKIN_CUSTOM.MAIN_MENU_SNS_TOGGLE]) != showSnsMenu){
				// The sns toggle only flips its flag on platforms other than web and Android;
				// those two show a notice instead and leave the flag off.
				gameFlow.PlaySelectSfx();
				//NOTE: Web build crashes
				if(gameFlow.IsWebBuild()){
					Application.ExternalCall("NotAvailablePopup");
				}
				else if(Application.platform == RuntimePlatform.Android){
	                CustomDialog.ShowAlertDialog("Content not available", "Coming soon in future updates!");
				}
				else{
					showSnsMenu = !showSnsMenu;
					if(showSnsMenu){
						showInfoMenu = false;
					}
				}
			}
		}
		else{
			//bottom black boarder
			GUI.DrawTexture(commonAssets.GetBottomBackingPos(), commonAssets.bottomBackingImage);
		}
		
		//confirm window
		if(showConfirmWindow){
			// The confirm dialog is drawn in every state, after the state screens that come before
			// it, so it appears over whichever menu opened it.
			GUI.DrawTexture(feAssets.GetConfirmBlackPos(), commonAssets.blackImage);
			GUI.DrawTexture(feAssets.GetConfirmBackgroundPos(), feAssets.common.confirmBackground);
			GUI.Label(feAssets.GetConfirmTextPos(), "Are you sure?", commonAssets.GetFontGuiSkin().label);
			
			// Yes redeems the stored row, closes the dialog, resets the list scroll target and
			// refreshes all prize rows. UpdatePlayerPrefs walks the three prize arrays, so this
			// path expects BuildFe to have built them.
			if(GUI.Button(feAssets.GetConfirmYesPos(), feAssets.common.confirmYes, feGuiSkin.button)){
				gameFlow.PlaySelectSfx();
				if(selectedListObject != null){
					selectedListObject.RedeemItem();
				}
				// The dialog flag is cleared before the refresh, so ListNavigationHandler accepts
				// touches again on the next Update.
				showConfirmWindow = false;
				ResetTargetY();
				UpdatePlayerPrefs();
			}
			
			// No only closes the dialog and resets the scroll target; nothing is redeemed and no
			// prefs are re-read.
			if(GUI.Button(feAssets.GetConfirmNoPos(), feAssets.common.confirmNo, feGuiSkin.button)){
				gameFlow.PlaySelectSfx();
				showConfirmWindow = false;
				ResetTargetY();
			}
		}
		
		// Each shop and prizes state draws its own background, title and back or main-menu button.
		// The LOAD state set by BuildFe matches none of these branches, so only the shared
		// backing, top lining and banner are drawn while lists build.
		if(gameState == GAME_STATE.SHOP)
		{
			//background stuff
			GUI.DrawTexture(feAssets.GetTopTexturePos(), commonAssets.mainMenuOverlayBacking);
			
			//title
			GUI.DrawTexture(feAssets.GetShopTitlePos(), feAssets.shopMenu.shopTitleImage);
			GUI.DrawTexture(feAssets.GetShopHorizontalRulePos(), feAssets.shopMenu.horizontalRuleImage);
			
			//upgrade
			if(GUI.Button(feAssets.GetShopUpgradeButtonPos(), string.Empty, feGuiSkin.customStyles[(int)FEAssets.GUISKIN_CUSTOM.SHOP_UPGRADE_BUTTON])){
				// The shop sub-screens all need a connection; without one they show the
				// not-connected dialog and stay on SHOP.
				if(GameFlow.IsOnlineConnected()){
					shopUpgrade.SetActiveRecursively(true);
					gameFlow.PlaySelectSfx();
					StartCoroutine(BuildFe(GAME_STATE.SHOP_UPGRADE));
				}
				else{
					ShowNotConnectedWindow();
				}
			}
			
			//tickets
			if(GUI.Button(feAssets.GetShopTicketsButtonPos(), string.Empty, feGuiSkin.customStyles[(int)FEAssets.GUISKIN_CUSTOM.SHOP_TICKETS_BUTTON])){
				if(GameFlow.IsOnlineConnected()){
					gameFlow.PlaySelectSfx();
					StartCoroutine(BuildFe(GAME_STATE.SHOP_TICKETS));
					// StartCoroutine runs BuildFe up to its first yield before returning, so the
					// state is already LOAD here. The list root's current y is taken as the scroll
					// target so that the list does not jump when scrolling starts.
					targetY = shopTickets.transform.position.y;
				}
				else{
					ShowNotConnectedWindow();
				}
			}
			
			//themes
			if(GUI.Button(feAssets.GetShopThemesButtonPos(), string.Empty, feGuiSkin.customStyles[(int)FEAssets.GUISKIN_CUSTOM.SHOP_THEMES_BUTTON])){
				if(GameFlow.IsOnlineConnected()){
					gameFlow.PlaySelectSfx();
					// The themes root is activated before BuildFe runs; BuildFe sets its final
					// active state once its rows exist.
					shopThemes.SetActiveRecursively(true);
					StartCoroutine(BuildFe(GAME_STATE.SHOP_THEMES));
					targetY = shopThemes.transform.position.y;	//Kinda crappy, but only way I could think of to get frame
				}
				else{
					ShowNotConnectedWindow();
				}
			}
			
			//time saver
			if(GUI.Button(feAssets.GetShopTimeSaverButtonPos(), string.Empty, feGuiSkin.customStyles[(int)FEAssets.GUISKIN_CUSTOM.SHOP_TIMESAVER_BUTTON])){
				// The time saver screen has a single fixed row, so only its root is activated
				// before BuildFe fills in that row.
				if(GameFlow.IsOnlineConnected()){
					shopTimeSaver.SetActiveRecursively(true);
					gameFlow.PlaySelectSfx();
					StartCoroutine(BuildFe(GAME_STATE.SHOP_TIMESAVER));
				}
				else{
					ShowNotConnectedWindow();
				}
			}
			
			//main menu button
			if(GUI.Button(commonAssets.GetMainMenuButtonPos(), string.Empty, commonGuiSkin.customStyles[(int)CommonAssets.GUISKIN_CUSTOM.MAIN_MENU_BUTTON])){
				// Returning to the main menu only changes state; the shop roots keep whatever
				// active state they had.
				GoToMainMenu();
			}
			
			//bottom black boarder
			GUI.DrawTexture(commonAssets.GetBottomBackingDividerPos(), commonAssets.bottomBackingDividerImage);
		}
		else if(gameState == GAME_STATE.SHOP_UPGRADE)
		{
			//background stuff
			GUI.DrawTexture(feAssets.GetTopTexturePos2(), commonAssets.mainMenuOverlayBacking);
			
			//title
			GUI.DrawTexture(feAssets.GetShopUpgradeTitlePos(), feAssets.shopMenu.upgradeTitleImage);
			GUI.DrawTexture(feAssets.GetShopHorizontalRulePos(), feAssets.shopMenu.horizontalRuleImage);
			
			//description
			GUI.DrawTexture(feAssets.GetShopUpgradeKeepProgressPos(), feAssets.shopMenu.upgradeKeepProgressImage);
			GUI.DrawTexture(feAssets.GetShopUpgradeNoAdsPos(), feAssets.shopMenu.upgradeNoAdsImage);
			GUI.DrawTexture(feAssets.GetShopUpgradeExclusivesPos(), feAssets.shopMenu.upgradeExclusivesImage);
			GUI.DrawTexture(feAssets.GetShopUpgradeExclusivesBall1Pos(), feAssets.shopMenu.upgradeExclusivesBall1Image);
			GUI.DrawTexture(feAssets.GetShopUpgradeExclusivesBall2Pos(), feAssets.shopMenu.upgradeExclusivesBall2Image);
			GUI.DrawTexture(feAssets.GetShopUpgradeExclusivesBall3Pos(), feAssets.shopMenu.upgradeExclusivesBall3Image);
			
			//back button
			if(GUI.Button(feAssets.GetBackButtonPos(), string.Empty, feGuiSkin.customStyles[(int)FEAssets.GUISKIN_CUSTOM.SHOP_BACK_BUTTON])){
				GoToShopMenu();
			}
			
			//bottom black boarder
			GUI.DrawTexture(feAssets.GetBackButtonDividerPos(), commonAssets.bottomBackingDividerImage);
		}
		else if(gameState == GAME_STATE.SHOP_TICKETS)
		{
			//background stuff
			GUI.DrawTexture(feAssets.GetTopTextureSubMenuPos(), feAssets.common.topTextureImage);
			
			//title
			GUI.DrawTexture(feAssets.GetShopTicketsTitlePos(), feAssets.shopMenu.ticketsTitleImage);
			GUI.DrawTexture(feAssets.GetShopHorizontalRulePos(), feAssets.shopMenu.horizontalRuleImage);
			
			//back button
			if(GUI.Button(feAssets.GetBackButtonPos(), string.Empty, feGuiSkin.customStyles[(int)FEAssets.GUISKIN_CUSTOM.SHOP_BACK_BUTTON])){
				GoToShopMenu();
			}
			
			//bottom black boarder
			GUI.DrawTexture(feAssets.GetBackButtonDividerPos(), commonAssets.bottomBackingDividerImage);
		}
		else if(gameState == GAME_STATE.SHOP_THEMES)
		{			
			//background stuff
			GUI.DrawTexture(feAssets.GetTopTextureSubMenuPos(), feAssets.common.topTextureImage);
			
			//title
			GUI.DrawTexture(feAssets.GetShopThemesTitlePos(), feAssets.shopMenu.themesTitleImage);
			GUI.DrawTexture(feAssets.GetShopHorizontalRulePos(), feAssets.shopMenu.horizontalRuleImage);
					
			//back button
			if(GUI.Button(feAssets.GetBackButtonPos(), string.Empty, feGuiSkin.customStyles[(int)FEAssets.GUISKIN_CUSTOM.SHOP_BACK_BUTTON])){
				GoToShopMenu();
			}
			
			//bottom black boarder			
			GUI.DrawTexture(feAssets.GetBackButtonDividerPos(), commonAssets.bottomBackingDividerImage);
		}
		else if(gameState == GAME_STATE.SHOP_TIMESAVER)
		{
			//background stuff
			GUI.DrawTexture(feAssets.GetTopTexturePos2(), commonAssets.mainMenuOverlayBacking);
			
			//title
			GUI.DrawTexture(feAssets.GetShopTimeSaverTitlePos(), feAssets.shopMenu.timeSaverTitleImage);
			GUI.DrawTexture(feAssets.GetShopHorizontalRulePos(), feAssets.shopMenu.horizontalRuleImage);
			
			//warning
			GUI.DrawTexture(feAssets.GetShopTimeSaverDisclaimerPos(), feAssets.shopMenu.timeSaverDisclaimerImage);
			GUI.DrawTexture(feAssets.GetShopTimeSaverIncludesUpdatesPos(), feAssets.shopMenu.timeSaverIncludesUpdatesImage);
			GUI.DrawTexture(feAssets.GetShopTimeSaverSoldSeparatelyPos(), feAssets.shopMenu.timeSaverSoldSeparatelyImage);
			GUI.DrawTexture(feAssets.GetShopTimeSaverUnlockEverythingPos(), feAssets.shopMenu.timeSaverUnlockEverythingImage);
			
			//back button
			if(GUI.Button(feAssets.GetBackButtonPos(), string.Empty, feGuiSkin.customStyles[(int)FEAssets.GUISKIN_CUSTOM.SHOP_BACK_BUTTON])){
				GoToShopMenu();
			}
			
			//bottom black boarder
			GUI.DrawTexture(feAssets.GetBackButtonDividerPos(), commonAssets.bottomBackingDividerImage);
		}
		else if(gameState == GAME_STATE.PRIZES)
		{
			//background stuff
			GUI.DrawTexture(feAssets.GetTopTexturePos(), commonAssets.mainMenuOverlayBacking);
			
			//title
			GUI.DrawTexture(feAssets.GetPrizesRedeemPrizesTitlePos(), feAssets.prizesMenu.redeemPrizesTitleImage);
			GUI.DrawTexture(feAssets.GetPrizesHorizontalRulePos(), feAssets.prizesMenu.horizontalRuleImage);
			
			//ticket meter
			GUI.DrawTexture(feAssets.GetPrizesTicketIconMainPos(), commonAssets.ticketIconImage);
			// The ticket balance is formatted with "N0", so group separators are added and no
			// decimals are shown, e.g. 12500 is drawn as 12,500 under an invariant-style culture.
			GUI.Label(feAssets.GetPrizesTicketDataMainPos(), ScoreManager.GetTickets().ToString("N0"), commonAssets.GetFontGuiSkin().label);
			
			//prizesBallsButton
			if(GUI.Button(feAssets.GetPrizesBallsPos(), string.Empty, feGuiSkin.customStyles[(int)FEAssets.GUISKIN_CUSTOM.PRIZES_BALLS_BUTTON])){
				// Each prizes sub-list root is activated before BuildFe runs. BuildFe then
				// activates only the root that matches the requested state and deactivates the
				// other two.
				gameFlow.PlaySelectSfx();
				prizesBalls.SetActiveRecursively(true);
				StartCoroutine(BuildFe(GAME_STATE.PRIZES_BALLS));
			}
			
			//prizesTablesButton
			if(GUI.Button(feAssets.GetPrizesTablesPos(), string.Empty, feGuiSkin.customStyles[(int)FEAssets.GUISKIN_CUSTOM.PRIZES_TABLES_BUTTON])){
				gameFlow.PlaySelectSfx();
				prizesTables.SetActiveRecursively(true);
				StartCoroutine(BuildFe(GAME_STATE.PRIZES_TABLES));
			}
			
			//prizesPrizesButton
			if(GUI.Button(feAssets.GetPrizesPrizesPos(), string.Empty, feGuiSkin.customStyles[(int)FEAssets.GUISKIN_CUSTOM.PRIZES_PRIZES_BUTTON])){
				gameFlow.PlaySelectSfx();
				prizesPrizes.SetActiveRecursively(true);
				StartCoroutine(BuildFe(GAME_STATE.PRIZES_PRIZES));
			}
			
			//main menu button
			if(GUI.Button(commonAssets.GetMainMenuButtonPos(), string.Empty, commonGuiSkin.customStyles[(int)CommonAssets.GUISKIN_CUSTOM.MAIN_MENU_BUTTON])){
				GoToMainMenu();
			}
			
			//bottom black boarder
			GUI.DrawTexture(commonAssets.GetBottomBackingDividerPos(), commonAssets.bottomBackingDividerImage);
		}
		else if(gameState == GAME_STATE.PRIZES_TABLES)
		{
			//background stuff
			GUI.DrawTexture(feAssets.GetTopTextureSubMenuPos(), feAssets.common.topTextureImage);
			
			//ticket meter
			GUI.DrawTexture(feAssets.GetPrizesTicketIconSubMenuPos(), commonAssets.ticketIconImage);
			GUI.Label(feAssets.GetPrizesTicketDataSubMenuPos(), ScoreManager.GetTickets().ToString("N0"), commonAssets.GetFontGuiSkin().label);
			
			//back button
			if(GUI.Button(feAssets.GetBackButtonPos(), string.Empty, feGuiSkin.customStyles[(int)FEAssets.GUISKIN_CUSTOM.BACK_BUTTON])){
				GoToPrizesMenu();
			}
			
			//bottom black boarder
			GUI.DrawTexture(feAssets.GetBackButtonDividerPos(), commonAssets.bottomBackingDividerImage);
		}
		else if(gameState == GAME_STATE.PRIZES_BALLS){
			//background stuff
			GUI.DrawTexture(feAssets.GetTopTextureSubMenuPos(), feAssets.common.topTextureImage);
			
			//ticket meter
			GUI.DrawTexture(feAssets.GetPrizesTicketIconSubMenuPos(), commonAssets.ticketIconImage);
			GUI.Label(feAssets.GetPrizesTicketDataSubMenuPos(), ScoreManager.GetTickets().ToString("N0"), commonAssets.GetFontGuiSkin().label);
			
			//back button
			if(GUI.Button(feAssets.GetBackButtonPos(), string.Empty, feGuiSkin.customStyles[(int)FEAssets.GUISKIN_CUSTOM.BACK_BUTTON])){
				GoToPrizesMenu();
			}
			
			//bottom black boarder
			GUI.DrawTexture(feAssets.GetBackButtonDividerPos(), commonAssets.bottomBackingDividerImage);
		}
		else if(gameState == GAME_STATE.PRIZES_PRIZES){
			//background stuff
			GUI.DrawTexture(feAssets.GetTopTextureSubMenuPos(), feAssets.common.topTextureImage);
			
			//ticket meter
			GUI.DrawTexture(feAssets.GetPrizesTicketIconSubMenuPos(), commonAssets.ticketIconImage);
			GUI.Label(feAssets.GetPrizesTicketDataSubMenuPos(), ScoreManager.GetTickets().ToString("N0"), commonAssets.GetFontGuiSkin().label);
			
			//back button
			if(GUI.Button(feAssets.GetBackButtonPos(), string.Empty, feGuiSkin.customStyles[(int)FEAssets.GUISKIN_CUSTOM.BACK_BUTTON])){
				GoToPrizesMenu();
			}
			
			//bottom black boarder
			GUI.DrawTexture(feAssets.GetBackButtonDividerPos(), commonAssets.bottomBackingDividerImage);
		}
		
		//top texture
		GUI.DrawTexture(commonAssets.GetOptionPanelTopliningPos(), commonAssets.optionPanelTopliningImage);
		
		//waves banner
		if(!StoreKit.DidPurchaseDisableIAd()){
			// The banner button is drawn last, on every screen, unless the disable-ads purchase is
			// recorded.
			if(GUI.Button(gameFlow.GetWavesBannerPos(), gameFlow.GetWavesBannerImage(), feAssets.GetGuiSkin().button)){
				GameFlow.OpenWavesLink();
			}
		}
	}
	
	/// <summary>
	/// Per-frame logic. The large-thumbnail branch and the list branch are exclusive: while the
	/// large thumbnail is shown, the lists do not scroll and the ticket packs are not credited. The
	/// Android back key is handled in either case.
	/// </summary>
	void Update()
	{
		//get current state
		GAME_STATE gameState = GameStateManager.GetGameState();
		
		//Experimental large thumbnail stuff
		if(IsThumbnailLargeEnabled()){
			// A scheduled hide fires on the first frame after its deadline. All three overlay
			// objects are deactivated together and the deadline is cleared back to 0.
			if(disableThumbnailLarge > 0 && disableThumbnailLarge < Time.time){
				thumbnailLargeObject.SetActiveRecursively(false);
				thumbnailLargeBorder.SetActiveRecursively(false);
				zoomOut.SetActiveRecursively(false);
				disableThumbnailLarge = 0;
			}
			if(Input.GetMouseButtonDown(0)){
				if(thumbnailLarge.HitTest(Input.mousePosition)){
					// Tapping the large thumbnail schedules its hide for 0.2 s later and sets
					// startingY to the list's current y, so the next drag measures from there and
					// not from the last touch.
					disableThumbnailLarge = Time.time + 0.2f;
					ResetTargetY();
					startingY = targetY;
				}
			}
		}
		else{
			// A show scheduled by SetThumbnailLarge fires after its 0.2 s delay. If the state has
			// become PRIZES by then, the request is dropped, not kept pending.
			if(enableThumbnailLarge > 0 && enableThumbnailLarge < Time.time){
				if(gameState != GAME_STATE.PRIZES){
					thumbnailLargeObject.SetActiveRecursively(true);
					thumbnailLargeBorder.SetActiveRecursively(true);
					zoomOut.SetActiveRecursively(true);
					enableThumbnailLarge = 0;
				}
				else{ enableThumbnailLarge = 0; }//do nothing, j adds don't animate well sometimes
			}
			
			//Only want to enable this if we are on the FE
			if(gameState == GAME_STATE.PRIZES_BALLS){
				// Only the list for the current state is scrolled. Each call reads the array's
				// Length, so these lists must already have been built by BuildFe when the state is
				// entered.
				ListNavigationHandler(prizesBalls.transform, prizesBallsList.Length);
			}
			else if(gameState == GAME_STATE.PRIZES_TABLES){
				ListNavigationHandler(prizesTables.transform, prizesTablesList.Length);
			}
			else if(gameState == GAME_STATE.PRIZES_PRIZES){
				ListNavigationHandler(prizesPrizes.transform, prizesPrizesList.Length);
			}
			else if(gameState == GAME_STATE.SHOP_TICKETS){
				ListNavigationHandler(shopTickets.transform, shopTicketsList.Length);
			}
			else if(gameState == GAME_STATE.SHOP_THEMES){
				ListNavigationHandler(shopThemes.transform, shopThemesList.Length);
			}
			
			//WavesLib mandated ads stuff, very strange
			if(StoreKit.DidPurchaseDisableIAd()){
				// Repeated every frame, so the banners stay hidden from the frame the disable-ads
				// purchase is first recorded.
				BannerView.HideAdBanner();
				BannerView.HideAdMob();
				BannerView.EnableAdBanner(false);
			}
			
			// Each ticket-pack key works as a pending flag: any value above 0 credits that pack's
			// fixed amount once and resets the key to 0. For example, a value of 1 on entry 1 adds
			// 12500 tickets and leaves the key at 0, so the next frame adds nothing.
			if(PlayerPrefsManager.GetSafeInt(ticketPackStrings[0]) > 0){
				ScoreManager.AddTickets(5000);
				PlayerPrefsManager.SetSafeInt(ticketPackStrings[0], 0);
			}
			
			if(PlayerPrefsManager.GetSafeInt(ticketPackStrings[1]) > 0){
				ScoreManager.AddTickets(12500);
				PlayerPrefsManager.SetSafeInt(ticketPackStrings[1], 0);
			}
			
			if(PlayerPrefsManager.GetSafeInt(ticketPackStrings[2]) > 0){
				ScoreManager.AddTickets(25000);
				PlayerPrefsManager.SetSafeInt(ticketPackStrings[2], 0);
			}
			
			if(PlayerPrefsManager.GetSafeInt(ticketPackStrings[3]) > 0){
				ScoreManager.AddTickets(36000);
				PlayerPrefsManager.SetSafeInt(ticketPackStrings[3], 0);
			}
			
			if(PlayerPrefsManager.GetSafeInt(ticketPackStrings[4]) > 0){
				ScoreManager.AddTickets(50000);
				PlayerPrefsManager.SetSafeInt(ticketPackStrings[4], 0);
			}
		}
		
		//Android back button
		if(Application.platform == RuntimePlatform.Android){
			// The back key walks one level up: sub-screens go to their parent menu, SHOP and
			// PRIZES go to the main menu, and the main menu quits. LOAD matches no branch and is
			// ignored.
			if(Input.GetKeyDown(KeyCode.Escape)){
				if(gameState == GAME_STATE.MAIN_MENU){Application.Quit();}
				else if(gameState == GAME_STATE.SHOP || gameState == GAME_STATE.PRIZES){GoToMainMenu();}
				else if(gameState == GAME_STATE.SHOP_UPGRADE || gameState == GAME_STATE.SHOP_TICKETS ||
					gameState == GAME_STATE.SHOP_THEMES || gameState == GAME_STATE.SHOP_TIMESAVER){
					GoToShopMenu();
				}
				else if(gameState == GAME_STATE.PRIZES_TABLES ||
						gameState == GAME_STATE.PRIZES_BALLS ||
						gameState == GAME_STATE.PRIZES_PRIZES)
				{GoToPrizesMenu();}
			}
		}
	}
	
	/// <summary>
	/// Rebuilds the table catalogue from scratch. Every entry is also registered with ScoreManager
	/// through SetTableInfo, and the row order in BuildFe follows the call order here.
	/// </summary>
	public void ResetTableInfo()
	{
		tableInfo.Clear();
		
		// Numeric fields are passed as strings and parsed by int.Parse in SetTableInfo; text that
		// is not a number throws a FormatException there.
		SetTableInfo("Sports",
					 "none",
					 "Textures/Table/Sports/thumbnail_theme_sport",
					 "0",
					 "0",
					 "Sports", "Sports", "Sports", "Sports",
					 "Sports",
					 "Sports", "Sports");
		
		SetTableInfo("Classic",
					 "none",
					 "Textures/Table/Classic/thumbnail_theme_classic",
					 "4975",
					 "0",
					 "Classic", "Classic", "Classic", "Classic",
					 "Classic",
					 "none", "none");
		
		SetTableInfo("Renown",
					 "none",
					 "Textures/Table/Renown/thumbnail_theme_renown",
					 "9925",
					 "0",
					 "Renown", "Renown", "Renown", "Renown",
					 "Renown",
					 "Renown", "Renown");
		
		// Web builds list only the three standard tables. Elsewhere a fourth table is added, whose
		// theme id is the first string in StoreKit's theme list and whose textures all use the
		// Pirate set.
		if(!gameFlow.IsWebBuild()){
			
		string theme = (string)StoreKit.GetThemesStrings()[0];
		
		SetTableInfo(theme,
					 theme,
					 "Textures/Table/Pirate/thumbnail_theme_pirate",
					 "0",
					 "0",
					 "Pirate", "Pirate", "Pirate", "Pirate",
					 "Pirate",
					 "none", "none");
		
		}//end !web
	}
	/// <summary>
	/// Turns one row of string arguments into a TableInfo, appends it to tableInfo, and reports its
	/// games-played level and thumbnail to ScoreManager. The record's position in tableInfo becomes
	/// its row index in BuildFe.
	/// </summary>
	public void SetTableInfo(string name,
							 string theme,
							 string thumbnail,
							 string ticketAmount,
							 string gamesPlayedLevel,
							 string mainTexture,
						     string backboardTexture,
						     string wallTexture,
						     string floorTexture,
						     string propFbx,
							 string wallLightmap,
							 string floorLightmap)
	{
		TableInfo myTableInfo = new TableInfo();
		
		myTableInfo.name = name;
		myTableInfo.theme = theme;
		myTableInfo.thumbnail = thumbnail;
		// int.Parse throws on empty or non-numeric text, so every caller passes digit strings,
		// e.g. "4975".
		myTableInfo.ticketAmount = int.Parse(ticketAmount);
		myTableInfo.gamesPlayedLevel = int.Parse(gamesPlayedLevel);
		myTableInfo.mainTexture = mainTexture;
		myTableInfo.backboardTexture = backboardTexture;
		myTableInfo.wallTexture = wallTexture;
		myTableInfo.floorTexture = floorTexture;
		myTableInfo.propFbx = propFbx;
		myTableInfo.wallLightmap = wallLightmap;
		myTableInfo.floorLightmap = floorLightmap;
		
		tableInfo.Add(myTableInfo);
		
		// Every entry is reported here, including those whose level is 0; the third argument is
		// always 0 in this file.
		ScoreManager.SetRewardInfo(myTableInfo.gamesPlayedLevel, myTableInfo.thumbnail, 0);
	}
	
	/// <summary>
	/// Rebuilds the ball catalogue in display order. An entry with a ticket price of 0 and a
	/// non-zero games-played level, such as Eyeball at 5500, is gated by level and not by price.
	/// </summary>
	public void ResetBallInfo()
	{
		ballInfo.Clear();
		
		SetBallInfo("Classic",
					"none",
					"Textures/Ball/standard/ball_classic",
					"0", 
					"0",
					"Classic");
		
		SetBallInfo("Bling",
					"none",
					"Textures/Ball/standard/ball_bling",
					"1575",
					"0",
					"Bling");
		
		SetBallInfo("EightBall",
					"none",
					"Textures/Ball/standard/ball_8ball",
					"650", 
					"0",
					"EightBall");
		
		SetBallInfo("Eyeball",
					"none",
					"Textures/Ball/standard/ball_eyeball",
					"0", 
					"5500",
					"Eyeball");
		
		SetBallInfo("GiantMarble",
					"none",
					"Textures/Ball/standard/ball_giantmarble",
					"425",
					"0",
					"GiantMarble");
		
		SetBallInfo("MiniBowling",
					"none",
					"Textures/Ball/standard/ball_bowling",
					"0",
					"3750",
					"MiniBowling");
		
		SetBallInfo("BHSmiley",
					"none",
					"Textures/Ball/standard/ball_BHSmiley",
					"775", 
					"0",
					"BHSmiley");
		
		SetBallInfo("Plasma",
					"none",
					"Textures/Ball/standard/ball_plasma",
					"575",
					"0",
					"Plasma");
		
		SetBallInfo("Rainbow",
					"none",
					"Textures/Ball/standard/ball_rainbow",
					"350",
					"0",
					"Rainbow");
		
		SetBallInfo("RedWhite",
					"none",
					"Textures/Ball/standard/ball_redwhite",
					"0", 
					"1",
					"RedWhite");
		
		SetBallInfo("Starfish",
					"none",
					"Textures/Ball/standard/ball_starfish",
					"100",
					"0",
					"Starfish");
		
		SetBallInfo("Zebra",
					"none",
					"Textures/Ball/standard/ball_zebra",
					"225",
					"0",
					"Zebra");
		
		// Web builds stop at the twelve standard balls. Other builds add three exclusives tied to
		// the upgrade product id and a set of theme balls tied to the first theme string.
		if(!gameFlow.IsWebBuild()){
			
		SetBallInfo("ExclusiveDiamond",
					StoreKit.GetUpgradeString(),
					"Textures/Ball/exclusive balls/ball_exclusive_diamond",
					"0", 
					"0",
					"ExclusiveDiamond");
		SetBallInfo("ExclusiveDiscoGold",
					StoreKit.GetUpgradeString(),
					"Textures/Ball/exclusive balls/ball_exclusive_discogold",
					"0", 
					"0",
					"ExclusiveDiscoGold");
		SetBallInfo("ExclusiveShield",
					StoreKit.GetUpgradeString(),
					"Textures/Ball/exclusive balls/ball_exclusive_shield",
					"0", 
					"0",
					"ExclusiveShield");
		
		// The theme id is read once and shared by all the theme balls that follow, so they all
		// carry the same purchase gate.
		string theme = (string)StoreKit.GetThemesStrings()[0];
		
		SetBallInfo("PirateAnchor",
					theme,
					"Textures/Ball/theme_pirate/ball_pirate_anchor",
					"425",
					"0",
					"PirateAnchor");
		
		SetBallInfo("PirateCannonBall",
					theme,
					"Textures/Ball/theme_pirate/ball_pirate_cannonball",
					"250",
					"0",
					"PirateCannonBall");
		
		SetBallInfo("PirateCoin",
					theme,
					"Textures/Ball/theme_pirate/ball_pirate_coin",
					"195",
					"0",
					"PirateCoin");
		
		SetBallInfo("PirateCompass",
					theme,
					"Textures/Ball/theme_pirate/ball_pirate_compass",
					"750",
					"0",
					"PirateCompass");
		
		SetBallInfo("PirateGem",
					theme, 
					"Textures/Ball/theme_pirate/ball_pirate_gem",
					"950", 
					"0",
					"PirateGem");
		
		SetBallInfo("PirateHook",
					theme,
					"Textures/Ball/theme_pirate/ball_pirate_hook",
					"225",
					"0",
					"PirateHook");
		
		SetBallInfo("PirateMermaid",
					theme,
					"Textures/Ball/theme_pirate/ball_pirate_mermaid",
					"550",
					"0",
					"PirateMermaid");
		
		SetBallInfo("PirateParrot",
					theme,
					"Textures/Ball/theme_pirate/ball_pirate_pirate",
					"825",
					"0",
					"PirateParrot");
		
		SetBallInfo("PirateRuby",
					theme,
					"Textures/Ball/theme_pirate/ball_pirate_ruby",
					"625",
					"0",
					"PirateRuby");
		
		SetBallInfo("PirateSeaweed",
					theme,
					"Textures/Ball/theme_pirate/ball_pirate_seaweed",
					"350",
					"0",
					"PirateSeaweed");
		
		SetBallInfo("PirateShipwheel",
					theme,
					"Textures/Ball/theme_pirate/ball_pirate_shipswheel",
					"125",
					"0",
					"PirateShipwheel");
		
		SetBallInfo("PirateSword",
					theme,
					"Textures/Ball/theme_pirate/ball_pirate_swords",
					"0",
					"0",
					"PirateSword");
		
		SetBallInfo("PirateTreasureMap",
					theme,
					"Textures/Ball/theme_pirate/ball_pirate_treasuremap",
					"1475",
					"0",
					"PirateTreasureMap");
		
		SetBallInfo("PirateBHSmiley",
					theme,
					"Textures/Ball/theme_pirate/ball_pirate_BHSmiley",
					"775",
					"0",
					"PirateBHSmiley");	

		}//end !web
	}
	/// <summary>
	/// Same pattern as SetTableInfo, for balls: parse the numbers, append in order, and report to
	/// ScoreManager.
	/// </summary>
	public void SetBallInfo(string name,
							string theme,
							string thumbnail,
							string ticketAmount, 
							string gamesPlayedLevel,
							string mainTexture)
	{
		BallInfo myBallInfo = new BallInfo();
		
		myBallInfo.name = name;
		myBallInfo.theme = theme;
		myBallInfo.thumbnail = thumbnail;
		myBallInfo.ticketAmount = int.Parse(ticketAmount);
		myBallInfo.gamesPlayedLevel = int.Parse(gamesPlayedLevel);
		myBallInfo.mainTexture = mainTexture;
		
		ballInfo.Add(myBallInfo);
		
		ScoreManager.SetRewardInfo(myBallInfo.gamesPlayedLevel, myBallInfo.thumbnail, 0);
	}
	
	/// <summary>
	/// Rebuilds the prize catalogue. Prize names double as buy ids with a "Prize-" prefix in
	/// BuildFe, and CheckPrizesAchievements reads keys of that same form, so renaming a prize here
	/// also means changing those keys.
	/// </summary>
	public void ResetPrizeInfo()
	{
		prizeInfo.Clear();
		
		//additional spot since FE updating can always initially select this as the first thumbnail
		SetPrizeInfo("prize_candy_cottoncandy_blue",
					"none",
					"Textures/Prize/standard/prize_candy_cottoncandy_blue",
					"0",
					"1000");
		
		SetPrizeInfo("prize_candy_cottoncandy_pink",
					"none",
					"Textures/Prize/standard/prize_candy_cottoncandy_pink",
					"300", 
					"0");
		
		SetPrizeInfo("prize_candy_giantlollipop_rainbow",
					"none",
					"Textures/Prize/standard/prize_candy_giantlollipop_rainbow",
					"350", 
					"0");
		
		SetPrizeInfo("prize_candy_jawbreakers",
					"none",
					"Textures/Prize/standard/prize_candy_jawbreakers",
					"0",
					"100");
		
		SetPrizeInfo("prize_costume_goatee",
					"none",
					"Textures/Prize/standard/prize_costume_goatee",
					"0", 
					"2250");
		
		SetPrizeInfo("prize_costume_handlebar_mustache",
					"none",
					"Textures/Prize/standard/prize_costume_handlebar_mustache",
					"275",
					"0");
		
		SetPrizeInfo("prize_costume_oldschool",
					"none",
					"Textures/Prize/standard/prize_costume_oldschool",
					"275",
					"0");
		
		SetPrizeInfo("prize_eyewear_3Dglasses_white",
					"none",
					"Textures/Prize/standard/prize_eyewear_3Dglasses_white",
					"1100", 
					"0");
		
		SetPrizeInfo("prize_eyewear_glasses_rainbow",
					"none",
					"Textures/Prize/standard/prize_eyewear_glasses_rainbow",
					"750",
					"0");
		
		SetPrizeInfo("prize_gags_fakedoodoo",
					"none",
					"Textures/Prize/standard/prize_gags_fakedoodoo",
					"350",
					"0");
		
		SetPrizeInfo("prize_gags_fingertraps",
					"none",
					"Textures/Prize/standard/prize_gags_fingertraps",
					"275", 
					"0");
		
		SetPrizeInfo("prize_gags_foamfinger_number1",
					"none",
					"Textures/Prize/standard/prize_gags_foamfinger_number1",
					"595",
					"0");
		
		SetPrizeInfo("prize_gags_windupteeth",
					"none",
					"Textures/Prize/standard/prize_gags_windupteeth",
					"450",
					"0");
		
		SetPrizeInfo("prize_jewelry_jellybracelet_hot",
					"none",
					"Textures/Prize/standard/prize_jewelry_jellybracelet_hot",
					"195",
					"0");
		
		SetPrizeInfo("prize_jewelry_jellybracelet_neon",
					"none",
					"Textures/Prize/standard/prize_jewelry_jellybracelet_neon",
					"195", 
					"0");
		
		SetPrizeInfo("prize_jewlery_rainbow_bracelet",
					"none",
					"Textures/Prize/standard/prize_jewlery_rainbow_bracelet",
					"225", 
					"0");
		
		// Gated by a games-played level of 10000 and no ticket price. The achievement check for
		// the trophy looks at this single item.
		SetPrizeInfo("prize_misc_goldtrophy_cup",
					"none",
					"Textures/Prize/standard/prize_misc_goldtrophy_cup",
					"0",
					"10000");
		
		SetPrizeInfo("prize_misc_jumpingrope_classic",
					"none",
					"Textures/Prize/standard/prize_misc_jumpingrope_classic",
					"995",
					"0");
		
		SetPrizeInfo("prize_misc_jumpingrope_sport",
					"none",
					"Textures/Prize/standard/prize_misc_jumpingrope_sport",
					"795", 
					"0");
		
		SetPrizeInfo("prize_misc_laserpointer_doublebutton",
					"none",
					"Textures/Prize/standard/prize_misc_laserpointer_doublebutton",
					"495",
					"0");
		
		SetPrizeInfo("prize_misc_laserpointer_singlebutton",
					"none",
					"Textures/Prize/standard/prize_misc_laserpointer_singlebutton",
					"395",
					"0");
		
		SetPrizeInfo("prize_toys_footbag_rainbow",
					"none",
					"Textures/Prize/standard/prize_toys_footbag_rainbow",
					"295", 
					"0");
		
		SetPrizeInfo("prize_toys_frisbee_blue",
					"none",
					"Textures/Prize/standard/prize_toys_frisbee_blue",
					"495",
					"0");
		
		SetPrizeInfo("prize_toys_frisbee_green",
					"none",
					"Textures/Prize/standard/prize_toys_frisbee_green",
					"495",
					"0");
		
		SetPrizeInfo("prize_toys_frisbee_red",
					"none",
					"Textures/Prize/standard/prize_toys_frisbee_red",
					"0", 
					"600");
		
		SetPrizeInfo("prize_toys_plasticdinosaur_blue",
					"none",
					"Textures/Prize/standard/prize_toys_plasticdinosaur_blue",
					"695",
					"0");
		
		SetPrizeInfo("prize_toys_plasticdinosaur_brown",
					"none",
					"Textures/Prize/standard/prize_toys_plasticdinosaur_brown",
					"695", 
					"0");
		
		SetPrizeInfo("prize_toys_plasticsoldier_paratrooper",
					"none",
					"Textures/Prize/standard/prize_toys_plasticsoldier_paratrooper",
					"125", 
					"0");
		
		SetPrizeInfo("prize_toys_rubberducky_white",
					"none",
					"Textures/Prize/standard/prize_toys_rubberducky_white",
					"695",
					"0");
		
		SetPrizeInfo("prize_toys_rubberducky_yellow",
					"none",
					"Textures/Prize/standard/prize_toys_rubberducky_yellow",
					"595",
					"0");
		
		SetPrizeInfo("prize_toys_scarfbear_blue",
					"none",
					"Textures/Prize/standard/prize_toys_scarfbear_blue",
					"795",
					"0");
		
		SetPrizeInfo("prize_toys_scarfbear_brown",
					"none",
					"Textures/Prize/standard/prize_toys_scarfbear_brown",
					"795",
					"0");
		
		SetPrizeInfo("prize_toys_scarfbear_green",
					"none",
					"Textures/Prize/standard/prize_toys_scarfbear_green",
					"0", 
					"7500");
		
		SetPrizeInfo("prize_toys_scarfbear_purple",
					"none",
					"Textures/Prize/standard/prize_toys_scarfbear_purple",
					"795",
					"0");
		
		SetPrizeInfo("prize_toys_scarfbear_red",
					"none",
					"Textures/Prize/standard/prize_toys_scarfbear_red",
					"795", 
					"0");
		
		SetPrizeInfo("prize_toys_toycar_convertible_gold",
					"none",
					"Textures/Prize/standard/prize_toys_toycar_convertible_gold",
					"395", 
					"0");
		
		// The theme prizes are added only outside web builds, all tied to the first theme string
		// from StoreKit.
		if(!gameFlow.IsWebBuild())
		{
		
		string theme = (string)StoreKit.GetThemesStrings()[0];	

		SetPrizeInfo("prize_pirate_accessories_compass",
					theme,
					"Textures/Prize/theme_pirate/prize_pirate_accessories_compass",
					"575",
					"0");
		
		SetPrizeInfo("prize_pirate_accessories_flask",
					theme,
					"Textures/Prize/theme_pirate/prize_pirate_accessories_flask",
					"425",
					"0");
		
		SetPrizeInfo("prize_pirate_accessories_telescope",
					theme,
					"Textures/Prize/theme_pirate/prize_pirate_accessories_telescope",
					"675",
					"0");
		
		SetPrizeInfo("prize_pirate_accessories_treasuremap",
					theme,
					"Textures/Prize/theme_pirate/prize_pirate_accessories_treasuremap",
					"1795",
					"0");
		
		SetPrizeInfo("prize_pirate_clothing_bandana_black",
					theme,
					"Textures/Prize/theme_pirate/prize_pirate_clothing_bandana_black",
					"175",
					"0");
		
		SetPrizeInfo("prize_pirate_clothing_bandana_red",
					theme,
					"Textures/Prize/theme_pirate/prize_pirate_clothing_bandana_red",
					"175",
					"0");
		
		SetPrizeInfo("prize_pirate_clothing_eyepatch_fancy",
					theme,
					"Textures/Prize/theme_pirate/prize_pirate_clothing_eyepatch_fancy",
					"375",
					"0");
		
		SetPrizeInfo("prize_pirate_clothing_eyepatch_standard",
					theme,
					"Textures/Prize/theme_pirate/prize_pirate_clothing_eyepatch_standard",
					"295",
					"0");
		
		SetPrizeInfo("prize_pirate_clothing_hat_blackbeard",
					theme,
					"Textures/Prize/theme_pirate/prize_pirate_clothing_hat_blackbeard",
					"325",
					"0");
		
		SetPrizeInfo("prize_pirate_clothing_hat_caribbean",
					theme,
					"Textures/Prize/theme_pirate/prize_pirate_clothing_hat_caribbean",
					"275",
					"0");
		
		SetPrizeInfo("prize_pirate_clothing_hat_governor",
					theme, 
					"Textures/Prize/theme_pirate/prize_pirate_clothing_hat_governor",
					"375", 
					"0");
		
		SetPrizeInfo("prize_pirate_footwear_boots_black",
					theme,
					"Textures/Prize/theme_pirate/prize_pirate_footwear_boots_black",
					"295",
					"0");
		
		SetPrizeInfo("prize_pirate_footwear_boots_brown",
					theme,
					"Textures/Prize/theme_pirate/prize_pirate_footwear_boots_brown",
					"325",
					"0");
		
		SetPrizeInfo("prize_pirate_footwear_pegleg",
					theme,
					"Textures/Prize/theme_pirate/prize_pirate_footwear_pegleg",
					"195",
					"0");
		
		SetPrizeInfo("prize_pirate_ship_anchor",
					theme,
					"Textures/Prize/theme_pirate/prize_pirate_ship_anchor",
					"375",
					"0");
		
		SetPrizeInfo("prize_pirate_ship_cannon",
					theme,
					"Textures/Prize/theme_pirate/prize_pirate_ship_cannon",
					"1125",
					"0");
		
		SetPrizeInfo("prize_pirate_ship_wheel",
					theme,
					"Textures/Prize/theme_pirate/prize_pirate_ship_wheel",
					"225",
					"0");
		
		SetPrizeInfo("prize_pirate_treasure_chest",
					theme,
					"Textures/Prize/theme_pirate/prize_pirate_treasure_chest",
					"850",
					"0");
		
		SetPrizeInfo("prize_pirate_treasure_chest_fancy",
					theme,
					"Textures/Prize/theme_pirate/prize_pirate_treasure_chest_fancy",
					"1075",
					"0");
		
		SetPrizeInfo("prize_pirate_treasure_coins",
					theme,
					"Textures/Prize/theme_pirate/prize_pirate_treasure_coins",
					"150",
					"0");
		
		SetPrizeInfo("prize_pirate_treasure_trunk",
					theme,
					"Textures/Prize/theme_pirate/prize_pirate_treasure_trunk",
					"350",
					"0");
		
		SetPrizeInfo("prize_pirate_weapons_cannonball",
					theme,
					"Textures/Prize/theme_pirate/prize_pirate_weapons_cannonball",
					"150",
					"0");
		
		SetPrizeInfo("prize_pirate_weapons_cannonball_stack",
					theme,
					"Textures/Prize/theme_pirate/prize_pirate_weapons_cannonball_stack",
					"650",
					"0");
		
		SetPrizeInfo("prize_pirate_weapons_cutlass",
					theme,
					"Textures/Prize/theme_pirate/prize_pirate_weapons_cutlass",
					"325",
					"0");
		
		SetPrizeInfo("prize_pirate_weapons_flintlick_fancy",
					theme, 
					"Textures/Prize/theme_pirate/prize_pirate_weapons_flintlick_fancy",
					"725", 
					"0");
		
		SetPrizeInfo("prize_pirate_weapons_flintlick_standard",
					theme,
					"Textures/Prize/theme_pirate/prize_pirate_weapons_flintlick_standard",
					"575",
					"0");
		
		SetPrizeInfo("prize_pirate_weapons_grenadoes",
					theme,
					"Textures/Prize/theme_pirate/prize_pirate_weapons_grenadoes",
					"250",
					"0");
		
		SetPrizeInfo("prize_pirate_weapons_hookhand",
					theme,
					"Textures/Prize/theme_pirate/prize_pirate_weapons_hookhand",
					"475",
					"0");
		
		SetPrizeInfo("prize_pirate_weapons_hookhand_fancy",
					theme, 
					"Textures/Prize/theme_pirate/prize_pirate_weapons_hookhand_fancy",
					"625", 
					"0");
		
		}//end !web
	}
	/// <summary>
	/// Same pattern as the other Set methods, for prizes; PrizeInfo has no texture fields, so only
	/// the thumbnail path is stored besides the numbers.
	/// </summary>
	public void SetPrizeInfo(string name,
							 string theme,
							 string thumbnail,
							 string ticketAmount, 
							 string gamesPlayedLevel)
	{
		PrizeInfo myPrizeInfo = new PrizeInfo();
		
		myPrizeInfo.name = name;
		myPrizeInfo.theme = theme;
		myPrizeInfo.thumbnail = thumbnail;
		myPrizeInfo.ticketAmount = int.Parse(ticketAmount);
		myPrizeInfo.gamesPlayedLevel = int.Parse(gamesPlayedLevel);
		
		prizeInfo.Add(myPrizeInfo);
		
		ScoreManager.SetRewardInfo(myPrizeInfo.gamesPlayedLevel, myPrizeInfo.thumbnail, 0);
	}
	
	/// <summary>
	/// Resets both the StoreKit theme list and the local thumbnail list. BuildFe reads index i of
	/// both together, so their order has to stay aligned.
	/// </summary>
	public void ResetThemeInfo()
	{
		themeThumbnailTextureStrings.Clear();
		
		StoreKit.ResetThemeString();
		// The thumbnail added here sits at index 0, next to whatever ResetThemeString leaves at
		// index 0 in StoreKit's list.
		themeThumbnailTextureStrings.Add("Textures/Themes/shop_themes_piratetheme_icon");
	}
	
	/// <summary>
	/// Appends a theme id and its thumbnail in one step, which keeps the two parallel lists the
	/// same length.
	/// </summary>
	public void SetThemeInfo(string theme, string thumbnail)
	{
		StoreKit.AddThemeString(theme);
		themeThumbnailTextureStrings.Add(thumbnail);
	}
	
	/// <summary>
	/// Coroutine that builds any missing row arrays and then shows the one requested. The state is
	/// held at LOAD while rows are created and thumbnails load, and the requested state is set only
	/// at the very end. Arrays that already exist are reused; only ExitFe clears them, so catalogue
	/// changes made after the first build are not picked up until then.
	/// </summary>
	public IEnumerator BuildFe(GAME_STATE gameState)
	{
		// Switching to LOAD first stops OnGUI drawing the menu buttons and stops Update touching
		// the row arrays while they are partly built.
		GameStateManager.SetGameState(GAME_STATE.LOAD);
		
		LoadingAnimation.Reset();
		
		// Null means "not built yet". The array length is taken from tableInfo.Count at this
		// moment, so ResetTableInfo must have run before this; otherwise the array is empty.
		if(prizesTablesList == null){
			prizesTablesList = new ListObject[tableInfo.Count];
			
			// Rows are stacked downward 33 units apart from y = 53, local to the list root, so row
			// i sits at 53 - 33i, e.g. rows at 53, 20 and -13 for i = 0, 1 and 2.
			// ListNavigationHandler and FrameSelectedItem use the same 33-unit pitch.
			float ySpacing = 53f;
			
			for(int i = 0; i < prizesTablesList.Length; i++){
			
				// The position passed to Instantiate is in world space and the parent is set
				// afterward, so the row keeps that world position when it is reparented.
				prizesTablesList[i] = (ListObject)Instantiate(listPrefab, new Vector3(0, ySpacing, 0.310f), Quaternion.identity);
				prizesTablesList[i].transform.parent = prizesTables.transform;			
				ySpacing -= 33f;
				
				// The seven keys line up by index with the seven values built below; the row is
				// given the two lists as a pair, so adding a key also needs its value at the same
				// index.
				ArrayList keys = new ArrayList();
				keys.Add("TableTexture");
				keys.Add("TableBackboardTexture");
				keys.Add("TableWallTexture");
				keys.Add("TableFloorTexture");
				keys.Add("TableProp");
				keys.Add("LightmapWall");
				keys.Add("LightmapFloor");
				
				TableInfo myTableInfo = (TableInfo)tableInfo[i];
				
				ArrayList values = new ArrayList();
				values.Add(myTableInfo.mainTexture);
				values.Add(myTableInfo.backboardTexture);
				values.Add(myTableInfo.wallTexture);
				values.Add(myTableInfo.floorTexture);
				values.Add(myTableInfo.propFbx);
				values.Add(myTableInfo.wallLightmap);
				values.Add(myTableInfo.floorLightmap);
				
				prizesTablesList[i].SetKeysValuesLists(keys, values);
				
				//set-up purchase basics
				prizesTablesList[i].SetThemeId(myTableInfo.theme);
				prizesTablesList[i].SetGpLevel(myTableInfo.gamesPlayedLevel);
				// Buy ids are the catalogue name with a "Table-", "Ball-" or "Prize-" prefix, so
				// names only have to be unique within one catalogue.
				prizesTablesList[i].SetBuyId("Table-" + myTableInfo.name);
				
				prizesTablesList[i].SetNumTickets(myTableInfo.ticketAmount);
				
				prizesTablesList[i].SetType(ListObject.LIST_TYPE.PRIZE);
				
				// Waiting on each thumbnail load spreads the build over several frames, and a
				// bundle fallback finishes before the next row is created.
				yield return StartCoroutine(LoadThumbnail(prizesTablesList[i], myTableInfo.thumbnail));
				
			} //end for loop creation
		}
		
		if(gameState == GAME_STATE.PRIZES_TABLES){
			prizesTables.SetActiveRecursively(true);
			// Only the tables and balls lists are scrolled to their selected row; this call places
			// the list root at once and sets targetY to match.
			FrameSelectedItem(prizesTables.transform, prizesTablesList);
		}
		else{
			// Roots not asked for are deactivated here, which also undoes the activation the prize
			// buttons do before they start this coroutine.
			prizesTables.SetActiveRecursively(false);
		}
		
		if(prizesBallsList == null){
			prizesBallsList = new ListObject[ballInfo.Count];
			
			float ySpacing = 53f;
			
			for(int i = 0; i < prizesBallsList.Length; i++){
			
				prizesBallsList[i] = (ListObject)Instantiate(listPrefab, new Vector3(0, ySpacing, 0.310f), Quaternion.identity);
				prizesBallsList[i].transform.parent = prizesBalls.transform;			
				ySpacing -= 33f;
				
				ArrayList keys = new ArrayList();
				keys.Add("BallTexture");
				
				BallInfo myBallInfo = (BallInfo)ballInfo[i];
				
				ArrayList values = new ArrayList();
				values.Add(myBallInfo.mainTexture);
				
				prizesBallsList[i].SetKeysValuesLists(keys, values);
				
				prizesBallsList[i].SetBuyId("Ball-" + myBallInfo.name);
				prizesBallsList[i].SetNumTickets(myBallInfo.ticketAmount);
				prizesBallsList[i].SetGpLevel(myBallInfo.gamesPlayedLevel);
				prizesBallsList[i].SetThemeId(myBallInfo.theme);
				prizesBallsList[i].SetType(ListObject.LIST_TYPE.PRIZE);
				
				yield return StartCoroutine(LoadThumbnail(prizesBallsList[i], myBallInfo.thumbnail));
				
			} //end for loop creation
		}
		
		if(gameState == GAME_STATE.PRIZES_BALLS){
			prizesBalls.SetActiveRecursively(true);
			FrameSelectedItem(prizesBalls.transform, prizesBallsList);
		}
		else{
			prizesBalls.SetActiveRecursively(false);
		}
		
		if(prizesPrizesList == null){
			prizesPrizesList = new ListObject[prizeInfo.Count];
			
			float ySpacing = 53f;
			
			for(int i = 0; i < prizesPrizesList.Length; i++){
			
				prizesPrizesList[i] = (ListObject)Instantiate(listPrefab, new Vector3(0, ySpacing, 0.310f), Quaternion.identity);
				prizesPrizesList[i].transform.parent = prizesPrizes.transform;			
				ySpacing -= 33f;
				
				// Prize rows get empty key and value lists, so they carry no player-pref settings
				// of their own.
				ArrayList keys = new ArrayList();ArrayList values = new ArrayList();
				prizesPrizesList[i].SetKeysValuesLists(keys, values);
				
				PrizeInfo myPrizeInfo = (PrizeInfo)prizeInfo[i];
				prizesPrizesList[i].SetGpLevel(myPrizeInfo.gamesPlayedLevel);
				prizesPrizesList[i].SetThemeId(myPrizeInfo.theme);
				prizesPrizesList[i].SetBuyId("Prize-" + myPrizeInfo.name);
				
				prizesPrizesList[i].SetNumTickets(myPrizeInfo.ticketAmount);
				
				prizesPrizesList[i].SetType(ListObject.LIST_TYPE.PRIZE);
				
				yield return StartCoroutine(LoadThumbnail(prizesPrizesList[i], myPrizeInfo.thumbnail));
				
			} //end for loop creation
		}
		
		if(gameState == GAME_STATE.PRIZES_PRIZES){
			prizesPrizes.SetActiveRecursively(true);
			// The prizes list is not framed on a selected row; its current y is taken as the
			// scroll target.
			targetY = prizesPrizes.transform.position.y;
		}
		else{
			prizesPrizes.SetActiveRecursively(false);
		}
		
		if(shopTicketsList == null){
			// One shop row per ticket pack id, with titles and prices looked up by "<id>-title"
			// and "<id>-price". No thumbnail loading happens here, so this loop does not yield.
			shopTicketsList = new ListObject[ticketPackStrings.Length];
			
			float ySpacing = 53f;
			
			// Titles are read once, before the loop, and on Android they are copied into player
			// prefs under the "-title" key of the same index.
			string[] ticketPackTitles = StoreKit.GetTicketPackTitles();
			
			for(int i = 0; i < shopTicketsList.Length; i++){
			
				shopTicketsList[i] = (ListObject)Instantiate(listPrefab, new Vector3(0, ySpacing, 0.310f), Quaternion.identity);
				shopTicketsList[i].transform.parent = shopTickets.transform;
				ySpacing -= 33f;
				shopTicketsList[i].SetType(ListObject.LIST_TYPE.SHOP);
				shopTicketsList[i].SetThumbnail(feAssets.shopMenu.ticketListImage);
				shopTicketsList[i].SetTitle(ticketPackStrings[i] + "-title");
				shopTicketsList[i].SetPrice(ticketPackStrings[i] + "-price");
				shopTicketsList[i].SetBuyId(ticketPackStrings[i]);
				if(Application.platform == RuntimePlatform.Android){
					PlayerPrefs.SetString(ticketPackStrings[i] + "-title", ticketPackTitles[i]);
				}
			}
		}
		
		if(gameState == GAME_STATE.SHOP_TICKETS){
			shopTickets.SetActiveRecursively(true);
		}
		else{
			shopTickets.SetActiveRecursively(false);
		}
		
		// The theme count comes from StoreKit and each thumbnail path from
		// themeThumbnailTextureStrings at the same index, so that list needs at least as many
		// entries as StoreKit has themes.
		if(shopThemesList == null){
			shopThemesList = new ListObject[StoreKit.GetThemesStrings().Count];
			
			float ySpacing = 53f;
			
			for(int i = 0; i < shopThemesList.Length; i++){
			
				shopThemesList[i] = (ListObject)Instantiate(listPrefab, new Vector3(0, ySpacing, 0.310f), Quaternion.identity);
				shopThemesList[i].transform.parent = shopThemes.transform;		
				ySpacing -= 33f;
				
				string theme = (string)StoreKit.GetThemesStrings()[i];
				
				shopThemesList[i].SetType(ListObject.LIST_TYPE.SHOP);
				shopThemesList[i].SetTitle(theme + "-title");
				shopThemesList[i].SetPrice(theme + "-price");
				shopThemesList[i].SetBuyId(theme);
				if(Application.platform == RuntimePlatform.Android){
					// On Android every theme row's title pref is written as "Pirate", whatever
					// theme id it has.
					PlayerPrefs.SetString(theme + "-title", "Pirate");
				}
				yield return StartCoroutine(LoadThumbnail(shopThemesList[i], (string)themeThumbnailTextureStrings[i]));
			}
		}
		
		if(gameState == GAME_STATE.SHOP_THEMES){
			shopThemes.SetActiveRecursively(true);
		}
		else{
			shopThemes.SetActiveRecursively(false);
		}
		
		// The two single-row screens are refreshed on every BuildFe call, not only the first;
		// setting the same ids again leaves them unchanged.
		shopUpgradeList.SetType(ListObject.LIST_TYPE.SHOP);
		shopUpgradeList.SetThumbnail(feAssets.shopMenu.upgradeThumbnail);
		shopUpgradeList.SetTitle(StoreKit.GetUpgradeString() + "-title");
		shopUpgradeList.SetPrice(StoreKit.GetUpgradeString() + "-price");
		shopUpgradeList.SetBuyId(StoreKit.GetUpgradeString());
		if(Application.platform == RuntimePlatform.Android){
			PlayerPrefs.SetString(StoreKit.GetUpgradeString() + "-title", "Upgrade");
		}
		
		shopTimeSaverList.SetType(ListObject.LIST_TYPE.SHOP);
		shopTimeSaverList.SetThumbnail(feAssets.shopMenu.timeSaverThumbnail);
		shopTimeSaverList.SetTitle(StoreKit.GetTimeSaverString() + "-title");
		shopTimeSaverList.SetPrice(StoreKit.GetTimeSaverString() + "-price");
		shopTimeSaverList.SetBuyId(StoreKit.GetTimeSaverString());
		if(Application.platform == RuntimePlatform.Android){
			PlayerPrefs.SetString(StoreKit.GetTimeSaverString() + "-title", "Time Saver");
		}
		// The prize rows are refreshed here, after all three prize arrays exist, so
		// UpdatePlayerPrefs can walk them without finding null arrays.
		UpdatePlayerPrefs();
		
		// The requested state is set last; only from this point do Update and OnGUI treat the
		// screen as ready.
		GameStateManager.SetGameState(gameState);
	}
	
	/// <summary>
	/// Tears down what BuildFe and LoadThumbnail created: it unloads the cached bundles, along with
	/// any assets loaded from them, and destroys the rows of the three prize lists and the ticket
	/// list. The emptied arrays are set to null, so the next BuildFe builds them again from the
	/// current catalogue.
	/// </summary>
	public void ExitFe()
	{
		//should go back and unload all cached asset bundles
		for(int i = 0; i < assetBundleCache.Count; i++){
			// Entries are cast back from the untyped list, and a null entry is skipped rather than
			// unloaded.
			AssetBundle myAssetBundle = (AssetBundle)assetBundleCache[i];
			if(myAssetBundle != null){
				// Unload(true) also destroys assets loaded from the bundle, including thumbnail
				// textures still assigned to rows, so the rows are destroyed in the same pass.
				myAssetBundle.Unload(true);
				myAssetBundle = null;
			}
		}
		assetBundleCache.Clear();
		
		//should go back and destroy all lists
		if(prizesTablesList != null){
			// Each row's GameObject is destroyed, not just the component, so its child visuals go
			// with it.
			for(int i = 0; i < prizesTablesList.Length; i++){
				Destroy(prizesTablesList[i].gameObject);
				prizesTablesList[i] = null;
			}
			prizesTablesList = null;
		}
		if(prizesBallsList != null){
			for(int i = 0; i < prizesBallsList.Length; i++){
				Destroy(prizesBallsList[i].gameObject);
				prizesBallsList[i] = null;
			}
			prizesBallsList = null;
		}
		if(prizesPrizesList != null){
			for(int i = 0; i < prizesPrizesList.Length; i++){
				Destroy(prizesPrizesList[i].gameObject);
				prizesPrizesList[i] = null;
			}
			prizesPrizesList = null;
		}
		if(shopTicketsList != null){
			for(int i = 0; i < shopTicketsList.Length; i++){
				Destroy(shopTicketsList[i].gameObject);
				shopTicketsList[i] = null;
			}
			shopTicketsList = null;
		}
	}
	
	/// <summary>
	/// Loads a row thumbnail, first from Resources and then from a downloaded bundle. When neither
	/// source yields a texture, the row keeps its default thumbnail.
	/// </summary>
	IEnumerator LoadThumbnail(ListObject listObject, string thumbnailString)
	{
		// The path is relative to a Resources folder and has no extension, e.g.
		// "Textures/Ball/standard/ball_classic".
		Texture2D thumbnailTexture = (Texture2D)Resources.Load(thumbnailString, typeof(Texture2D));
		
		if(thumbnailTexture != null){
			listObject.SetThumbnail(thumbnailTexture);
		}
		else if(Application.platform != RuntimePlatform.Android){
			string cachedAsset = "file://" + AssetBundleManager.GetDocumentsPath() + thumbnailString + ".unity3d";
	 		
			WWW asset = new WWW(cachedAsset);
			
			// Yielding the WWW suspends this coroutine until the read finishes, and BuildFe waits
			// on this coroutine in turn.
			yield return asset;
			if (asset.error == null){
				listObject.SetThumbnail((Texture2D)asset.assetBundle.mainAsset);
				// The bundle is kept so that ExitFe can unload it later; it is not unloaded here,
				// because its texture is now in use by the row.
				assetBundleCache.Add(asset.assetBundle);
			}//Else, texture does not exist, do nothing so that default NotAvail loads
		}
	}
	
	/// <summary>
	/// Touch scrolling for a list root, called once per frame from Update. Lists with fewer than
	/// five rows never move. Drags move the root directly; a quick flick on release sets a target
	/// 150 units away; with no touch, the root eases back inside its bounds toward targetY.
	/// </summary>
	void ListNavigationHandler(Transform listTransform, int listLength)
	{
		//do nothing if abort confirm window is showing
		if(showConfirmWindow){
			return;
		}
		
		// Four rows fit without scrolling, so only lists of five or more rows are scrollable.
		if(listLength >= 5)
		{
			//NOTE:yDown
			//Problem with check - Currently exhausts list length - NOT accessing array out of bounds,
			//bc 5+, although it will be snapped back down after input is finished
		
			//get current input
			Vector3 wp = cameraLogic.GetCamera().ScreenToWorldPoint(new Vector3(Input.mousePosition.x, 
																				Input.mousePosition.y, 0));
			
			// On press, the touch's world y becomes the reference point for dragging, the scroll
			// target and the swipe start, and the press time is recorded.
			if(Input.GetMouseButtonDown(0)){
				startingY = wp.y;
				targetY = startingY;
				yDown = startingY;
				yDownTime = Time.time;
			}
			
			//for scroll check
			else if(Input.GetMouseButton(0)){				
				// While held, the list moves by the change in touch y since the last frame, and
				// startingY is then advanced, so each frame applies only its own delta.
				targetY = listTransform.position.y - (startingY-wp.y);
				listTransform.position = new Vector3(listTransform.position.x, 
													 listTransform.position.y - (startingY-wp.y), 
													 listTransform.position.z);
				
				startingY = wp.y;
				
			} else if(Input.GetMouseButtonUp(0)){
		        // A release counts as a flick only within 0.25 s of the press and with more than
		        // 10 units of travel. For example, pressing at y = 40 and releasing at y = 20
		        // after 0.1 s sets targetY to the current y minus 150.
		        if(Time.time - yDownTime < 0.25f){
					// yDown above the release point means the touch moved down the screen in world
					// y, and the list target moves the same way, by 150.
					if(yDown > wp.y && (yDown - wp.y) > 10){
						//Up
						targetY = listTransform.position.y - 150f;
					}
					else if(yDown < wp.y && (wp.y - yDown) > 10){
						//Down
						targetY = listTransform.position.y + 150f;
					}
					else{
						//Just hold
						targetY = listTransform.position.y;
					}
				}
			} else {
					
				//ensure not out of bounds
				float maxY = 0f + ((listLength-4) * 33f);
			
				// The allowed range is 0 to (rows - 4) * 33. For a 12-row list, maxY is 264, so a
				// list left at y = 300 gets a target of 264, and one at -20 gets a target of 0.
				if(listTransform.position.y < 0f){
					targetY = 0f;
				}
				else if(listTransform.position.y > maxY){
					targetY = maxY;
				}
				// The new y blends the current y toward targetY with a factor of Time.deltaTime *
				// 5, so the list settles over several frames instead of snapping.
				float y = MathS.Lerp(listTransform.position.y,
									 targetY,
									 Time.deltaTime * 5f);
				listTransform.position = new Vector3(listTransform.position.x,
													 y,
													 listTransform.position.z);
			}
		}
	}
	
	/// <summary>
	/// Switches to the themes screen without BuildFe: the three prize roots are hidden and the
	/// themes root is shown, so the themes rows must already exist.
	/// </summary>
	public void GoToShopThemes()
	{
		//FE Stuff
		prizesTables.SetActiveRecursively(false);
		prizesBalls.SetActiveRecursively(false);
		prizesPrizes.SetActiveRecursively(false);
		shopThemes.SetActiveRecursively(true);
		
		//Update game state
		GameStateManager.SetGameState(GAME_STATE.SHOP_THEMES);
	}
	
	/// <summary>
	/// Same as GoToShopThemes, but shows the upgrade screen's single fixed row.
	/// </summary>
	public void GoToShopUpgrade()
	{
		//FE Stuff
		prizesTables.SetActiveRecursively(false);
		prizesBalls.SetActiveRecursively(false);
		prizesPrizes.SetActiveRecursively(false);
		shopUpgrade.SetActiveRecursively(true);
		
		//Update game state
		GameStateManager.SetGameState(GAME_STATE.SHOP_UPGRADE);
	}
	
	/// <summary>
	/// Sets the large thumbnail's texture and tint now and schedules it to appear 0.2 s later, when
	/// Update next checks the deadline. Nothing is shown if the state is PRIZES by then.
	/// </summary>
	public void SetThumbnailLarge(Texture2D thumbnail, Color thumbnailColor)
	{
		thumbnailLarge.texture = thumbnail;
		thumbnailLarge.color = thumbnailColor;
		enableThumbnailLarge = Time.time + 0.2f;
	}
	
	public bool IsThumbnailLargeEnabled()
	{
		// The thumbnail object's own active flag is the single source of truth for whether the
		// large view is open; Update branches on it every frame.
		return thumbnailLargeObject.active;
	}
	
	/// <summary>
	/// Shared by every online-only action in OnGUI; it only shows the alert and changes no state.
	/// </summary>
	public void ShowNotConnectedWindow()
	{
		CustomDialog.ShowAlertDialog("Not Connected!", "You must be online to continue.  Please check your internet connection.");
	}
	
	/// <summary>
	/// Scrolls a list root so that its selected row is in view. Lists under five rows are left
	/// alone, matching ListNavigationHandler.
	/// </summary>
	void FrameSelectedItem(Transform listTransform, ListObject[] listObj)
	{
		if(listObj.Length < 5){
			return;
		}
		
		// If no row reports itself selected, index 0 is used, which puts the list at its top.
		int selectedIndex = 0;
		for(int i = 0; i < listObj.Length; i++){
			if(listObj[i].IsSelected()){
				selectedIndex = i;
				break;
			}
		}
		
		float y = 0f;
		// The selection is clamped so the last four rows fill the view. With 12 rows, a selected
		// index of 9 exceeds 7 and gives y = 8 * 33 = 264, while an index of 3 gives y = 99.
		if(selectedIndex > listObj.Length - 5){
			y = 0f + ((listObj.Length-4) * 33f);
		}
		else{
			y = 0f + (selectedIndex * 33f);
		}
		// targetY is set to the same y, so the easing in ListNavigationHandler holds the list
		// still instead of pulling it back.
		targetY = y;
		listTransform.position = new Vector3(listTransform.position.x, y, listTransform.position.z); 
	}
	
	/// <summary>
	/// Submits Game Center achievements from purchase flags. Keys are "Prize-" plus the prize name,
	/// the same form BuildFe uses for prize buy ids. It runs at the end of every UpdatePlayerPrefs
	/// call, so achievements already earned are submitted again on each refresh.
	/// </summary>
	void CheckPrizesAchievements()
	{
		//Unlock Achievements if you have purchased
		
		if(IsTimeSaver()){
			// With the time saver, every standard prize-set achievement is submitted without
			// checking individual items. The theme set is submitted only when the first theme's
			// key reads 1.
			GameCenter.SubmitAchievement("com.ObleRix.BallHop.Prize_Bears");
			GameCenter.SubmitAchievement("com.ObleRix.BallHop.Prize_Candy");
			GameCenter.SubmitAchievement("com.ObleRix.BallHop.Prize_Mustaches");
			GameCenter.SubmitAchievement("com.ObleRix.BallHop.Prize_Glasses");
			GameCenter.SubmitAchievement("com.ObleRix.BallHop.Prize_Bracelets");
			GameCenter.SubmitAchievement("com.ObleRix.BallHop.Prize_Trophy");
			GameCenter.SubmitAchievement("com.ObleRix.BallHop.Prize_Lasers");
			GameCenter.SubmitAchievement("com.ObleRix.BallHop.Prize_Gag");
			GameCenter.SubmitAchievement("com.ObleRix.BallHop.Prize_Ducks");
			GameCenter.SubmitAchievement("com.ObleRix.BallHop.Prize_Ropes");
			GameCenter.SubmitAchievement("com.ObleRix.BallHop.Prize_Frisbees");
			GameCenter.SubmitAchievement("com.ObleRix.BallHop.Prize_Dinosaurs");
			if(PlayerPrefsManager.GetSafeInt((string)StoreKit.GetThemesStrings()[0]) == 1){
				GameCenter.SubmitAchievement("com.ObleRix.BallHop.Prize_Pirate_HookHands");
				GameCenter.SubmitAchievement("com.ObleRix.BallHop.Prize_Grenadier");
				GameCenter.SubmitAchievement("com.ObleRix.BallHop.Prize_Pirate_Boots");
				GameCenter.SubmitAchievement("com.ObleRix.BallHop.Prize_Pirate_Ship");
				GameCenter.SubmitAchievement("com.ObleRix.BallHop.Prize_Pirate_Treasure_Hunt");
				GameCenter.SubmitAchievement("com.ObleRix.BallHop.Prize_Pirate_Flask");
				GameCenter.SubmitAchievement("com.ObleRix.BallHop.Prize_Pirate_Hats");
				GameCenter.SubmitAchievement("com.ObleRix.BallHop.Prize_Pirate_PegLeg");
				GameCenter.SubmitAchievement("com.ObleRix.BallHop.Prize_Pirate_Flint");
				GameCenter.SubmitAchievement("com.ObleRix.BallHop.Prize_Pirate_Cutlass");
				GameCenter.SubmitAchievement("com.ObleRix.BallHop.Prize_Pirate_Boots_PegLeg");
				GameCenter.SubmitAchievement("com.ObleRix.BallHop.Prize_Pirate_Bandanas");
				GameCenter.SubmitAchievement("com.ObleRix.BallHop.Prize_Pirate_Weapons");
				GameCenter.SubmitAchievement("com.ObleRix.BallHop.Prize_Pirate_Treasure");
				GameCenter.SubmitAchievement("com.ObleRix.BallHop.Prize_Pirate_EyePatch");
			}
		}
		else{
			// Without the time saver, each achievement needs every prize in its group to read
			// exactly 1; a missing key reads as whatever GetSafeInt returns for it, and anything
			// other than 1 fails the check.
			if(PlayerPrefsManager.GetSafeInt("Prize-prize_toys_scarfbear_blue") == 1 &&
				PlayerPrefsManager.GetSafeInt("Prize-prize_toys_scarfbear_brown") == 1 &&
				PlayerPrefsManager.GetSafeInt("Prize-prize_toys_scarfbear_green") == 1 &&
				PlayerPrefsManager.GetSafeInt("Prize-prize_toys_scarfbear_purple") == 1 &&
				PlayerPrefsManager.GetSafeInt("Prize-prize_toys_scarfbear_red") == 1)
			{ GameCenter.SubmitAchievement("com.ObleRix.BallHop.Prize_Bears"); }
		    if(PlayerPrefsManager.GetSafeInt("Prize-prize_candy_cottoncandy_blue") == 1 &&
				PlayerPrefsManager.GetSafeInt("Prize-prize_candy_cottoncandy_pink") == 1 &&
				PlayerPrefsManager.GetSafeInt("Prize-prize_candy_giantlollipop_rainbow") == 1 &&
				PlayerPrefsManager.GetSafeInt("Prize-prize_candy_jawbreakers") == 1)
			{ GameCenter.SubmitAchievement("com.ObleRix.BallHop.Prize_Candy"); }
		    if(PlayerPrefsManager.GetSafeInt("Prize-prize_costume_goatee") == 1 &&
				PlayerPrefsManager.GetSafeInt("Prize-prize_costume_handlebar_mustache") == 1 &&
				PlayerPrefsManager.GetSafeInt("Prize-prize_costume_oldschool") == 1)
			{ GameCenter.SubmitAchievement("com.ObleRix.BallHop.Prize_Mustaches"); }
		    if(PlayerPrefsManager.GetSafeInt("Prize-prize_eyewear_3Dglasses_white") == 1 &&
				PlayerPrefsManager.GetSafeInt("Prize-prize_eyewear_glasses_rainbow") == 1)
			{ GameCenter.SubmitAchievement("com.ObleRix.BallHop.Prize_Glasses"); }
		    if(PlayerPrefsManager.GetSafeInt("Prize-prize_jewelry_jellybracelet_hot") == 1 &&
				PlayerPrefsManager.GetSafeInt("Prize-prize_jewelry_jellybracelet_neon") == 1 &&
				PlayerPrefsManager.GetSafeInt("Prize-prize_jewlery_rainbow_bracelet") == 1)
			{ GameCenter.SubmitAchievement("com.ObleRix.BallHop.Prize_Bracelets"); }
		    if(PlayerPrefsManager.GetSafeInt("Prize-prize_misc_goldtrophy_cup") == 1)
			{ GameCenter.SubmitAchievement("com.ObleRix.BallHop.Prize_Trophy"); }
		    if(PlayerPrefsManager.GetSafeInt("Prize-prize_misc_laserpointer_doublebutton") == 1 &&
				PlayerPrefsManager.GetSafeInt("Prize-prize_misc_laserpointer_singlebutton") == 1)
			{ GameCenter.SubmitAchievement("com.ObleRix.BallHop.Prize_Lasers"); }
		    if(PlayerPrefsManager.GetSafeInt("Prize-prize_gags_fakedoodoo") == 1 &&
				PlayerPrefsManager.GetSafeInt("Prize-prize_gags_fingertraps") == 1 &&
				PlayerPrefsManager.GetSafeInt("Prize-prize_gags_foamfinger_number1") == 1 &&
				PlayerPrefsManager.GetSafeInt("Prize-prize_gags_windupteeth") == 1)
			{ GameCenter.SubmitAchievement("com.ObleRix.BallHop.Prize_Gag"); }
		    if(PlayerPrefsManager.GetSafeInt("Prize-prize_toys_rubberducky_white") == 1 &&
				PlayerPrefsManager.GetSafeInt("Prize-prize_toys_rubberducky_yellow") == 1)
			{ GameCenter.SubmitAchievement("com.ObleRix.BallHop.Prize_Ducks"); }
		    if(PlayerPrefsManager.GetSafeInt("Prize-prize_misc_jumpingrope_classic") == 1 &&
				PlayerPrefsManager.GetSafeInt("Prize-prize_misc_jumpingrope_sport") == 1)
			{ GameCenter.SubmitAchievement("com.ObleRix.BallHop.Prize_Ropes"); }
		    if(PlayerPrefsManager.GetSafeInt("Prize-prize_toys_frisbee_blue") == 1 &&
				PlayerPrefsManager.GetSafeInt("Prize-prize_toys_frisbee_green") == 1 &&
				PlayerPrefsManager.GetSafeInt("Prize-prize_toys_frisbee_red") == 1)
			{ GameCenter.SubmitAchievement("com.ObleRix.BallHop.Prize_Frisbees"); }
		    if(PlayerPrefsManager.GetSafeInt("Prize-prize_toys_plasticdinosaur_blue") == 1 &&
				PlayerPrefsManager.GetSafeInt("Prize-prize_toys_plasticdinosaur_brown") == 1)
			{ GameCenter.SubmitAchievement("com.ObleRix.BallHop.Prize_Dinosaurs"); }
			
			// The theme-prize checks run even when the theme is not owned; they depend only on the
			// individual prize keys.
			if(PlayerPrefsManager.GetSafeInt("Prize-prize_pirate_weapons_hookhand") == 1 &&
				PlayerPrefsManager.GetSafeInt("Prize-prize_pirate_weapons_hookhand_fancy") == 1)
			{ GameCenter.SubmitAchievement("com.ObleRix.BallHop.Prize_Pirate_HookHands"); }
			if(PlayerPrefsManager.GetSafeInt("Prize-prize_pirate_clothing_eyepatch_fancy") == 1 &&
				PlayerPrefsManager.GetSafeInt("Prize-prize_pirate_clothing_eyepatch_standard") == 1)
			{ GameCenter.SubmitAchievement("com.ObleRix.BallHop.Prize_Pirate_EyePatch"); }
			if(PlayerPrefsManager.GetSafeInt("Prize-prize_pirate_weapons_grenadoes") == 1)
			{ GameCenter.SubmitAchievement("com.ObleRix.BallHop.Prize_Grenadier"); }
			if(PlayerPrefsManager.GetSafeInt("Prize-prize_pirate_footwear_boots_black") == 1 &&
				PlayerPrefsManager.GetSafeInt("Prize-prize_pirate_footwear_boots_brown") == 1)
			{ GameCenter.SubmitAchievement("com.ObleRix.BallHop.Prize_Pirate_Boots"); }
			if(PlayerPrefsManager.GetSafeInt("Prize-prize_pirate_ship_anchor") == 1 &&
				PlayerPrefsManager.GetSafeInt("Prize-prize_pirate_ship_cannon") == 1 &&
				PlayerPrefsManager.GetSafeInt("Prize-prize_pirate_ship_wheel") == 1)
			{ GameCenter.SubmitAchievement("com.ObleRix.BallHop.Prize_Pirate_Ship"); }
			if(PlayerPrefsManager.GetSafeInt("Prize-prize_pirate_accessories_treasuremap") == 1 &&
				PlayerPrefsManager.GetSafeInt("Prize-prize_pirate_accessories_telescope") == 1 &&
				PlayerPrefsManager.GetSafeInt("Prize-prize_pirate_accessories_compass") == 1)
			{ GameCenter.SubmitAchievement("com.ObleRix.BallHop.Prize_Pirate_Treasure_Hunt"); }
			if(PlayerPrefsManager.GetSafeInt("Prize-prize_pirate_accessories_flask") == 1)
			{ GameCenter.SubmitAchievement("com.ObleRix.BallHop.Prize_Pirate_Flask"); }
			if(PlayerPrefsManager.GetSafeInt("Prize-prize_pirate_clothing_hat_blackbeard") == 1 &&
				PlayerPrefsManager.GetSafeInt("Prize-prize_pirate_clothing_hat_caribbean") == 1 &&
				PlayerPrefsManager.GetSafeInt("Prize-prize_pirate_clothing_hat_governor") == 1)
			{ GameCenter.SubmitAchievement("com.ObleRix.BallHop.Prize_Pirate_Hats"); }
			if(PlayerPrefsManager.GetSafeInt("Prize-prize_pirate_footwear_pegleg") == 1)
			{ GameCenter.SubmitAchievement("com.ObleRix.BallHop.Prize_Pirate_PegLeg"); }
			if(PlayerPrefsManager.GetSafeInt("Prize-prize_pirate_weapons_flintlick_fancy") == 1 &&
				PlayerPrefsManager.GetSafeInt("Prize-prize_pirate_weapons_flintlick_standard") == 1)
			{ GameCenter.SubmitAchievement("com.ObleRix.BallHop.Prize_Pirate_Flint"); }
			if(PlayerPrefsManager.GetSafeInt("Prize-prize_pirate_weapons_cutlass") == 1)
			{ GameCenter.SubmitAchievement("com.ObleRix.BallHop.Prize_Pirate_Cutlass"); }
			// Some achievements overlap on purpose in the keys they check; the boots keys here
			// also feed the separate boots achievement above, so one purchase can complete both.
			if(PlayerPrefsManager.GetSafeInt("Prize-prize_pirate_footwear_boots_black") == 1 &&
				PlayerPrefsManager.GetSafeInt("Prize-prize_pirate_footwear_boots_brown") == 1 &&
				PlayerPrefsManager.GetSafeInt("Prize-prize_pirate_footwear_pegleg") == 1)
			{ GameCenter.SubmitAchievement("com.ObleRix.BallHop.Prize_Pirate_Boots_PegLeg"); }
			if(PlayerPrefsManager.GetSafeInt("Prize-prize_pirate_clothing_bandana_black") == 1 &&
				PlayerPrefsManager.GetSafeInt("Prize-prize_pirate_clothing_bandana_red") == 1)
			{ GameCenter.SubmitAchievement("com.ObleRix.BallHop.Prize_Pirate_Bandanas"); }
			if(PlayerPrefsManager.GetSafeInt("Prize-prize_pirate_weapons_cutlass") == 1 &&
				PlayerPrefsManager.GetSafeInt("Prize-prize_pirate_weapons_flintlick_fancy") == 1 &&
				PlayerPrefsManager.GetSafeInt("Prize-prize_pirate_weapons_flintlick_standard") == 1 &
				PlayerPrefsManager.GetSafeInt("Prize-prize_pirate_weapons_grenadoes") == 1 &&
				PlayerPrefsManager.GetSafeInt("Prize-prize_pirate_ship_cannon") == 1 &&
				PlayerPrefsManager.GetSafeInt("Prize-prize_pirate_weapons_cannonball") == 1 &&
				PlayerPrefsManager.GetSafeInt("Prize-prize_pirate_weapons_cannonball_stack") == 1)
			{ GameCenter.SubmitAchievement("com.ObleRix.BallHop.Prize_Pirate_Weapons"); }
			if(PlayerPrefsManager.GetSafeInt("Prize-prize_pirate_treasure_chest") == 1 &&
				PlayerPrefsManager.GetSafeInt("Prize-prize_pirate_treasure_chest_fancy") == 1 &&
				PlayerPrefsManager.GetSafeInt("Prize-prize_pirate_treasure_coins") == 1)
			{ GameCenter.SubmitAchievement("com.ObleRix.BallHop.Prize_Pirate_Treasure"); }
		}
	}
	
	/// <summary>
	/// Re-reads the time saver flag, refreshes the lock state and ticket totals on every prize row,
	/// and then checks achievements. It walks the three prize arrays without null checks, so it
	/// must only be called after BuildFe has built them.
	/// </summary>
	public void UpdatePlayerPrefs()
	{
		//NOTE: There was a stupid case difference bug - return all to lowercase :(
		if(Application.platform == RuntimePlatform.Android){
			// On Android the time saver key is read in lower case; other platforms read it as
			// StoreKit returns it.
			isTimeSaver = PlayerPrefsManager.GetSafeInt(StoreKit.GetTimeSaverString().ToLower()) == 1;
		}
		else{
			isTimeSaver = PlayerPrefsManager.GetSafeInt(StoreKit.GetTimeSaverString()) == 1;
		}
		
		//Allows for global TimeSaver key instead of individual timesaver keys per item
		for(int i = 0; i < prizesTablesList.Length; i++){
			// The time saver flag is set before this loop, so every row sees the current value
			// when it refreshes its lock state.
			prizesTablesList[i].UpdateIsPurchaseableLocked();
			prizesTablesList[i].UpdateTotalTickets();
		}
		for(int i = 0; i < prizesBallsList.Length; i++){
			prizesBallsList[i].UpdateIsPurchaseableLocked();
			prizesBallsList[i].UpdateTotalTickets();
		}
		for(int i = 0; i < prizesPrizesList.Length; i++){
			prizesPrizesList[i].UpdateIsPurchaseableLocked();
			prizesPrizesList[i].UpdateTotalTickets();
		}
		// Achievements are checked after the rows refresh and after isTimeSaver is updated, so the
		// time saver shortcut uses the fresh value.
		CheckPrizesAchievements();
	}
	
	/// <summary>
	/// Asks every prize row to refresh its selected state, for all three prize lists; like
	/// UpdatePlayerPrefs, it needs the arrays to exist.
	/// </summary>
	public void UpdateSelectedItems()
	{
		//Should only be updated when an item is bought, this way we don't
		//have to guiTexture.HitTest every list object every API
		for(int i = 0; i < prizesTablesList.Length; i++){
			prizesTablesList[i].UpdateSelected();
		}
		for(int i = 0; i < prizesBallsList.Length; i++){
			prizesBallsList[i].UpdateSelected();
		}
		for(int i = 0; i < prizesPrizesList.Length; i++){
			prizesPrizesList[i].UpdateSelected();
		}
	}
	
	public void ResetTargetY()
	{
		// Only the first active root in this order is used: prizes, balls, tables, then themes. If
		// none is active, targetY keeps its old value.
		if(prizesPrizes.active){
			targetY = prizesPrizes.transform.position.y;
		}
		else if(prizesBalls.active){
			targetY = prizesBalls.transform.position.y;
		}
		else if(prizesTables.active){
			targetY = prizesTables.transform.position.y;
		}
		else if(shopThemes.active){
			targetY = shopThemes.transform.position.y;
		}
	}
	
	/// <summary>
	/// Opens the confirm dialog for a row. The row is stored until Yes redeems it; No leaves the
	/// reference in place, and the next call replaces it.
	/// </summary>
	public void ShowConfirmWindow( ListObject selected )
	{
		showConfirmWindow = true;
		selectedListObject = selected;
	}
		
	public bool IsConfirmWindowShowing()
	{
		return showConfirmWindow;
	}
	
	/// <summary>
	/// Returns the value cached by the last UpdatePlayerPrefs call, not a fresh read of player
	/// prefs.
	/// </summary>
	public bool IsTimeSaver()
	{
		return isTimeSaver;
	}
	
	/// <summary>
	/// Plays the select sound and changes state; list roots and overlays are left as they are.
	/// </summary>
	void GoToMainMenu()
	{
		gameFlow.PlaySelectSfx();
		
		//change states
		GameStateManager.SetGameState(GAME_STATE.MAIN_MENU);
	}
	
	/// <summary>
	/// Returns to the shop menu and hides the large thumbnail overlays and all four shop sub-roots,
	/// so nothing from a sub-screen stays drawn over the menu.
	/// </summary>
	void GoToShopMenu()
	{
		gameFlow.PlaySelectSfx();
		
		//change states
		GameStateManager.SetGameState(GAME_STATE.SHOP);
		
		//disable all other stuff
		thumbnailLargeObject.SetActiveRecursively(false);
		// The border and zoom-out control are always hidden together with the large thumbnail,
		// matching how Update shows and hides them.
		thumbnailLargeBorder.SetActiveRecursively(false);
		zoomOut.SetActiveRecursively(false);
		shopUpgrade.SetActiveRecursively(false);
		shopTickets.SetActiveRecursively(false);
		shopThemes.SetActiveRecursively(false);
		shopTimeSaver.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Returns to the prizes menu, closing the large thumbnail, the confirm dialog and all three
	/// prize list roots.
	/// </summary>
	void GoToPrizesMenu()
	{
		gameFlow.PlaySelectSfx();
		
		//disable all other stuff
		thumbnailLargeObject.SetActiveRecursively(false);
		thumbnailLargeBorder.SetActiveRecursively(false);
		zoomOut.SetActiveRecursively(false);
		// The dialog is closed here because OnGUI draws it in every state; without this it would
		// remain over the prizes menu.
		showConfirmWindow = false;
		
		//change states
		GameStateManager.SetGameState(GAME_STATE.PRIZES);
		// The prize roots are hidden after the state change, and the PRIZES state in Update
		// scrolls no list.
		prizesTables.SetActiveRecursively(false);
		prizesBalls.SetActiveRecursively(false);
		prizesPrizes.SetActiveRecursively(false);
	}
}
