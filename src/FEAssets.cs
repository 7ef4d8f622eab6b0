/*
 * Holds the front-end menu layout as rectangles and textures set in the Inspector, grouped into
 * serializable nested classes, and hands out screen rectangles through one getter per element.
 * Each Rect getter reads a stored rectangle and passes it through GameFlow.GetScaledRect or, for
 * horizontal rules and most top-texture rectangles, GameFlow.GetScaledBackgroundRect. Rect is a
 * value type, so callers get scaled values while the stored fields stay unscaled. Some getters
 * first call GameFlow.Is320x480 and read the matching androidFe field when it returns false; the
 * info website getter switches on GameFlow.GetGuiXScale instead. The class keeps no state besides
 * these fields, so its getters can be called in any order.
 */
using UnityEngine;

/// <summary>
/// A MonoBehaviour, so the nested groups below are serialized with the scene and edited in the
/// Inspector; the getters read the fields on every call and cache nothing.
/// </summary>
public class FEAssets : MonoBehaviour
{
	/// <summary>
	/// Layout shared by several menus: the back button, top banner textures and the yes/no
	/// confirmation dialog. Of the top-texture rectangles, topTexturePos3 is the only one its
	/// getter scales with GetScaledRect instead of GetScaledBackgroundRect.
	/// </summary>
	[System.Serializable] public class Common
	{
		public Rect backButtonPos;
		public Rect backButtonDividerPos;
		public Rect topTexturePos;
		public Rect topTexturePos2;
		public Rect topTexturePos3;
		public Rect topTextureSubMenuPos;
		public Texture2D topTextureImage;
		public Rect confirmBlackPos;
		public Texture2D confirmBackground;
		public Rect confirmBackgroundPos;
		public Texture2D confirmYes;
		public Rect confirmYesPos;
		public Texture2D confirmNo;
		public Rect confirmNoPos;
		/// <summary>
		/// GetConfirmTextPos reads this only when GameFlow.Is320x480() is true; otherwise it reads
		/// androidFe.confirmTextPos.
		/// </summary>
		public Rect confirmTextPos;
	};
	
	/// <summary>
	/// Main menu layout: buttons, toggles, and the social and info overlays. GetMainMenuLogoPos and
	/// GetMainMenuSnsTogglePos read logoPos and snsTogglePos only when Is320x480 is true, and no
	/// getter in this class returns any of the textures.
	/// </summary>
	[System.Serializable] public class MainMenu
	{
		public Texture2D logoImage;
		public Rect logoPos;
		
		public Rect playButtonPos;
		public Rect shopButtonPos;
		public Rect prizesButtonPos;
		
		public Rect infoTogglePos;
		public Rect audioTogglePos;
		public Rect snsTogglePos;
		
		public Rect snsOverlayBackingPos;
		public Rect snsHorizontalRulePos;
		
		public Texture2D snsTitleImage;
		public Rect snsTitlePos;
		
		public Texture2D gameCenterImage;
		public Rect gameCenterPos;
		
		public Rect twitterPos;
		public Rect facebookPos;
		
		public Rect twitterLoginPos;
		public Rect facebookLoginPos;
		public Rect gameCenterLoginPos;
		
		/// <summary>
		/// One logged-in and one logged-off text image are shared by all three services, and each
		/// service has its own pair of rectangles for placing them.
		/// </summary>
		public Texture2D snsLoggedInTextImage;
		public Texture2D snsLoggedOffTextImage;
		public Rect facebookLoggedInTextPos;
		public Rect facebookLoggedOffTextPos;
		public Rect gameCenterLoggedInTextPos;
		public Rect gameCenterLoggedOffTextPos;
		public Rect twitterLoggedInTextPos;
		public Rect twitterLoggedOffTextPos;
		
		public Rect infoOverlayBackingPos;
		public Rect infoHorizontalRulePos;
		public Texture2D infoTitleImage;
		public Rect infoTitlePos;
		public Texture2D infoFanPageImage;
		public Rect infoFanPagePos;
		public Texture2D infoWebsiteImage;
		public Rect infoWebsitePos;
		/// <summary>
		/// Alternative to infoWebsitePos, chosen by GetMainMenuInfoWebsitePos when
		/// GameFlow.GetGuiXScale() is greater than 1.
		/// </summary>
		public Rect ipadInfoWebsitePos;
		public Texture2D infoMoreGamesImage;
		public Rect infoMoreGamesPos;
		
		public Rect bottomBackingDividerPos;
	}
	
