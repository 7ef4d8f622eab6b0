// Stand-in for the App Store billing plugin: it knows the product ids, records each purchase
// request and credits nothing (the store answers unpaid). Only a test sets a purchase flag, as the
// store's callback would.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class StoreKit
{
	private const string PirateTheme = "theme.pirate";
	
	private static string[] ticketPackStrings = { "tickets.pack1", "tickets.pack2", "tickets.pack3", "tickets.pack4", "tickets.pack5" };
	private static string[] ticketPackTitles = { "5,000 Tickets", "12,500 Tickets", "25,000 Tickets", "36,000 Tickets", "50,000 Tickets" };
	private static ArrayList themesStrings = new ArrayList { PirateTheme };
	
	public static string[] GetTicketPackStrings()
	{
		return ticketPackStrings;
	}
	
	public static string[] GetTicketPackTitles()
	{
		return ticketPackTitles;
	}
	
	public static ArrayList GetThemesStrings()
	{
		return themesStrings;
	}
	
	public static void ResetThemeString()
	{
		themesStrings.Clear();
		themesStrings.Add(PirateTheme);
	}
	
	public static void AddThemeString(string theme)
	{
		themesStrings.Add(theme);
	}
	
	public static string GetUpgradeString()
	{
		return "upgrade";
	}
	
	public static string GetTimeSaverString()
	{
		return "timesaver";
	}
	
	public static void GenerateProductIds()
	{
		List<string> ids = new List<string>(ticketPackStrings);
		foreach(string theme in themesStrings)
		{
			ids.Add(theme);
		}
		ids.Add(GetUpgradeString());
		ids.Add(GetTimeSaverString());
		Runtime.Record("StoreKit.GenerateProductIds " + string.Join(" ", ids));
	}
	
	public static bool DidPurchaseDisableIAd()
	{
		return PlayerPrefs.GetInt(GetUpgradeString()) == 1;
	}
	
	public static void Purchase(string id)
	{
		Runtime.Record("StoreKit.Purchase " + id);
	}
}
