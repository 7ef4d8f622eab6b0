/*
 * Holds in-game layout rectangles for the pause menu, the XP menu and the game-over screen, set in
 * the Inspector, and returns them scaled through GameFlow.GetScaledRect. The pause menu and XP
 * rectangles switch to androidGame values when GameFlow.Is320x480() is false, with a further
 * 480x854 case for the XP reward. The game-over social buttons switch on GameFlow.GetGuiXScale()
 * instead. Awake caches the CommonAssets component of the object named "Common", and
 * GetMainMenuButtonPos forwards to it, so that object must exist when Awake runs.
 */
using UnityEngine;

public class GameAssets : MonoBehaviour
{
	[System.Serializable] public class PauseMenu
	{
		public Rect resumeButton;
		public Rect restartButton;
		public Rect storeButton;
		public Rect ticketsButton;
		public Rect audioToggle;
		public Rect tiltToggle;
	};
	
	[System.Serializable] public class XpMenu
	{
		public Rect resumeButtonPos;
		public Rect xpDataPos;
		public Rect xpNextDataPos;
		
		public Rect xpRewardPrizePos;
		public Texture2D lockIcon;
		public Rect lockPos;
		
		/// <summary>
		/// No getter in this class returns these iPad XP rectangles or the ipadSpecific fields.
		/// </summary>
		public Rect iPadxpRewardPrizePos;
		public Rect iPadLockPos;
	};
	
	[System.Serializable] public class GameOver
	{
		public Rect highScoreDataPos;
		public Rect scoreDataPos;
		public Rect ticketsDataPos;
		public Rect totalTicketsDataPos;
		
		public Rect logoPos;
		
		public Rect twitterPos;
		public Rect ipadTwitterPos;
		
		public Rect facebookPos;		
		public Rect ipadFacebookPos;
	}
	
	[System.Serializable] public class IpadSpecific
	{
		public Rect restartButtonPos;
		public Rect mainMenuButtonPos;
	}
	
	[System.Serializable] public class AndroidGame
	{
		public Rect xpRewardPrizePos;
		public Rect xpRewardPrizePos480x854;
		public Rect lockPos;
		
		public Rect storeButton;
		public Rect ticketsButton;
		public Rect audioToggle;
		public Rect tiltToggle;
	};
	
	/// <summary>
	/// Implicit values run from 0 to 5 in declaration order, so reordering members changes their
	/// numbers.
	/// </summary>
	public enum GUISKIN_CUSTOM
	{
		PAUSED_RESUME_BUTTON = 0,
		PAUSED_RESTART_BUTTON,
		PAUSED_STORE_BUTTON,
		PAUSED_TICKETS_BUTTON,
		PAUSED_AUDIO_TOGGLE,
		PAUSED_TILT_TOGGLE
	};
	
	public GUISkin guiSkin;
	
	public GameOver gameOver;
	public PauseMenu pauseMenu;
	public XpMenu xpMenu;
	public IpadSpecific ipadSpecific;
	public AndroidGame androidGame;

	CommonAssets commonAssets;
	
	void Awake()
	{
		// GameObject.Find returns null when no active object has this name, and the GetComponent
		// call then throws. If the object exists but has no CommonAssets component, commonAssets
		// stays null until GetMainMenuButtonPos dereferences it.
		commonAssets = (CommonAssets)GameObject.Find("Common").GetComponent(typeof(CommonAssets));
	}
	
	public GUISkin GetGuiSkin()
	{
		return guiSkin;
	}

	/// <summary>
	/// Applies no scaling of its own and returns whatever CommonAssets.GetMainMenuButtonPos
	/// returns.
	/// </summary>
	public Rect GetMainMenuButtonPos()
	{
		return commonAssets.GetMainMenuButtonPos();
	}
	
	public Rect GetPauseMenuResumeButtonPos()
	{
		return GameFlow.GetScaledRect(pauseMenu.resumeButton);
	}
	
	public Rect GetPauseMenuRestartButtonPos()
	{
		return GameFlow.GetScaledRect(pauseMenu.restartButton);
	}
	
