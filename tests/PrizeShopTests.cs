/*
 * Drives the prize and shop screens through a booted session, typing the commands a player's input
 * would, and checks the text each command prints. Menu starts a session on a new data folder and
 * prints the main menu; List opens the prize screen, picks a category and waits three seconds for
 * its rows. Ticket counts, owned prizes, games played and purchase flags are set directly in the
 * static score and prefs stores, and the tests leave and reopen a list after changing them.
 * Outputs are matched as substrings, so each assertion checks one printed line or fragment.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// Redeeming tickets for tables, balls and prizes, and the shop on a store that answers unpaid.
public class PrizeShopTests
{
	/// <summary>
	/// Boots on a new data folder and prints the screen once, discarding that output; options pass
	/// straight through to the boot arguments, as in the offline and platform cases.
	/// </summary>
	static Session Menu(params string[] options)
	{
		Session session = StartTests.Boot(StartTests.NewData(), options);
		session.Execute("look");
		return session;
	}

	/// <summary>
	/// Returns only what these four commands print; the three-second run lets the list settle
	/// before look describes its rows.
	/// </summary>
	static string List(Session session, string button)
	{
		return StartTests.Do(session, "click MAIN_MENU_PRIZES_BUTTON", "click " + button, "run 3", "look");
	}

	[Fact]
	public void RedeemingABallTakesTheTicketsSelectsItAndTheNextGameUsesIt()
	{
		Session session = Menu();
		// With 2000 tickets the bling ball, priced 1,575, is affordable: declining must leave the
		// count at 2000, and accepting leaves 2000 - 1575 = 425.
		ScoreManager.SetTickets(2000);
		List(session, "PRIZES_BALLS_BUTTON");
		string no = StartTests.Do(session, "tap PrizesBalls#1", "run 0.3", "click confirmNo", "run 0.3", "look");
		Assert.Contains("tickets 2000", no);
		Assert.Contains("row PrizesBalls#1 \"\" \"1,575\"", no);
		string yes = StartTests.Do(session, "tap PrizesBalls#1", "run 0.3", "click confirmYes", "run 0.3", "look", "prefs");
		Assert.Contains("tickets 425", yes);
		Assert.Contains("row PrizesBalls#1 \"\" \"Selected\" ball_bling selected", yes);
		// Selecting the new ball moves the previously selected first row back to Owned.
		Assert.Contains("row PrizesBalls#0 \"\" \"Owned\"", yes);
		// The purchase is stored both as an ownership pref and as the chosen ball texture, and the
		// next game then loads ball_tex_bling.
		Assert.Contains("pref Ball-Bling = 1", yes);
		Assert.Contains("pref BallTexture = Bling", yes);
		string game = StartTests.Do(session, "click BACK_BUTTON", "click MAIN_MENU_BUTTON", "click MAIN_MENU_PLAY_BUTTON", "run 3", "look");
		Assert.Contains("ball ball_tex_bling", game);
	}

	[Fact]
	public void RowsThatCannotBeRedeemedShowTheirThumbnailOrLeadToTheShop()
	{
		Session session = Menu();
		// 500 tickets is below the bling price, so tapping that row shows a greyed large thumbnail
		// with a 0.5 tint and no confirm button.
		ScoreManager.SetTickets(500);
		List(session, "PRIZES_BALLS_BUTTON");
		string grey = StartTests.Do(session, "tap PrizesBalls#1", "run 0.3", "look");
		Assert.Contains("guitexture ThumbnailLarge (120,280,400,400) ball_bling RGBA(0.50, 0.50, 0.50, 1.00)", grey);
		Assert.DoesNotContain("confirmYes", grey);
		// Tapping the thumbnail closes it; a row locked by games played also opens only a preview.
		Assert.Contains("guitexture ThumbnailLarge (120,280,400,400) ball_eyeball", StartTests.Do(session, "tap ThumbnailLarge", "run 0.3", "tap PrizesBalls#3", "run 0.3", "look"));
		Assert.DoesNotContain("ThumbnailLarge", StartTests.Do(session, "tap ThumbnailLarge", "run 0.3", "look"));
		// Row 12 is not redeemable here; tapping it switches to the upgrade shop page.
		Assert.Contains("state SHOP_UPGRADE", StartTests.Do(session, "tap PrizesBalls#12", "run 0.1"));

		StartTests.Do(session, "click SHOP_BACK_BUTTON", "click MAIN_MENU_BUTTON");
		// Marks the pink candy prize owned before the list is built.
		PlayerPrefsManager.SetSafeInt("Prize-prize_candy_cottoncandy_pink", 1);
		List(session, "PRIZES_PRIZES_BUTTON");
		// An owned prize previews at full white tint, unlike the greyed unaffordable ball.
		Assert.Contains("guitexture ThumbnailLarge (120,280,400,400) prize_candy_cottoncandy_pink RGBA(1.00, 1.00, 1.00, 1.00)", StartTests.Do(session, "tap PrizesPrizes#1", "run 0.3", "look"));
		StartTests.Do(session, "tap ThumbnailLarge", "run 0.3", "click BACK_BUTTON", "click MAIN_MENU_BUTTON");
		List(session, "PRIZES_TABLES_BUTTON");
		// A table row locked by a theme sends the player to the themes shop page.
		Assert.Contains("state SHOP_THEMES", StartTests.Do(session, "tap PrizesTables#3", "run 0.1"));
	}

	[Fact]
	public void ASwipeScrollsALongListAndItSpringsBack()
	{
		Session session = Menu();
		string top = List(session, "PRIZES_PRIZES_BUTTON");
		Assert.DoesNotContain("row PrizesPrizes#8 ", top);
		// Drags that begin on a row scroll the list and open nothing.
		string scrolled = StartTests.Do(session, "swipe 320 279 320 879 0.3", "run 1", "look");
		Assert.Contains("row PrizesPrizes#8 ", scrolled);
		Assert.DoesNotContain("row PrizesPrizes#0 ", scrolled);
		Assert.DoesNotContain("ThumbnailLarge", scrolled);
		// Two fast drags the other way overshoot the top; after two seconds the list has sprung
		// back and row 0 sits at 320,711 with its locked label.
		string back = StartTests.Do(session, "swipe 320 800 320 100 0.2", "swipe 320 800 320 100 0.2", "run 2", "look");
		Assert.Contains("row PrizesPrizes#0 \"\" \"Locked: 1000 games\" prize_candy_cottoncandy_blue locked at 320,711", back);
	}

	[Fact]
	public void OwningAPrizeSetUnlocksItsAchievement()
	{
		Session session = Menu();
		ScoreManager.SetTickets(2000);
		// Owning this one glasses prize is not enough; the achievement appears only after row 8 is
		// redeemed as well.
		PlayerPrefsManager.SetSafeInt("Prize-prize_eyewear_3Dglasses_white", 1);
		List(session, "PRIZES_PRIZES_BUTTON");
		Assert.DoesNotContain("Prize_Glasses", session.Execute("look"));
		string owned = StartTests.Do(session, "swipe 630 200 630 520 0.3", "run 1", "tap PrizesPrizes#8", "run 0.3", "click confirmYes", "look");
		// Row 8 costs 750, so 2000 - 750 = 1250 remain.
		Assert.Contains("tickets 1250", owned);
		Assert.Contains(".Prize_Glasses\n", owned);
	}

	[Fact]
	public void ShopPagesAskTheStoreWhichCreditsNothing()
	{
		Session session = Menu();
		// Taps one product on each of the four pages; each tap is recorded as a store purchase by
		// product id, yet the ticket count stays 0 because the store reports no success.
		string pages = StartTests.Do(session, "click MAIN_MENU_SHOP_BUTTON", "click SHOP_UPGRADE_BUTTON", "run 3", "tap ShopUpgrade#0",
			"click SHOP_BACK_BUTTON", "click SHOP_TICKETS_BUTTON", "run 0.5", "tap ShopTickets#4",
			"click SHOP_BACK_BUTTON", "click SHOP_THEMES_BUTTON", "run 0.5", "tap ShopThemes#0",
			"click SHOP_BACK_BUTTON", "click SHOP_TIMESAVER_BUTTON", "run 0.5", "tap ShopTimeSaver#0", "run 1", "look");
		Assert.Contains("record StoreKit.Purchase upgrade\n", pages);
		Assert.Contains("record StoreKit.Purchase tickets.pack5\n", pages);
		Assert.Contains("record StoreKit.Purchase theme.pirate\n", pages);
		Assert.Contains("record StoreKit.Purchase timesaver\n", pages);
		Assert.Contains("tickets 0 ", pages);

		// The store's callback for a bought pack, which only a test stands in for.
		PlayerPrefsManager.SetSafeInt("tickets.pack3", 1);
		string credited = StartTests.Do(session, "run 1", "prefs");
		// Within one second the pack flag becomes 25000 tickets and is cleared to 0, so the flag
		// is consumed rather than left set.
		Assert.Contains("tickets 25000 ", credited);
		Assert.Contains("pref tickets.pack3 = 0", credited);

		Session offline = Menu("--offline");
		// Offline, each of the four page buttons raises the same alert and the screen stays on the
		// shop hub; the regex count checks all four, which Contains could not.
		string alerts = StartTests.Do(offline, "click MAIN_MENU_SHOP_BUTTON", "click SHOP_UPGRADE_BUTTON", "click SHOP_TICKETS_BUTTON", "click SHOP_THEMES_BUTTON", "click SHOP_TIMESAVER_BUTTON", "look");
		Assert.Contains("state SHOP ", alerts);
		Assert.Equal(4, Regex.Matches(alerts, "record CustomDialog.ShowAlertDialog \"Not Connected!\"").Count);

		// On the web player the shop button never leaves the main menu and hands off to the page's
		// not-available popup.
		Session web = Menu("--platform", "WindowsWebPlayer");
		string web1 = StartTests.Do(web, "click MAIN_MENU_SHOP_BUTTON", "look");
		Assert.Contains("state MAIN_MENU", web1);
		Assert.Contains("record Application.ExternalCall NotAvailablePopup", web1);
	}

	[Fact]
	public void AndroidBackKeyLeadsBackFromEveryScreen()
	{
		// Escape goes one level up each time: page to hub, hub to main menu, and at the main menu
		// it quits the application.
		Session session = Menu("--platform", "Android");
		Assert.Contains("state SHOP ", StartTests.Do(session, "click MAIN_MENU_SHOP_BUTTON", "click SHOP_TICKETS_BUTTON", "run 3", "key Escape"));
		Assert.Contains("state MAIN_MENU", session.Execute("key Escape"));
		Assert.Contains("state PRIZES ", StartTests.Do(session, "click MAIN_MENU_PRIZES_BUTTON", "click PRIZES_TABLES_BUTTON", "run 1", "key Escape"));
		Assert.Contains("state MAIN_MENU", session.Execute("key Escape"));
		Assert.Contains("record Application.Quit", StartTests.Do(session, "key Escape", "look"));
	}

	[Fact]
	public void RowLocksFollowGamesPlayedThemesAndTheTimeSaver()
	{
		Session session = Menu();
		// With 3750 games and 600 tickets, row 2 shows its price of 650 because it is unlocked but
		// unaffordable, while row 3 stays locked until 5500 games.
		PlayerPrefsManager.SetSafeInt("GamesPlayed", 3750);
		ScoreManager.SetTickets(600);
		string balls = List(session, "PRIZES_BALLS_BUTTON");
		Assert.Contains("row PrizesBalls#2 \"\" \"650\" ball_8ball at", balls);
		Assert.Contains("row PrizesBalls#3 \"\" \"Locked: 5500 games\" ball_eyeball locked", balls);
		// A short drag brings row 5 into view; it is owned from the start.
		string more = StartTests.Do(session, "swipe 630 200 630 390 0.3", "run 1", "look");
		Assert.Contains("row PrizesBalls#5 \"\" \"Owned\" ball_bowling at", more);

		// With the time saver flag and the first theme flag set, rows 2 and 3 read Owned, and the
		// pirate table, locked by theme at boot, reads Owned too.
		PlayerPrefsManager.SetSafeInt(StoreKit.GetTimeSaverString(), 1);
		PlayerPrefsManager.SetSafeInt((string)StoreKit.GetThemesStrings()[0], 1);
		StartTests.Do(session, "click BACK_BUTTON", "click MAIN_MENU_BUTTON");
		string saved = List(session, "PRIZES_BALLS_BUTTON");
		Assert.Contains("row PrizesBalls#3 \"\" \"Owned\" ball_eyeball at", saved);
		Assert.Contains("row PrizesBalls#2 \"\" \"Owned\" ball_8ball at", saved);
		StartTests.Do(session, "click BACK_BUTTON", "click MAIN_MENU_BUTTON");
		Assert.Contains("row PrizesTables#3 \"\" \"Owned\" thumbnail_theme_pirate at", List(session, "PRIZES_TABLES_BUTTON"));
	}
}
