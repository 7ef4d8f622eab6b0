// Stand-in for the ad banner plugin (iAd and AdMob banners): it shows nothing and records each
// call.
using UnityEngine;

public static class BannerView
{
	public static void StartAdBanner(ScreenOrientation orientation, bool flag)
	{
		Runtime.Record("BannerView.StartAdBanner " + orientation + " " + flag);
	}
	
	public static void StartAdMob(ScreenOrientation orientation, bool flag)
	{
		Runtime.Record("BannerView.StartAdMob " + orientation + " " + flag);
	}
	
	public static void HideAdBanner()
	{
		Runtime.Record("BannerView.HideAdBanner");
	}
	
	public static void HideAdMob()
	{
		Runtime.Record("BannerView.HideAdMob");
	}
	
	public static void EnableAdBanner(bool enable)
	{
		Runtime.Record("BannerView.EnableAdBanner " + enable);
	}
}
