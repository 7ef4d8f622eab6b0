/*
 * Provides the helpers the other test classes boot through, and checks startup, the menu overlays,
 * play and the ad banner. Boot starts a Session with a data folder and options, and Do sends
 * command lines to it in order and returns their joined output for substring checks. Records in
 * that output show the platform calls the game made, such as purchases, links and dialogs.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The start's jobs, each driven through the player as a person would type them.
public class StartTests
{
	public static string NewData()
	{
		// Each call gives a new folder name under the temp path, which keeps sessions apart; a
		// test reuses one path to see what survives a restart.
		return Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
	}

	public static Session Boot(string data, params string[] options)
	{
		// The data folder goes first, then the caller's options unchanged; the three-second run
		// gets past startup.
		string[] args = new string[options.Length + 2];
		args[0] = "--data";
		args[1] = data;
		options.CopyTo(args, 2);
		Session session = new Session(args);
		session.Execute("run 3");
		return session;
	}

	public static string Do(Session session, params string[] lines)
	{
		string output = string.Empty;
		// Commands run strictly in order, and their outputs are joined with nothing between them.
		foreach(string line in lines) output += session.Execute(line);
		return output;
	}

	[Fact]
	public void BootsToTheMainMenuWithItsListsFilled()
	{
		Session session = Boot(NewData());
		string menu = Do(session, "look");
		Assert.Contains("state MAIN_MENU", menu);
		Assert.Contains("button MAIN_MENU_PLAY_BUTTON", menu);
		Assert.Contains("record StoreKit.GenerateProductIds", menu);
		Assert.DoesNotContain("record error", menu);
		// At boot the first table is owned and the pirate table is locked by a theme.
		string tables = Do(session, "click MAIN_MENU_PRIZES_BUTTON", "click PRIZES_TABLES_BUTTON", "run 2", "look");
		Assert.Contains("row PrizesTables#0 \"\" \"Owned\" thumbnail_theme_sport", tables);
		Assert.Contains("row PrizesTables#3 \"\" \"Locked: theme\" thumbnail_theme_pirate", tables);
	}

	[Fact]
	public void AudioTurnedOffStaysOffAfterARestart()
	{
		string data = NewData();
		Session first = Boot(data);
		Assert.Contains("clicked MAIN_MENU_AUDIO_TOGGLE", Do(first, "click MAIN_MENU_AUDIO_TOGGLE"));
		Do(first, "quit");
		// Booting again on the same data folder must show the toggle still off.
		Assert.Contains("toggle MAIN_MENU_AUDIO_TOGGLE off", Do(Boot(data), "look"));
	}

	[Fact]
	public void InfoOverlayOpensItsThreeLinks()
	{
		Session session = Boot(NewData());
		Do(session, "look");
		string links = Do(session, "click MAIN_MENU_INFO_TOGGLE", "click infoFanPageImage", "click infoWebsiteImage", "click infoMoreGamesImage", "look");
		// While the info overlay is open the play button is disabled, and each of the three images
		// records one link opening.
		Assert.Contains("button MAIN_MENU_PLAY_BUTTON disabled", links);
		Assert.Equal(3, System.Text.RegularExpressions.Regex.Matches(links, "record Application.OpenURL (http://fanpage[.]|http://www[.]|itms-apps://)").Count);
	}

	[Fact]
	public void SnsOverlaySignsInAndOutAndIsComingSoonOnAndroid()
	{
		Session session = Boot(NewData());
		Do(session, "look", "click MAIN_MENU_SNS_TOGGLE");
		// Three login clicks record three sign-ins, after which the login button is disabled; two
		// logout clicks record two sign-outs.
		string signedIn = Do(session, "click LOGIN_BUTTON", "click LOGIN_BUTTON#1", "click LOGIN_BUTTON#1", "run 0.1", "look");
		Assert.Contains("record GameCenter.LoginGameCenter", signedIn);
		Assert.Contains("record Twitter.LoginTwitter", signedIn);
		Assert.Contains("record Facebook.LoginFacebook", signedIn);
		Assert.Contains("button LOGIN_BUTTON disabled", signedIn);
		string signedOut = Do(session, "click LOGOUT_BUTTON", "click LOGOUT_BUTTON", "look");
		Assert.Contains("record Twitter.LogoutTwitter", signedOut);
		Assert.Contains("record Facebook.LogoutFacebook", signedOut);

		// On Android the SNS overlay shows a coming-soon alert instead, and its toggle stays off.
		Session android = Boot(NewData(), "--platform", "Android");
		string soon = Do(android, "look", "click MAIN_MENU_SNS_TOGGLE", "look");
		Assert.Contains("record CustomDialog.ShowAlertDialog \"Content not available\" \"Coming soon in future updates!\"", soon);
		Assert.Contains("toggle MAIN_MENU_SNS_TOGGLE off", soon);
	}

	[Fact]
	public void PlayLoadsTheChosenTableAndBallThroughTheLoadingScreenAndPauseGoesBackToTheMenu()
	{
		Session session = Boot(NewData());
		// Textures are chosen through prefs before Play, and the loading screen is still up half a
		// second in.
		PlayerPrefsManager.SetSafeString("TableTexture", "Renown");
		PlayerPrefsManager.SetSafeString("BallTexture", "Zebra");
		string loading = Do(session, "click MAIN_MENU_PLAY_BUTTON", "run 0.5", "look");
		Assert.Contains("state LOAD", loading);
		Assert.Contains("loadingImage", loading);
		string game = Do(session, "run 3", "look");
		Assert.Contains("state GAME", game);
		Assert.Contains("table table_tex_cabinet_renown ball ball_tex_zebra", game);
		// Tapping pause changes the state at once, and the menu button then goes back without
		// error records.
		Assert.Contains("state PAUSE", Do(session, "tap PauseButton"));
		string back = Do(session, "click MAIN_MENU_BUTTON", "run 3", "look");
		Assert.Contains("state MAIN_MENU", back);
		Assert.DoesNotContain("record error", back);
	}

	[Fact]
	public void AdBannerOpensItsLinkUntilTheUpgradeIsBought()
	{
		Session session = Boot(NewData());
		Do(session, "look");
		Assert.Contains("record Application.OpenURL http://ads.example.com/waves", Do(session, "click wavesBannerImage", "look"));
		// The store's purchase callback, which only a test stands in for.
		PlayerPrefs.SetInt(StoreKit.GetUpgradeString(), 1);
		// Within a tenth of a second of the flag being set, the banner is gone and the ad view is
		// hidden.
		string bought = Do(session, "run 0.1", "look");
		Assert.DoesNotContain("wavesBannerImage", bought);
		Assert.Contains("record BannerView.HideAdBanner", bought);
	}
}
