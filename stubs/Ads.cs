// Stand-ins for the ad plug-ins (Unity Ads and AdMob), whose services can't be reached here: they show
// nothing, print a line and count what the game asked for.
using UnityEngine;

namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		public static int Shown;
		public static bool IsReady() => true;
		public static void Show()
		{
			Shown++;
			Debug.Log("[ad] video ad");
		}
	}
}

public class AdmobAds
{
	public static AdmobAds Ads = new AdmobAds();
	public int Interstitials;
	public bool Banner;
	public void ShowInterstitial()
	{
		Interstitials++;
		Debug.Log("[ad] interstitial");
	}
	public void ShowTopSmartBanner()
	{
		Banner = true;
		Debug.Log("[ad] banner up");
	}
	public void RemoveTopSmartBanner()
	{
		Banner = false;
		Debug.Log("[ad] banner removed");
	}
}