	/// <summary>
	/// Prizes menu layout. The ticket icon and ticket data each have a main and a sub-menu
	/// placement, and the ticket data and title rectangles have counterparts in androidFe.
	/// </summary>
	[System.Serializable] public class PrizesMenu
	{
		public Texture2D redeemPrizesTitleImage;
		public Rect redeemPrizesTitlePos;
		
		public Rect ballsButtonPos;
		public Rect tablesButtonPos;
		public Rect prizesButtonPos;
		public Rect exclusivesButtonPos;
		
		public Texture2D horizontalRuleImage;
		public Rect horizontalRulePos;
		
		public Rect ticketIconMainPos;
		public Rect ticketDataMainPos;
		public Rect ticketIconSubMenuPos;
		public Rect ticketDataSubMenuPos;
	}
	
	/// <summary>
	/// Shop layout. The upgrade text and timeSaver text rectangles are replaced by androidFe values
	/// when Is320x480 is false, and upgradeThumbnail, timeSaverThumbnail and ticketListImage have
	/// no position field here.
	/// </summary>
	[System.Serializable] public class ShopMenu
	{
		public Texture2D horizontalRuleImage;
		public Rect horizontalRulePos;
		
		public Rect upgradeButtonPos;
		public Rect ticketsButtonPos;
		public Rect themesButtonPos;
		public Rect timeSaverButtonPos;
		
		public Texture2D shopTitleImage;
		public Rect shopTitlePos;
		
		public Texture2D upgradeTitleImage;
		public Rect upgradeTitlePos;
		
		public Texture2D upgradeKeepProgressImage;
		public Rect upgradeKeepProgressPos;
		
		public Texture2D upgradeNoAdsImage;
		public Rect upgradeNoAdsPos;
		
		public Texture2D upgradeExclusivesImage;
		public Rect upgradeExclusivesPos;
		public Texture2D upgradeExclusivesBall1Image;
		public Rect upgradeExclusivesBall1Pos;
		public Texture2D upgradeExclusivesBall2Image;
		public Rect upgradeExclusivesBall2Pos;
		public Texture2D upgradeExclusivesBall3Image;
		public Rect upgradeExclusivesBall3Pos;
		
		public Texture2D upgradeThumbnail;
		
		public Texture2D ticketsTitleImage;
		public Rect ticketsTitlePos;
		
		public Texture2D themesTitleImage;
		public Rect themesTitlePos;
		
		public Texture2D timeSaverTitleImage;
		public Rect timeSaverTitlePos;
		
		public Texture2D timeSaverDisclaimerImage;
		public Rect timeSaverDisclaimerPos;
		
		public Texture2D timeSaverIncludesUpdatesImage;
		public Rect timeSaverIncludesUpdatesPos;
		
		public Texture2D timeSaverSoldSeparatelyImage;
		public Rect timeSaverSoldSeparatelyPos;
		
		public Texture2D timeSaverUnlockEverythingImage;
		public Rect timeSaverUnlockEverythingPos;
		
		public Texture2D timeSaverThumbnail;
		
		public Texture2D ticketListImage;
	}
	
	/// <summary>
	/// Alternative rectangles used when GameFlow.Is320x480() returns false. Each of these 13 fields
	/// replaces one field of another group in one getter, so a new override needs both a field here
	/// and the same if/else branch in its getter.
	/// </summary>
	[System.Serializable] public class AndroidFe
	{
		public Rect mainMenuLogoPos;
		public Rect prizesMenuTicketDataMainPos;
		public Rect prizesMenuRedeemPrizesTitlePos;
		public Rect prizesMenuTicketDataSubMenuPos;
		public Rect confirmTextPos;
		public Rect timeSaverDisclaimerPos;
		public Rect timeSaverIncludesUpdatesPos;
		public Rect timeSaverSoldSeparatelyPos;
		public Rect timeSaverUnlockEverythingPos;
		public Rect upgradeKeepProgressPos;
		public Rect upgradeNoAdsPos;
		public Rect upgradeExclusivesPos;
		public Rect snsTogglePos;
	};
	
