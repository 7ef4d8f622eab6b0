// Stand-in for the Appirater plugin (the "rate this app" prompt): it records the call.
using UnityEngine;

public static class Appirater
{
	public static void StartAppirater()
	{
		Runtime.Record("Appirater.StartAppirater");
	}
}
