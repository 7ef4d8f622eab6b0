/*
 * Holds shared GUI assets and layout rectangles assigned on the component, and hands the
 * rectangles out scaled through GameFlow for the current screen. Awake loads a font skin from
 * Resources, chosen by the GUI x scale.
 */
using System;
using UnityEngine;

public class CommonAssets : MonoBehaviour
{
	// assets
	public GUISkin				guiSkin;
	private GUISkin				fontGuiSkin;
	public Rect					mainMenuButtonPos;
	public Texture2D			bottomBackingImage;
	public Rect					bottomBackingPos;
	public Texture2D			bottomBackingDividerImage;
	public Rect					bottomBackingDividerPos;
	public Texture2D			optionPanelTopliningImage;
	public Rect					optionPanelTopliningPos;
	public Texture2D			twitterImage;
	public Texture2D			facebookImage;
	public Texture2D			mainMenuOverlayBacking;
	public Texture2D			whiteHorizontalRule;
	
	// gfx
	public Texture2D			ticketIconImage;
	public Rect					ticketIconPos;
	
	// misc
	public Texture2D			blackImage;
	
	// android assets
	[Serializable]
	public class AndroidCommon
	{
		public Rect			mainMenuButtonPos;
	}
	/// <summary>
	/// Layout values for screens other than 320x480; GetMainMenuButtonPos uses this button rect
	/// whenever GameFlow.Is320x480 is false.
	/// </summary>
	public AndroidCommon 		androidCommon;
	
	// Font enums
	public enum FONT_CUSTOM
	{
		LABEL_RIGHT,
	}
	
	// GUISkin enums
	public enum GUISKIN_CUSTOM
	{
		MAIN_MENU_BUTTON,
	}
	
	private void Awake()
	{
		// determine font guiskin to use
		if(GameFlow.GetGuiXScale() == 0.5) {
			this.fontGuiSkin = (GUISkin)Resources.Load("GuiSkins/font3G", typeof(GUISkin));
		} else {
			this.fontGuiSkin = (GUISkin)Resources.Load("GuiSkins/font4G", typeof(GUISkin));
		}
	}
	
	/***************************************************************
	 * Return methods
	 ***************************************************************/
	public GUISkin GetGuiSkin()
	{
		return this.guiSkin;
	}
	public GUISkin GetFontGuiSkin()
	{
		return this.fontGuiSkin;
	}
	/// <summary>
	/// Background pieces are scaled with GetScaledBackgroundRect, while the menu button and ticket
	/// icon below use GetScaledRect.
	/// </summary>
	public Rect GetBottomBackingPos()
	{
		return GameFlow.GetScaledBackgroundRect(this.bottomBackingPos);
	}
	public Rect GetBottomBackingDividerPos()
	{
		return GameFlow.GetScaledBackgroundRect(this.bottomBackingDividerPos);
	}
	public Rect GetOptionPanelTopliningPos()
	{
		return GameFlow.GetScaledBackgroundRect(this.optionPanelTopliningPos);
	}
	public Rect GetMainMenuButtonPos()
	{
		if(GameFlow.Is320x480()) {
			return GameFlow.GetScaledRect(this.mainMenuButtonPos);
		} else {
			return GameFlow.GetScaledRect(this.androidCommon.mainMenuButtonPos);
		}
	}
	public Rect GetTicketIconPos()
	{
		return GameFlow.GetScaledRect(this.ticketIconPos);
	}
}