	/// <summary>
	/// Values are implicit consecutive integers from 0; for example BACK_BUTTON is 11 and
	/// LOGOUT_BUTTON is 20. Inserting or reordering a member shifts every later value.
	/// </summary>
	public enum GUISKIN_CUSTOM
	{
		MAIN_MENU_PLAY_BUTTON = 0,
		MAIN_MENU_SHOP_BUTTON,
		MAIN_MENU_PRIZES_BUTTON,
		MAIN_MENU_INFO_TOGGLE,
		MAIN_MENU_AUDIO_TOGGLE,
		MAIN_MENU_SNS_TOGGLE,
		SHOP_BACK_BUTTON,
		PRIZES_BALLS_BUTTON,
		PRIZES_TABLES_BUTTON,
		PRIZES_PRIZES_BUTTON,
		INFO_BALLHOP_BUTTON,
		
		BACK_BUTTON,
		
		SHOP_UPGRADE_BUTTON,
		SHOP_TICKETS_BUTTON,
		SHOP_THEMES_BUTTON,
		SHOP_TIMESAVER_BUTTON,
		INFO_MOREGAMES_BUTTON,
		INFO_RENOWN_BUTTON,
		
		INFO_ARROW,
		
		LOGIN_BUTTON,
		LOGOUT_BUTTON,
	};
	
	/// <summary>
	/// GetGuiSkin returns this unchanged, with no scaling.
	/// </summary>
	public GUISkin guiSkin;
	
	public Common common;
	public MainMenu mainMenu;
	public PrizesMenu prizesMenu;
	public ShopMenu shopMenu;
	public AndroidFe androidFe;
	
	public GUISkin GetGuiSkin()
	{
		return guiSkin;
	}
	
	/// <summary>
	/// Picks mainMenu.logoPos when GameFlow.Is320x480() is true and androidFe.mainMenuLogoPos
	/// otherwise, then scales whichever one was picked; every other getter with this branch follows
	/// the same pattern.
	/// </summary>
	public Rect GetMainMenuLogoPos()
	{
		if (GameFlow.Is320x480())
		{
			return GameFlow.GetScaledRect(mainMenu.logoPos);
		}
		else
		{
			return GameFlow.GetScaledRect(androidFe.mainMenuLogoPos);
		}
	}
	
	/// <summary>
	/// The scaling call receives a copy of the struct, so playButtonPos keeps its unscaled
	/// Inspector value for the next call.
	/// </summary>
	public Rect GetMainMenuPlayButtonPos()
	{
		return GameFlow.GetScaledRect(mainMenu.playButtonPos);
	}
	
	public Rect GetMainMenuShopButtonPos()
	{
		return GameFlow.GetScaledRect(mainMenu.shopButtonPos);
	}
	
	public Rect GetMainMenuPrizesButtonPos()
	{
		return GameFlow.GetScaledRect(mainMenu.prizesButtonPos);
	}
	
	public Rect GetMainMenuBottomBackingDividerPos()
	{
		return GameFlow.GetScaledRect(mainMenu.bottomBackingDividerPos);
	}
	
	public Rect GetMainMenuAudioTogglePos()
	{
		return GameFlow.GetScaledRect(mainMenu.audioTogglePos);
	}
	
	public Rect GetMainMenuInfoTogglePos()
	{
		return GameFlow.GetScaledRect(mainMenu.infoTogglePos);
	}
	
	public Rect GetMainMenuSnsTogglePos()
	{
		if (GameFlow.Is320x480())
		{
			return GameFlow.GetScaledRect(mainMenu.snsTogglePos);
		}
		else
		{
			return GameFlow.GetScaledRect(androidFe.snsTogglePos);
		}
	}
	
	public Rect GetMainMenuSnsOverlayBackingPos()
	{
		return GameFlow.GetScaledRect(mainMenu.snsOverlayBackingPos);
	}
	
	/// <summary>
	/// Horizontal rules go through GetScaledBackgroundRect rather than GetScaledRect, as do the
	/// shop and prizes rules and three of the four top-texture rectangles.
	/// </summary>
	public Rect GetMainMenuSnsHorizontalRulePos()
	{
		return GameFlow.GetScaledBackgroundRect(mainMenu.snsHorizontalRulePos);
	}
	
	public Rect GetMainMenuSnsTitlePos()
	{
		return GameFlow.GetScaledRect(mainMenu.snsTitlePos);
	}
	
