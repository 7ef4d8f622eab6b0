/*
 * Plays games through Session commands and reads back the text that look, state and prefs print.
 * Game boots a fresh data folder and presses Play, Throw turns a hole index into a swipe using
 * Camera.main, Value and Ball parse numbers from that text, and PlayOut throws until GAME_OVER.
 * The tests cover swipe and key throws by platform, camera roll, scoring with the multiplier and
 * bonus icons, end-of-game rewards, the pause menu's routes and score sharing.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// A whole game, from Play to the game-over and reward screens, through the player.
public class PlayTests
{
	public static Session Game(params string[] options)
	{
		Session session = StartTests.Boot(StartTests.NewData(), options);
		StartTests.Do(session, "click MAIN_MENU_PLAY_BUTTON", "run 3");
		return session;
	}

	// A quick full swipe from the centre, aimed at hole index.
	public static string Throw(Session session, int hole)
	{
		Camera camera = Camera.main;
		// perPixel is the world x distance one screen pixel covers at depth 0.7, measured between
		// two points one pixel apart on row 200.
		float perPixel = camera.ScreenToWorldPoint(new Vector3(321, 200, 0.7f)).x - camera.ScreenToWorldPoint(new Vector3(320, 200, 0.7f)).x;
		// The hole's x is divided by 2.25 and by perPixel and rounded to pixels; with HoleX 0.45
		// and perPixel 0.001, dx is 200 and the swipe ends at x 520.
		int dx = (int)Math.Round(Scenes.HoleX(hole) / 2.25f / perPixel);
		return session.Execute("swipe 320 200 " + (320 + dx) + " 700 0.15");
	}

	public static int Value(string output, string name)
	{
		// The last match wins, so when output holds several dumps the newest value is read; at
		// least one match must exist, and AllowThousands lets numbers printed with group
		// separators parse.
		MatchCollection all = Regex.Matches(output, name + " (-?[0-9.,]+)");
		return int.Parse(all[all.Count - 1].Groups[1].Value, NumberStyles.AllowThousands);
	}

	// The hole under a bonus icon, or -1.
	static int Icon(Session session, string kind)
	{
		// Only a single-digit hole is captured, and the name may have an underscore before 3D or
		// not.
		Match m = Regex.Match(session.Execute("look"), "icon bonus_icon_?3D_" + kind + " on hole (\\d)");
		return m.Success ? int.Parse(m.Groups[1].Value) : -1;
	}

	// Throws the balls left, one at a time, each at hole 3, until the game is over.
	public static string PlayOut(Session session)
	{
		string output = string.Empty;
		while(!output.Contains("state GAME_OVER"))
		{
			// Only the latest pass is kept, so the returned text is the one that showed GAME_OVER.
			output = session.Execute("key W") + session.Execute("run 3");
		}
		return output;
	}

	static float[] Ball(string look)
	{
		// Captures the ball's x position, its speed and the x of its direction, returned in that
		// order.
		Match m = Regex.Match(look, "ball \\((-?[0-9.]+), [-0-9.]+, [-0-9.]+\\) speed ([0-9.]+) toward \\((-?[0-9.]+),");
		return new float[] { float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture), float.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture), float.Parse(m.Groups[3].Value, CultureInfo.InvariantCulture) };
	}

	[Fact]
	public void SwipeThrowsWithItsPowerAimAndStart()
	{
		Session session = Game();
		// A 15-pixel swipe and an upward swipe both leave ballsLeft at its starting 9, so neither
		// counts as a throw.
		Assert.Contains("ballsLeft 9", session.Execute("swipe 320 200 320 215 0.15"));
		Assert.Contains("ballsLeft 9", session.Execute("swipe 320 700 320 200 0.15"));

		// A 560-pixel swipe in 0.15 seconds must give speed above 6, and a 130-pixel one over a
		// second speed below 2.
		session.Execute("swipe 320 200 320 760 0.15");
		float[] hard = Ball(session.Execute("look"));
		StartTests.Do(session, "run 3");
		session.Execute("swipe 200 200 260 330 1.0");
		float[] soft = Ball(session.Execute("look"));
		Assert.True(hard[1] > 6f && soft[1] < 2f, "hard " + hard[1] + " soft " + soft[1]);
		Assert.True(soft[0] > 0.05f, "a swipe begun left of centre starts the ball left (+x): " + soft[0]);
		Assert.True(soft[2] < 0f, "a swipe to the right aims right (-x): " + soft[2]);
	}

	[Fact]
	public void KeysThrowOnDesktopAndTouchesOnIPhone()
	{
		Session desktop = Game();
		Assert.Contains("ballsLeft 8", desktop.Execute("key W"));
		Assert.True(Ball(desktop.Execute("look"))[2] == 0f);
		StartTests.Do(desktop, "run 3", "key Q");
		Assert.True(Ball(desktop.Execute("look"))[2] > 0f);
		StartTests.Do(desktop, "run 3", "key E");
		Assert.True(Ball(desktop.Execute("look"))[2] < 0f);
		Assert.Contains("ballsLeft 5", StartTests.Do(desktop, "run 3", "key S", "key X"));

		Session phone = Game("--platform", "IPhonePlayer");
		// On IPhonePlayer the W key throws nothing, while a swipe does.
		Assert.Contains("ballsLeft 9", phone.Execute("key W"));
		Assert.Contains("ballsLeft 8", Throw(phone, 3));

		// The Game scene with its inspector's isTuning set: the keys still throw.
		Session tuning = StartTests.Boot(StartTests.NewData());
		// Builds a delegate to the non-public Scenes.Game and re-registers the scene so that
		// isTuning is set on MainGame right after the scene is built.
		Action game = (Action)Delegate.CreateDelegate(typeof(Action), typeof(Scenes).GetMethod("Game", BindingFlags.NonPublic | BindingFlags.Static));
		Runtime.RegisterScene("Game", () => { game(); GameObject.Find("Game").GetComponent<MainGame>().isTuning = true; });
		StartTests.Do(tuning, "click MAIN_MENU_PLAY_BUTTON", "run 3");
		Assert.Contains("ballsLeft 8", tuning.Execute("key W"));
		Assert.DoesNotContain("record error", tuning.Execute("look"));
	}

	[Fact]
	public void TiltAndArrowKeysRollTheCameraOnlyWhenTiltIsOn()
	{
		Session desktop = Game();
		// Before the pause menu's tilt toggle is clicked, holding RightArrow leaves roll at 0.0;
		// after it, the same hold must roll past 5.
		Assert.Contains("roll 0.0", StartTests.Do(desktop, "key RightArrow 0.5", "run 0.5", "look"));
		StartTests.Do(desktop, "tap PauseButton", "click PAUSED_TILT_TOGGLE", "click PAUSED_RESUME_BUTTON");
		string rolled = StartTests.Do(desktop, "key RightArrow 0.5", "run 0.5", "look");
		Assert.True(float.Parse(Regex.Match(rolled, "roll ([0-9.]+)").Groups[1].Value, CultureInfo.InvariantCulture) > 5f, rolled);

		Session phone = Game("--platform", "IPhonePlayer");
		StartTests.Do(phone, "tap PauseButton", "click PAUSED_TILT_TOGGLE", "click PAUSED_RESUME_BUTTON");
		string tilted = StartTests.Do(phone, "tilt 0.5 0", "run 1", "look");
		Assert.True(float.Parse(Regex.Match(tilted, "roll ([0-9.]+)").Groups[1].Value, CultureInfo.InvariantCulture) > 5f, tilted);
	}

	[Fact]
	public void HolesScoreTimesTheMultiplierAndBonusesPayOut()
	{
		Session session = Game();
		int hole = Icon(session, "multiplier");
		Throw(session, hole);
		string scored = StartTests.Do(session, "run 2.5", "look");
		// Points per hole index 0 to 6; if the multiplier icon sat on hole 2, the throw would
		// score 30 doubled to 60, shown as "60".
		int points = new int[] { 10, 20, 30, 40, 50, 100, 100 }[hole];
		Assert.Contains("multiplier 2", scored);
		Assert.Equal(points * 2, Value(scored, "score"));
		Assert.Contains("text Score \"" + (points * 2).ToString("N0") + "\"", scored);
		Assert.Contains("text Multiplier \"x2\"", scored);

		int tickets = Icon(session, "tickets");
		Throw(session, tickets);
		Assert.Equal(10, Value(StartTests.Do(session, "run 0.4", "look"), "gameTickets"));
		Assert.Contains("hud EXTRA_TICKETS", session.Execute("look"));
		StartTests.Do(session, "run 2");

		int balls;
		while((balls = Icon(session, "balls")) < 0)
		{
			session.Execute("run 1");
		}
		Throw(session, balls);
		// Nine balls less three throws would be 6, so ballsLeft 7 means the balls icon returned
		// one.
		Assert.Contains("ballsLeft 7", StartTests.Do(session, "run 2.5"));
		Assert.Contains("hud OnFireText", StartTests.Do(session, "run 0.4", "look"));

		bool slow = false;
		string output = string.Empty;
		while(!output.Contains("GAME_OVER"))
		{
			// Throws at hole 6 while balls remain; with one ball left it samples every 0.05
			// seconds for 1.5 seconds, looking for a timeScale starting 0.
			int left = Value(session.Execute("state"), "ballsLeft");
			if(left > 0)
			{
				Throw(session, 6);
			}
			for(int i = 0; left == 1 && i < 30; i++)
			{
				string look = StartTests.Do(session, "run 0.05", "look");
				slow |= look.Contains("timeScale 0.");
				output += look;
			}
			output += StartTests.Do(session, "run 3", "look");
		}
		Assert.True(slow, "slow motion when the last ball leaves the ramp");
		Assert.Contains(".First_Fire\n", output);
		Assert.Contains("record GameCenter.SubmitScore " + Value(output, "score"), output);
	}

	[Fact]
	public void PerfectGameOfHundredsPlaysItsBonus()
	{
		Session session = Game();
		string output = string.Empty;
		while(!output.Contains("GAME_OVER"))
		{
			// Every ball goes at hole 6, worth 100 by the table in the test above.
			output = Throw(session, 6) + session.Execute("run 3");
		}
		Assert.Contains(".Perfect_100\n", session.Execute("look"));
	}

	[Fact]
	public void GameEndPaysTicketsAndShowsTheRewardThenTheGameOverScreen()
	{
		Session session = Game();
		PlayOut(session);
		string reward = StartTests.Do(session, "run 1", "look");
		int score = Value(reward, "score");
		int tickets = Value(reward, "gameTickets");
		// Score tickets are score * 125 / 10000 in integer arithmetic, so 2,000 points give 25;
		// whatever is above that must be a multiple of 10.
		int bonusTickets = tickets - score * 125 / 10000;
		Assert.Contains("state GAME_OVER_REWARD", reward);
		Assert.True(bonusTickets >= 0 && bonusTickets % 10 == 0, "score tickets " + score * 125 / 10000 + " of " + tickets);
		Assert.Equal(tickets, Value(reward, "tickets"));
		Assert.Equal(1, Value(reward, "gamesPlayed"));
		Assert.Equal(score, Value(reward, "highScore"));
		Assert.Contains("text GamesPlayedData \"1\"", reward);
		Assert.Contains("text NextLevelData \"10\"", reward);

		// From the reward screen PAUSED_RESUME_BUTTON leads on to the game-over screen, where the
		// same score and tickets appear.
		string over = StartTests.Do(session, "click PAUSED_RESUME_BUTTON", "run 0.1", "look");
		Assert.Contains("text HighScoreData \"" + score.ToString("N0") + "\"", over);
		Assert.Contains("text TicketsData \"+" + tickets + "\"", over);
		Assert.Contains("text TotalTicketsData \"" + tickets + "\"", over);

		// Restart starts a second game from score 0; its end must bring gamesPlayed to 2.
		string again = StartTests.Do(session, "click PAUSED_RESTART_BUTTON", "run 3");
		Assert.Contains("state GAME", again);
		Assert.Contains("score 0 ", again);
		string second = PlayOut(session) + StartTests.Do(session, "run 0.1", "look");
		Assert.Contains("state GAME_OVER ", second);
		Assert.Equal(2, Value(second, "gamesPlayed"));
		Assert.Contains("state MAIN_MENU", StartTests.Do(session, "click MAIN_MENU_BUTTON", "run 3"));
	}

	[Fact]
	public void PauseFreezesTimeKeepsItsTogglesAndLeadsOut()
	{
		Session session = Game();
		string paused = StartTests.Do(session, "tap PauseButton", "run 1");
		Assert.Contains("state PAUSE", paused);
		// The time value printed while paused must still be printed unchanged after another
		// second.
		string frozen = Regex.Match(paused, "time [0-9.]+").Value;
		Assert.Contains(frozen, StartTests.Do(session, "run 1"));
		// Each toggle shows in prefs straight after its click: audio goes to disabled, tilt to
		// enabled.
		StartTests.Do(session, "click PAUSED_AUDIO_TOGGLE", "click PAUSED_TILT_TOGGLE");
		string prefs = session.Execute("prefs");
		Assert.Contains("pref AudioDisabled = 1", prefs);
		Assert.Contains("pref TiltDisabled = 0", prefs);
		Assert.Contains("state GAME ", StartTests.Do(session, "click PAUSED_RESUME_BUTTON", "run 0.5"));

		session.Execute("key W");
		// A throw then restart puts ballsLeft back to 9; the tickets and store buttons lead to
		// PRIZES and SHOP, each followed by a new game from the main menu.
		Assert.Contains("ballsLeft 9", StartTests.Do(session, "tap PauseButton", "click PAUSED_RESTART_BUTTON", "run 3"));
		Assert.Contains("state PRIZES", StartTests.Do(session, "tap PauseButton", "click PAUSED_TICKETS_BUTTON", "run 3"));
		StartTests.Do(session, "click MAIN_MENU_BUTTON", "click MAIN_MENU_PLAY_BUTTON", "run 3");
		Assert.Contains("state SHOP", StartTests.Do(session, "tap PauseButton", "click PAUSED_STORE_BUTTON", "run 3"));
		StartTests.Do(session, "click MAIN_MENU_BUTTON", "click MAIN_MENU_PLAY_BUTTON", "run 3");

		string xp = StartTests.Do(session, "tap XpButton", "run 0.1", "look");
		Assert.Contains("state GP_MENU", xp);
		Assert.Contains("text GamesPlayedData \"0\"", xp);
		Assert.Contains("text NextLevelData \"1\"", xp);
		Assert.Contains("ball_redwhite", xp);
		Assert.Contains("state GAME ", StartTests.Do(session, "click PAUSED_RESUME_BUTTON", "run 0.1"));
	}

	[Fact]
	public void GameOverSharesOnFacebookAndTwitterOnceSignedIn()
	{
		Session session = Game();
		PlayOut(session);
		StartTests.Do(session, "click PAUSED_RESUME_BUTTON", "run 0.1", "look");
		string score = Value(session.Execute("state"), "score").ToString("N0");
		// The first taps log in and then post; the second taps post with no login.
		string first = StartTests.Do(session, "click facebookImage", "click twitterImage", "run 0.1", "look");
		Assert.Contains("record Facebook.LoginFacebook", first);
		Assert.Contains("record Facebook.PostToWall \"" + score + "\"", first);
		Assert.Contains("record Twitter.LoginTwitter", first);
		Assert.Contains("record Twitter.SendTwitter \"Can you beat my score of " + score + " points", first);
		string again = StartTests.Do(session, "click facebookImage", "click twitterImage", "look");
		Assert.DoesNotContain("Login", again);
		Assert.Contains("record Facebook.PostToWall", again);
		Assert.Contains("record Twitter.SendTwitter", again);

		// On WindowsWebPlayer sharing goes through Application.ExternalCall, which the stub
		// records, and no twitter image is shown.
		Session web = Game("--platform", "WindowsWebPlayer");
		string output = string.Empty;
		while(!output.Contains("state GAME_OVER"))
		{
			output = Throw(web, 3) + web.Execute("run 3");
		}
		string shared = StartTests.Do(web, "click PAUSED_RESUME_BUTTON", "run 0.1", "click facebookImage", "look");
		Assert.Contains("record Application.ExternalCall AddScore " + Value(shared, "score"), shared);
		Assert.Contains("record Application.ExternalCall PostFacebook Can you beat my score of", shared);
		Assert.DoesNotContain("twitterImage", shared);
	}
}
