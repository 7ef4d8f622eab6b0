using UnityEngine;

/// <summary>
/// Reads and writes saved values straight through PlayerPrefs under the same key.
/// </summary>
public class PlayerPrefsManager
{
	public static int GetSafeInt(string key)
	{
		return PlayerPrefs.GetInt(key);
	}
	
	public static void SetSafeInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
	}
	
	public static string GetSafeString(string key)
	{
		return PlayerPrefs.GetString(key);
	}
	
	public static void SetSafeString(string key, string value)
	{
		PlayerPrefs.SetString(key, value);
	}
}