	/// <summary>
	/// The six logged-in and logged-off text getters differ only in the field they read, and none
	/// of them checks login state.
	/// </summary>
	public Rect GetMainMenuFacebookLoggedInTextPos()
	{
		return GameFlow.GetScaledRect(mainMenu.facebookLoggedInTextPos);
	}
	
	public Rect GetMainMenuFacebookLoggedOffTextPos()
	{
		return GameFlow.GetScaledRect(mainMenu.facebookLoggedOffTextPos);
	}
	
	public Rect GetMainMenuTwitterLoggedInTextPos()
	{
		return GameFlow.GetScaledRect(mainMenu.twitterLoggedInTextPos);
	}
	
	public Rect GetMainMenuTwitterLoggedOffTextPos()
	{
		return GameFlow.GetScaledRect(mainMenu.twitterLoggedOffTextPos);
	}
	
	public Rect GetMainMenuGameCenterLoggedInTextPos()
	{
		return GameFlow.GetScaledRect(mainMenu.gameCenterLoggedInTextPos);
	}
	
	public Rect GetMainMenuGameCenterLoggedOffTextPos()
	{
		return GameFlow.GetScaledRect(mainMenu.gameCenterLoggedOffTextPos);
	}
	
	public Rect GetMainMenuGameCenterPos()
	{
		return GameFlow.GetScaledRect(mainMenu.gameCenterPos);
	}
	
	public Rect GetMainMenuTwitterPos()
	{
		return GameFlow.GetScaledRect(mainMenu.twitterPos);
	}
	
	public Rect GetMainMenuFacebookPos()
	{
		return GameFlow.GetScaledRect(mainMenu.facebookPos);
	}
	
	/// <summary>
	/// The login rectangles are separate fields from the service icon rectangles gameCenterPos,
	/// twitterPos and facebookPos.
	/// </summary>
	public Rect GetMainMenuGameCenterLoginPos()
	{
		return GameFlow.GetScaledRect(mainMenu.gameCenterLoginPos);
	}
	
	public Rect GetMainMenuTwitterLoginPos()
	{
		return GameFlow.GetScaledRect(mainMenu.twitterLoginPos);
	}
	
	public Rect GetMainMenuFacebookLoginPos()
	{
		return GameFlow.GetScaledRect(mainMenu.facebookLoginPos);
	}
	
	public Rect GetMainMenuInfoOverlayBackingPos()
	{
		return GameFlow.GetScaledRect(mainMenu.infoOverlayBackingPos);
	}
	
	public Rect GetMainMenuInfoHorizontalRulePos()
	{
		return GameFlow.GetScaledBackgroundRect(mainMenu.infoHorizontalRulePos);
	}
	
	public Rect GetMainMenuInfoTitlePos()
	{
		return GameFlow.GetScaledRect(mainMenu.infoTitlePos);
	}
	
	public Rect GetMainMenuInfoFanPagePos()
	{
		return GameFlow.GetScaledRect(mainMenu.infoFanPagePos);
	}
	
	/// <summary>
	/// The test is strict: a GUI x scale of exactly 1f keeps infoWebsitePos, while 1.5f switches to
	/// ipadInfoWebsitePos. This choice does not depend on Is320x480.
	/// </summary>
	public Rect GetMainMenuInfoWebsitePos()
	{
		if (GameFlow.GetGuiXScale() > 1f)
		{
			return GameFlow.GetScaledRect(mainMenu.ipadInfoWebsitePos);
		}
		return GameFlow.GetScaledRect(mainMenu.infoWebsitePos);
	}

	public Rect GetMainMenuInfoMoreGamesPos()
	{
		return GameFlow.GetScaledRect(mainMenu.infoMoreGamesPos);
	}
	
	public Rect GetShopHorizontalRulePos()
	{
		return GameFlow.GetScaledBackgroundRect(shopMenu.horizontalRulePos);
	}
	
	public Rect GetShopUpgradeButtonPos()
	{
		return GameFlow.GetScaledRect(shopMenu.upgradeButtonPos);
	}
	
	public Rect GetShopTitlePos()
	{
		return GameFlow.GetScaledRect(shopMenu.shopTitlePos);
	}
	
	public Rect GetShopThemesButtonPos()
	{
		return GameFlow.GetScaledRect(shopMenu.themesButtonPos);
	}
	
	public Rect GetShopTimeSaverButtonPos()
	{
		return GameFlow.GetScaledRect(shopMenu.timeSaverButtonPos);
	}
	
