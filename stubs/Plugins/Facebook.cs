// Stand-in for the Facebook plugin (session, wall posts): sign-in succeeds at once and what is
// posted is recorded.
using UnityEngine;

public static class Facebook
{
	private static bool sessionValid;
	
	public static bool IsSessionValid()
	{
		return sessionValid;
	}
	
	public static void LoginFacebook()
	{
		sessionValid = true;
		Runtime.Record("Facebook.LoginFacebook");
	}
	
	public static void LogoutFacebook()
	{
		sessionValid = false;
		Runtime.Record("Facebook.LogoutFacebook");
	}
	
	public static void PostToWall(string score)
	{
		Runtime.Record("Facebook.PostToWall \"" + score + "\"");
	}
}
