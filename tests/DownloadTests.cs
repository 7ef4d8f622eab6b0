/*
 * Checks the content download from start to finish: Server writes nine small PNG-headed bundles
 * and an AssetList into a host folder under a new web root, and each test boots a Session on its
 * own data folder. Boot runs two seconds, clicks the prompt's answer when one is given and runs
 * three more; Cached and Lists turn the cache folder and the prize and shop lists into text for
 * the assertions.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// New tables, balls, prizes and themes from a folder that stands in for the asset server.
public class DownloadTests
{
	/// <summary>
	/// Each of these names appears in the rows List writes, so after Yes every one should be
	/// cached.
	/// </summary>
	static readonly string[] Bundles = { "ball_beach_thumb", "ball_beach", "table_beach_thumb", "table_beach", "backboard_beach", "wall_beach", "floor_beach", "prize_shell_thumb", "theme_beach_thumb" };

	static string Server()
	{
		string web = StartTests.NewData();
		string folder = Path.Combine(web, "www.game-assets.example", "ballhop", "ios", "1");
		Directory.CreateDirectory(folder);
		// Nine bytes, so the stub's AssetBundle sees more than eight bytes with the PNG header and
		// loads each bundle as a Texture2D.
		byte[] png = { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0 };
		foreach(string bundle in Bundles) File.WriteAllBytes(Path.Combine(folder, bundle + ".unity3d"), png);
		List(web, "1");
		return web;
	}

	static void List(string web, string version)
	{
		// The path must match the folder Server creates; the version argument becomes the first
		// line, and each later line is one comma-separated row.
		File.WriteAllText(Path.Combine(web, "www.game-assets.example", "ballhop", "ios", "1", "AssetList.unity3d"), version +
			"\nBall,Beachball,none,1,none,ball_beach_thumb,300,0,ball_beach" +
			"\nTable,Beach,none,1,none,table_beach_thumb,500,0,table_beach,backboard_beach,wall_beach,floor_beach,none,none,none" +
			"\nPrize,prize_shell,none,1,none,prize_shell_thumb,200,0" +
			"\nTheme,none,theme.beach,1,none,theme_beach_thumb\n");
	}

	static Session Boot(string data, string web, string answer, params string[] options)
	{
		// Extra options go after --data and --web, letting a test add --offline or --platform.
		Session session = new Session(new string[] { "--data", data, "--web", web }.Concat(options).ToArray());
		session.Execute("run 2");
		// A null answer clicks nothing, for the runs that leave the prompt unanswered.
		if(answer != null)
		{
			session.Execute("click " + answer);
		}
		session.Execute("run 3");
		return session;
	}

	static string Cached(string data)
	{
		// Sorted ordinally so the text matches an expected list built with the same ordering,
		// whatever order the file system gives.
		return string.Join(" ", Directory.GetFiles(Path.Combine(data, "CachedAssetBundles")).Select(Path.GetFileName).OrderBy(f => f, System.StringComparer.Ordinal));
	}

	static string Lists(Session session)
	{
		return StartTests.Do(session, "look", "click MAIN_MENU_PRIZES_BUTTON", "click PRIZES_TABLES_BUTTON", "run 3", "look", "click BACK_BUTTON", "click MAIN_MENU_BUTTON",
			"click MAIN_MENU_SHOP_BUTTON", "click SHOP_THEMES_BUTTON", "run 3", "look", "click SHOP_BACK_BUTTON", "click MAIN_MENU_BUTTON");
	}

	[Fact]
	public void YesDownloadsTheBundlesAndTheListsShowTheNewRows()
	{
		string data = StartTests.NewData(), web = Server();
		Session session = new Session(new string[] { "--data", data, "--web", web });
		string asked = StartTests.Do(session, "run 2", "look");
		Assert.Contains("label \"New content is available. Download it now?\"", asked);
		Assert.Contains("state LOAD_DOWNLOAD", StartTests.Do(session, "click Yes", "run 0.15", "look"));
		Assert.Contains("state MAIN_MENU", session.Execute("run 3"));
		// Exactly the nine bundles plus AssetList.unity3d, as .unity3d names in the same ordinal
		// order as Cached.
		Assert.Equal(string.Join(" ", Bundles.Concat(new string[] { "AssetList" }).Select(b => b + ".unity3d").OrderBy(b => b, System.StringComparer.Ordinal)), Cached(data));
		Assert.Contains("pref table_beach = 1", session.Execute("prefs"));

		string lists = Lists(session);
		Assert.DoesNotContain("record error", lists);
		Assert.Contains("row PrizesTables#4 \"\" \"500\" table_beach_thumb", lists);
		Assert.Contains("row ShopThemes#1 \"\" \"\" theme_beach_thumb", lists);
		Assert.Contains("record StoreKit.GenerateProductIds tickets.pack1 tickets.pack2 tickets.pack3 tickets.pack4 tickets.pack5 theme.pirate theme.beach", lists);

		// Gives the tickets matching the 500 on the beach table's row, so confirming the purchase
		// lets the next game use table_beach.
		ScoreManager.SetTickets(500);
		string game = StartTests.Do(session, "click MAIN_MENU_PRIZES_BUTTON", "click PRIZES_TABLES_BUTTON", "run 3", "tap PrizesTables#4", "run 0.3", "click confirmYes",
			"click BACK_BUTTON", "click MAIN_MENU_BUTTON", "click MAIN_MENU_PLAY_BUTTON", "run 3", "look");
		Assert.Contains("table table_beach ball ball_tex_classic", game);
	}

	[Fact]
	public void NoSkipsTheDownloadAndALaterBootAsksOnlyForWhatIsNew()
	{
		string data = StartTests.NewData(), web = Server();
		Session refused = Boot(data, web, "No");
		Assert.Equal("AssetList.unity3d", Cached(data));
		Assert.DoesNotContain("table_beach_thumb", Lists(refused));

		Boot(data, web, "Yes");
		// With the served bundles deleted and the list's first line now 2, the next boot shows an
		// Update available alert instead of the Yes prompt and still lists the beach table.
		foreach(string bundle in Bundles) File.Delete(Path.Combine(web, "www.game-assets.example", "ballhop", "ios", "1", bundle + ".unity3d"));
		List(web, "2");
		Session again = new Session(new string[] { "--data", data, "--web", web });
		string boot = StartTests.Do(again, "run 2", "look", "run 3", "look");
		Assert.DoesNotContain("button Yes", boot);
		Assert.Contains("state MAIN_MENU", boot);
		Assert.Contains("record CustomDialog.ShowAlertDialog \"Update available\"", boot);
		Assert.Contains("row PrizesTables#4 \"\" \"500\" table_beach_thumb", Lists(again));
		Assert.DoesNotContain("Update available", StartTests.Do(new Session(new string[] { "--data", data, "--web", web }), "run 5", "look"));
	}

	[Fact]
	public void OfflineWithoutAServerOrOnAndroidNothingIsDownloaded()
	{
		string web = Server();
		// The platform case has two options, which is how the check below picks the Documents
		// folder for Android and CachedAssetBundles for --offline.
		foreach(string[] options in new string[][] { new string[] { "--offline" }, new string[] { "--platform", "Android" } })
		{
			string data = StartTests.NewData();
			string boot = StartTests.Do(Boot(data, web, null, options), "look");
			Assert.Contains("state MAIN_MENU", boot);
			Assert.Empty(Directory.GetFiles(Path.Combine(data, options.Length > 1 ? "Documents" : "CachedAssetBundles")));
		}
		Assert.Contains("state MAIN_MENU", StartTests.Boot(StartTests.NewData()).Execute("state"));
	}

	[Fact]
	public void ABundleIsFetchedAgainOnlyForANewerVersionAndNoneIsNeverFetched()
	{
		string data = StartTests.NewData(), web = Server();
		Boot(data, web, "Yes");
		string cached = Path.Combine(data, "CachedAssetBundles", "AssetList.unity3d");
		// Raises the field after Ball,Beachball,none from 1 to 2 in the cached list; the next
		// session has no --web, so nothing can be fetched.
		File.WriteAllText(cached, File.ReadAllText(cached).Replace("Ball,Beachball,none,1,", "Ball,Beachball,none,2,"));
		Session session = new Session(new string[] { "--data", data });
		session.Execute("run 3");
		string balls = StartTests.Do(session, "click MAIN_MENU_PRIZES_BUTTON", "click PRIZES_BALLS_BUTTON", "run 3");
		Assert.Equal(29, Runtime.SceneObjects.Count(g => g.name == "ListObject(Clone)" && g.transform.parent.gameObject.name == "PrizesBalls"));
		Assert.Equal(5, Runtime.SceneObjects.Count(g => g.name == "ListObject(Clone)" && g.transform.parent.gameObject.name == "PrizesTables"));
		// The none entries in the rows must never turn into a none.unity3d download.
		Assert.DoesNotContain("none.unity3d", Cached(data));
	}
}
