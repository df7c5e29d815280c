// Stands in for the AdMob Android ad plug-in: no ad is shown; each call prints what it was asked.
using UnityEngine;

public enum AdMobAndroidAd { Banner }

public static class AdMobAndroid
{
	public static void init(string publisherId) { Debug.Log("[AdMob] init " + publisherId); }

	public static void createBanner(AdMobAndroidAd type, float x, float y) { Debug.Log("[AdMob] createBanner " + type + " at " + x + ", " + y); }

	public static void destroyBanner() { Debug.Log("[AdMob] destroyBanner"); }

	public static float getScreenDensity() { return 1; }
}