	public Rect GetShopTicketsButtonPos()
	{
		return GameFlow.GetScaledRect(shopMenu.ticketsButtonPos);
	}
	
	public Rect GetShopUpgradeTitlePos()
	{
		return GameFlow.GetScaledRect(shopMenu.upgradeTitlePos);
	}
	
	/// <summary>
	/// Uses androidFe.upgradeKeepProgressPos when Is320x480 is false; the no-ads, exclusives and
	/// four timeSaver text getters below switch the same way.
	/// </summary>
	public Rect GetShopUpgradeKeepProgressPos()
	{
		if (GameFlow.Is320x480())
		{
			return GameFlow.GetScaledRect(shopMenu.upgradeKeepProgressPos);
		}
		else
		{
			return GameFlow.GetScaledRect(androidFe.upgradeKeepProgressPos);
		}
	}
	
	public Rect GetShopUpgradeNoAdsPos()
	{
		if (GameFlow.Is320x480())
		{
		return GameFlow.GetScaledRect(shopMenu.upgradeNoAdsPos);
		}
		else
		{
			return GameFlow.GetScaledRect(androidFe.upgradeNoAdsPos);
		}
	}
	
	/// <summary>
	/// The three exclusive-ball rectangles have no Android alternative and go through GetScaledRect
	/// on every resolution.
	/// </summary>
	public Rect GetShopUpgradeExclusivesBall1Pos()
	{
		return GameFlow.GetScaledRect(shopMenu.upgradeExclusivesBall1Pos);
	}
	
	public Rect GetShopUpgradeExclusivesBall2Pos()
	{
		return GameFlow.GetScaledRect(shopMenu.upgradeExclusivesBall2Pos);
	}
	
	public Rect GetShopUpgradeExclusivesBall3Pos()
	{
		return GameFlow.GetScaledRect(shopMenu.upgradeExclusivesBall3Pos);
	}
	
	public Rect GetShopUpgradeExclusivesPos()
	{
		if (GameFlow.Is320x480())
		{
			return GameFlow.GetScaledRect(shopMenu.upgradeExclusivesPos);
		}
		else
		{
			return GameFlow.GetScaledRect(androidFe.upgradeExclusivesPos);
		}
	}
	
	public Rect GetShopTicketsTitlePos()
	{
		return GameFlow.GetScaledRect(shopMenu.ticketsTitlePos);
	}
	
	public Rect GetShopThemesTitlePos()
	{
		return GameFlow.GetScaledRect(shopMenu.themesTitlePos);
	}
	
	public Rect GetShopTimeSaverTitlePos()
	{
		return GameFlow.GetScaledRect(shopMenu.timeSaverTitlePos);
	}
	
	public Rect GetShopTimeSaverDisclaimerPos()
	{
		if (GameFlow.Is320x480())
		{
			return GameFlow.GetScaledRect(shopMenu.timeSaverDisclaimerPos);
		}
		else
		{
			return GameFlow.GetScaledRect(androidFe.timeSaverDisclaimerPos);
		}
	}
	
	public Rect GetShopTimeSaverIncludesUpdatesPos()
	{
		if (GameFlow.Is320x480())
		{
			return GameFlow.GetScaledRect(shopMenu.timeSaverIncludesUpdatesPos);
		}
		else
		{
			return GameFlow.GetScaledRect(androidFe.timeSaverIncludesUpdatesPos);
		}
	}
	
	public Rect GetShopTimeSaverSoldSeparatelyPos()
	{
		if (GameFlow.Is320x480())
		{
			return GameFlow.GetScaledRect(shopMenu.timeSaverSoldSeparatelyPos);
		}
		else
		{
			return GameFlow.GetScaledRect(androidFe.timeSaverSoldSeparatelyPos);
		}
	}
	
	public Rect GetShopTimeSaverUnlockEverythingPos()
	{
		if (GameFlow.Is320x480())
		{
			return GameFlow.GetScaledRect(shopMenu.timeSaverUnlockEverythingPos);
		}
		else
		{
			return GameFlow.GetScaledRect(androidFe.timeSaverUnlockEverythingPos);
		}
	}
	
	public Rect GetBackButtonPos()
	{
		return GameFlow.GetScaledRect(common.backButtonPos);
	}
	
