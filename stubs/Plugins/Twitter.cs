// Stand-in for the Twitter plugin (authorization, tweets): sign-in succeeds at once and what is
// tweeted is recorded.
using UnityEngine;

public static class Twitter
{
	private static bool authorized;
	
	public static bool IsAuthorized()
	{
		return authorized;
	}
	
	public static void LoginTwitter()
	{
		authorized = true;
		Runtime.Record("Twitter.LoginTwitter");
	}
	
	public static void LogoutTwitter()
	{
		authorized = false;
		Runtime.Record("Twitter.LogoutTwitter");
	}
	
	public static void SendTwitter(string text)
	{
		Runtime.Record("Twitter.SendTwitter \"" + text + "\"");
	}
}
