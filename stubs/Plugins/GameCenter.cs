// Stand-in for the Game Center plugin (sign-in, achievements, leaderboard): sign-in succeeds at
// once and what is sent is recorded.
using UnityEngine;

public static class GameCenter
{
	private static bool authenticated;
	
	public static void StartGameCenter()
	{
		Runtime.Record("GameCenter.StartGameCenter");
	}
	
	public static bool IsUserAuthenticated()
	{
		return authenticated;
	}
	
	public static void LoginGameCenter()
	{
		authenticated = true;
		Runtime.Record("GameCenter.LoginGameCenter");
	}
	
	public static void SubmitAchievement(string id)
	{
		Runtime.Record("GameCenter.SubmitAchievement " + id);
	}
	
	public static void SubmitScore(int score, int tickets)
	{
		Runtime.Record("GameCenter.SubmitScore " + score + " " + tickets);
	}
}