	public Rect GetBackButtonDividerPos()
	{
		return GameFlow.GetScaledRect(common.backButtonDividerPos);
	}
	
	public Rect GetTopTexturePos()
	{
		return GameFlow.GetScaledBackgroundRect(common.topTexturePos);
	}
	
	public Rect GetTopTexturePos2()
	{
		return GameFlow.GetScaledBackgroundRect(common.topTexturePos2);
	}
	
	/// <summary>
	/// Unlike topTexturePos, topTexturePos2 and topTextureSubMenuPos, this one goes through
	/// GetScaledRect rather than GetScaledBackgroundRect.
	/// </summary>
	public Rect GetTopTexturePos3()
	{
		return GameFlow.GetScaledRect(common.topTexturePos3);
	}
	
	public Rect GetTopTextureSubMenuPos()
	{
		return GameFlow.GetScaledBackgroundRect(common.topTextureSubMenuPos);
	}
	
	/// <summary>
	/// All the confirm dialog rectangles are scaled as ordinary GUI rects, and only the text
	/// rectangle has an Android alternative.
	/// </summary>
	public Rect GetConfirmBlackPos()
	{
		return GameFlow.GetScaledRect(common.confirmBlackPos);
	}
	
	public Rect GetConfirmBackgroundPos()
	{
		return GameFlow.GetScaledRect(common.confirmBackgroundPos);
	}
	
	public Rect GetConfirmYesPos()
	{
		return GameFlow.GetScaledRect(common.confirmYesPos);
	}
	
	public Rect GetConfirmNoPos()
	{
		return GameFlow.GetScaledRect(common.confirmNoPos);
	}
	
	public Rect GetConfirmTextPos()
	{
		if (GameFlow.Is320x480())
		{
			return GameFlow.GetScaledRect(common.confirmTextPos);
		}
		else
		{
			return GameFlow.GetScaledRect(androidFe.confirmTextPos);
		}
	}
	
	/// <summary>
	/// The ticket icon rectangles are the same on every resolution, while the matching ticket data
	/// rectangles switch to androidFe when Is320x480 is false.
	/// </summary>
	public Rect GetPrizesTicketIconMainPos()
	{
		return GameFlow.GetScaledRect(prizesMenu.ticketIconMainPos);
	}
	
	public Rect GetPrizesTicketDataMainPos()
	{		
		if (GameFlow.Is320x480())
		{
			return GameFlow.GetScaledRect(prizesMenu.ticketDataMainPos);
		}
		else
		{
			return GameFlow.GetScaledRect(androidFe.prizesMenuTicketDataMainPos);
		}
	}
	
	public Rect GetPrizesTicketIconSubMenuPos()
	{
		return GameFlow.GetScaledRect(prizesMenu.ticketIconSubMenuPos);
	}
	
	public Rect GetPrizesTicketDataSubMenuPos()
	{		
		if (GameFlow.Is320x480())
		{
			return GameFlow.GetScaledRect(prizesMenu.ticketDataSubMenuPos);
		}
		else
		{
			return GameFlow.GetScaledRect(androidFe.prizesMenuTicketDataSubMenuPos);
		}
	}
	
	public Rect GetPrizesHorizontalRulePos()
	{
		return GameFlow.GetScaledBackgroundRect(prizesMenu.horizontalRulePos);
	}
	
	public Rect GetPrizesRedeemPrizesTitlePos()
	{
		if (GameFlow.Is320x480())
		{
			return GameFlow.GetScaledRect(prizesMenu.redeemPrizesTitlePos);
		}
		else
		{
			return GameFlow.GetScaledRect(androidFe.prizesMenuRedeemPrizesTitlePos);
		}
	}
	
	/// <summary>
	/// None of the four prizes-menu button getters has a resolution branch.
	/// </summary>
	public Rect GetPrizesBallsPos()
	{
		return GameFlow.GetScaledRect(prizesMenu.ballsButtonPos);
	}
	
	public Rect GetPrizesTablesPos()
	{
		return GameFlow.GetScaledRect(prizesMenu.tablesButtonPos);
	}
	
	public Rect GetPrizesPrizesPos()
	{
		return GameFlow.GetScaledRect(prizesMenu.prizesButtonPos);
	}
	
	public Rect GetPrizesExclusivesPos()
	{
		return GameFlow.GetScaledRect(prizesMenu.exclusivesButtonPos);
	}
}
