/*
 * Checks the score, reward, layout and interpolation rules by calling their classes directly, and
 * uses PlayTests.Game to set up a game for the throw and hole rules. NewScoreManager resets the
 * runtime and builds the scoreboard and score manager objects that the score calls write to. The
 * tests share static runtime state such as screen size, prefs and scene objects, so the assembly
 * attribute turns off parallel runs, and the layout test restores the 640x960 screen when done.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The rules the jobs rest on: scoring, milestones, screen scaling, clamped interpolation.
public class RuleTests
{
	/// <summary>
	/// Takes level and ticket pairs, so (1, 25, 3, 50) makes two levels; a trailing odd value is
	/// dropped by the integer halving. The Score and Multiplier texts are built under Scoreboard so
	/// the tests can read what the manager writes there.
	/// </summary>
	static ScoreManager NewScoreManager(params int[] levelsAndTickets)
	{
		Runtime.prefsFile = null;
		Runtime.Reset();
		GameObject board = new GameObject("Scoreboard");
		new GameObject("Score").AddComponent<GUIText>().transform.parent = board.transform;
		new GameObject("Multiplier").AddComponent<GUIText>().transform.parent = board.transform;
		board.AddComponent<Scoreboard>();
		ScoreManager manager = new GameObject("GameEngine").AddComponent<ScoreManager>();
		manager.gamesPlayedLevels = new ScoreManager.GamesPlayedLevel[levelsAndTickets.Length / 2];
		for(int i = 0; i < manager.gamesPlayedLevels.Length; i++)
		{
			manager.gamesPlayedLevels[i] = new ScoreManager.GamesPlayedLevel();
			manager.gamesPlayedLevels[i].level = levelsAndTickets[2 * i];
			manager.gamesPlayedLevels[i].ticketBonus = levelsAndTickets[2 * i + 1];
		}
		return manager;
	}

	[Fact]
	public void AddScoreMultipliesKeepsTheHighScoreAndShowsItOnTheScoreboard()
	{
		ScoreManager manager = NewScoreManager();
		// The multiplier starts at 1, so 10 + 2 x 10 = 30, and adding 0 changes nothing.
		manager.AddScore(10);
		ScoreManager.AddMultiplier();
		manager.AddScore(10);
		manager.AddScore(0);
		Assert.Equal(30, ScoreManager.GetScore());
		Assert.Equal(30, ScoreManager.GetHighScore());
		Assert.Equal("30", GameObject.Find("Score").guiText.text);
		Assert.Equal("x2", GameObject.Find("Multiplier").guiText.text);

		// Resetting clears the score but not the high score: the score is 20 now, while 30 is
		// kept.
		ScoreManager.ResetScore();
		manager.AddScore(20);
		Assert.Equal(20, ScoreManager.GetScore());
		Assert.Equal(30, ScoreManager.GetHighScore());
	}

	[Fact]
	public void MultiplierStopsAtNine()
	{
		NewScoreManager();
		// Twelve calls push past nine, but the multiplier holds at 9.
		for(int i = 0; i < 12; i++) ScoreManager.AddMultiplier();
		Assert.Equal(9, ScoreManager.GetMultiplier());
	}

	[Fact]
	public void AddGamesPlayedPaysTheTicketsOfTheLevelItReaches()
	{
		// Games 1 and 3 are milestones: game 1 pays 25, game 2 pays nothing, and game 3 adds 50
		// for a total of 75.
		ScoreManager manager = NewScoreManager(1, 25, 3, 50);
		manager.AddGamesPlayed();
		Assert.Equal(25, ScoreManager.GetTickets());
		manager.AddGamesPlayed();
		Assert.Equal(25, ScoreManager.GetTickets());
		manager.AddGamesPlayed();
		Assert.Equal(3, ScoreManager.GetGamesPlayed());
		Assert.Equal(75, ScoreManager.GetTickets());
	}

	[Fact]
	public void NextRewardWrapsPastTheTopLevelSkipsPrizesOnReplaysAndKeepsItsList()
	{
		NewScoreManager();
		ScoreManager.ResetRewardInfo();
		// Level 20 is marked as a prize; from 5 games the next reward is at 10.
		ScoreManager.SetRewardInfo(20, "prize", 0);
		PlayerPrefsManager.SetSafeInt("GamesPlayed", 5);
		Assert.Equal(10, ScoreManager.GetNextReward().gamesPlayedLevel);

		// 9765 is 15 past 9750, and the answer is 9800 with 50 tickets, so the prize level 20
		// (9770) is not offered again; asking again at 45 still finds level 50 in the list.
		PlayerPrefsManager.SetSafeInt("GamesPlayed", 9750 + 15);
		ScoreManager.RewardInfo next = ScoreManager.GetNextReward();
		Assert.Equal(9750 + 50, next.gamesPlayedLevel);
		Assert.Equal(50, next.ticketBonus);
		PlayerPrefsManager.SetSafeInt("GamesPlayed", 45);
		Assert.Equal(50, ScoreManager.GetNextReward().gamesPlayedLevel);
	}

	[Fact]
	public void LayoutScalesFromTheAuthored640x960()
	{
		Runtime.screenWidth = 320;
		Runtime.screenHeight = 480;
		// 320 is half the authored 640, so every rect field is halved.
		Assert.Equal(0.5f, GameFlow.GetGuiXScale());
		Rect r = GameFlow.GetScaledRect(new Rect(100, 200, 60, 40));
		Assert.Equal(new Rect(50, 100, 30, 20), r);
		Assert.True(GameFlow.Is320x480());
		Assert.False(GameFlow.Is480x854());

		Runtime.screenWidth = 768;
		Runtime.screenHeight = 1024;
		Assert.True(GameFlow.GetGuiXScale() > 1f);
		// The background rect scales x and y separately: 768 / 640 = 1.2 for the width, and 1024 /
		// 960 for y and height, so 960 becomes 1024 and 96 becomes 102.4.
		Rect b = GameFlow.GetScaledBackgroundRect(new Rect(0, 960, 640, 96));
		Assert.Equal(1024f, b.y, 3);
		Assert.Equal(768f, b.width, 3);
		Assert.Equal(102.4f, b.height, 3);
		Assert.False(GameFlow.Is320x480());

		Runtime.screenWidth = 480;
		Runtime.screenHeight = 854;
		Assert.True(GameFlow.Is480x854());
		// Restores the authored size for the tests that follow.
		Runtime.screenWidth = 640;
		Runtime.screenHeight = 960;
	}

	[Fact]
	public void InterpolationClampsItsStep()
	{
		// The step is clamped to 0..1: 3.5 gives the end value, -1 gives the start, and 0.5 gives
		// the midpoint 3.
		Assert.Equal(1f, MathS.Lerp(0f, 1f, 3.5f));
		Assert.Equal(2f, MathS.Lerp(2f, 4f, -1f));
		Assert.Equal(3f, MathS.Lerp(2f, 4f, 0.5f));
		Color c = MathS.ColorLerp(Color.white, Color.clear, 2f);
		Assert.Equal(0f, c.a);
	}

	/// <summary>
	/// Throws if no object has that name, since GameObject.Find then returns null.
	/// </summary>
	static T Find<T>(string name) where T : Component
	{
		return (T)GameObject.Find(name).GetComponent(typeof(T));
	}

	static Ball Launch(float power)
	{
		// Resets the start position and launches, then returns the first active ball in the scene,
		// or null if none is active.
		BallManager balls = Find<BallManager>("BallManager");
		balls.SetBallStartPosition(0f);
		balls.LaunchNextBall(0f, power);
		foreach(GameObject go in Runtime.SceneObjects)
		{
			Ball ball = (Ball)go.GetComponent(typeof(Ball));
			if(ball != null && ball.IsActive()) return ball;
		}
		return null;
	}

	[Fact]
	public void ThrowPowerIsClampedBetweenAFifthAndFull()
	{
		PlayTests.Game();
		// Power 5 is held to full, giving speed 8; power 0 is raised to a fifth, giving 8 / 5 =
		// 1.6.
		Assert.Equal(8f, Launch(5f).rigidbody.velocity.magnitude, 3);
		Runtime.Run(3f);
		Assert.Equal(1.6f, Launch(0f).rigidbody.velocity.magnitude, 3);
	}

	[Fact]
	public void AHoleScoresAnActiveBallOnceAndTheGutterScoresNothing()
	{
		PlayTests.Game();
		Table table = Find<Table>("Table");
		Ball ball = Launch(1f);
		// The -1 call takes the ball out of play without points; the second call, worth 40, finds
		// the ball inactive and adds nothing, and one ball used leaves 8.
		table.BallInHole(ball, -1, 0);
		table.BallInHole(ball, 3, 40);
		Assert.Equal(0, ScoreManager.GetScore());
		Assert.False(ball.IsActive());
		Assert.Equal(8, Find<BallManager>("BallManager").GetNumBallsLeft());
	}

	[Fact]
	public void TheGameEndsTwoSecondsAfterTheLastBallIsScored()
	{
		PlayTests.Game();
		Table table = Find<Table>("Table");
		// Eight balls go in with no points and the game keeps going; the next ball ends it, and
		// the state changes between 1.9 and 2.1 seconds later.
		for(int i = 0; i < 8; i++) table.BallInHole(Launch(1f), -1, 0);
		Runtime.Run(3f);
		Assert.Equal(GAME_STATE.GAME, GameStateManager.GetGameState());
		table.BallInHole(Launch(1f), -1, 100);
		Runtime.Run(1.9f);
		Assert.Equal(GAME_STATE.GAME, GameStateManager.GetGameState());
		Runtime.Run(0.2f);
		Assert.Equal(GAME_STATE.GAME_OVER_REWARD, GameStateManager.GetGameState());
		Assert.Equal(1, ScoreManager.GetCurrentGameTickets());
		Assert.Equal(1, ScoreManager.GetTickets());
		Assert.Equal(1, ScoreManager.GetGamesPlayed());
	}
}