	/// <summary>
	/// The store, tickets, audio and tilt getters use androidGame rectangles when Is320x480 is
	/// false, while resume and restart above have no such switch.
	/// </summary>
	public Rect GetPauseMenuStoreButtonPos()
	{
		if (GameFlow.Is320x480())
		{
		return GameFlow.GetScaledRect(pauseMenu.storeButton);
		}
		else
		{
			return GameFlow.GetScaledRect(androidGame.storeButton);
		}
	}
	
	public Rect GetPauseMenuTicketsButtonPos()
	{
		if (GameFlow.Is320x480())
		{
		return GameFlow.GetScaledRect(pauseMenu.ticketsButton);
		}
		else
		{
			return GameFlow.GetScaledRect(androidGame.ticketsButton);
		}
	}
	
	public Rect GetPauseMenuAudioTogglePos()
	{
		if (GameFlow.Is320x480())
		{
			return GameFlow.GetScaledRect(pauseMenu.audioToggle);
		}
		else
		{
			return GameFlow.GetScaledRect(androidGame.audioToggle);
		}
	}
	
	public Rect GetPauseMenuTiltTogglePos()
	{
		if (GameFlow.Is320x480())
		{
			return GameFlow.GetScaledRect(pauseMenu.tiltToggle);
		}
		else
		{
			return GameFlow.GetScaledRect(androidGame.tiltToggle);
		}
	}
	
	public Rect GetXpMenuResumeButtonPos()
	{
		return GameFlow.GetScaledRect(xpMenu.resumeButtonPos);
	}
	
	public Rect GetXpMenuXpDataPos()
	{
		return GameFlow.GetScaledRect(xpMenu.xpDataPos);
	}
	
	public Rect GetXpMenuXpNextDataPos()
	{
		return GameFlow.GetScaledRect(xpMenu.xpNextDataPos);
	}
	
	/// <summary>
	/// The checks run in order: Is320x480 first, then Is480x854, which picks
	/// xpRewardPrizePos480x854; any other resolution falls back to androidGame.xpRewardPrizePos. If
	/// both checks were true, the 320x480 rectangle would be returned.
	/// </summary>
	public Rect GetXpMenuRewardPrizePos()
	{
		if (GameFlow.Is320x480())
		{
			return GameFlow.GetScaledRect(xpMenu.xpRewardPrizePos);
		}
		else if (GameFlow.Is480x854())
		{
			return GameFlow.GetScaledRect(androidGame.xpRewardPrizePos480x854);
		}
		else
		{
			return GameFlow.GetScaledRect(androidGame.xpRewardPrizePos);
		}
	}
	
	public Rect GetXpMenuLockIconPos()
	{
		if (GameFlow.Is320x480())
		{
			return GameFlow.GetScaledRect(xpMenu.lockPos);
		}
		else
		{
			return GameFlow.GetScaledRect(androidGame.lockPos);
		}
	}
	
	public Rect GetGameOverHighScoreDataPos()
	{
		return GameFlow.GetScaledRect(gameOver.highScoreDataPos);
	}
	
	public Rect GetGameOverScoreDataPos()
	{
		return GameFlow.GetScaledRect(gameOver.scoreDataPos);
	}
	
	public Rect GetGameOverTicketsDataPos()
	{
		return GameFlow.GetScaledRect(gameOver.ticketsDataPos);
	}

	public Rect GetGameOverTotalTicketsDataPos()
	{
		return GameFlow.GetScaledRect(gameOver.totalTicketsDataPos);
	}
	
	/// <summary>
	/// Only a GUI x scale strictly above 1f picks ipadFacebookPos, and 1f or less keeps
	/// facebookPos. The Twitter getter below uses the same test.
	/// </summary>
	public Rect GetGameOverFacebookButtonPos()
	{
		if (GameFlow.GetGuiXScale() > 1f)
		{
			return GameFlow.GetScaledRect(gameOver.ipadFacebookPos);
		}
		return GameFlow.GetScaledRect(gameOver.facebookPos);
	}
	
	public Rect GetGameOverTwitterButtonPos()
	{
		if (GameFlow.GetGuiXScale() > 1f)
		{
			return GameFlow.GetScaledRect(gameOver.ipadTwitterPos);
		}
		return GameFlow.GetScaledRect(gameOver.twitterPos);
	}
	
	public Rect GetGameOverLogoPos()
	{
		return GameFlow.GetScaledRect(gameOver.logoPos);
	}
}
