// Stand-in for the AdMob Android plug-in (AdMobAndroid, AdMobAndroidManager): no network and no ad
// is shown. It keeps whether an interstitial is loaded, logs each call and raises the manager's
// events as the plug-in's native side would.
using System;
using UnityEngine;

public static class AdMobAndroid
{
	static bool interstitialLoaded;

	public static void init(string publisherId)
	{
		Debug.Log("[AdMob plug-in] init " + publisherId);
	}

	/// <summary>Loads one at once, or fails when the device has no network.</summary>
	public static void requestInterstital(string interstitialUnitId)
	{
		Debug.Log("[AdMob plug-in] requestInterstital " + interstitialUnitId);
		interstitialLoaded = iPhoneSettings.internetReachability != iPhoneNetworkReachability.NotReachable;
		if (interstitialLoaded) AdMobAndroidManager.interstitialReceivedAd();
		else AdMobAndroidManager.interstitialFailedToReceiveAd("network error");
	}

	public static bool isInterstitalReady()
	{
		Debug.Log("[AdMob plug-in] isInterstitalReady " + interstitialLoaded);
		return interstitialLoaded;
	}

	/// <summary>Shows the loaded one and uses it up; with none loaded it fails.</summary>
	public static void displayInterstital()
	{
		Debug.Log("[AdMob plug-in] displayInterstital");
		if (!interstitialLoaded)
		{
			AdMobAndroidManager.interstitialFailedToReceiveAd("no interstitial loaded");
			return;
		}
		interstitialLoaded = false;
		AdMobAndroidManager.interstitialPresentingScreen();
		AdMobAndroidManager.interstitialDismissingScreen();
	}
}

public static class AdMobAndroidManager
{
	public static event Action dismissingScreenEvent, leavingApplicationEvent, presentingScreenEvent, receivedAdEvent;
	public static event Action<string> failedToReceiveAdEvent;
	public static event Action interstitialDismissingScreenEvent, interstitialLeavingApplicationEvent, interstitialPresentingScreenEvent, interstitialReceivedAdEvent;
	public static event Action<string> interstitialFailedToReceiveAdEvent;

	internal static void interstitialReceivedAd() { if (interstitialReceivedAdEvent != null) interstitialReceivedAdEvent(); }
	internal static void interstitialFailedToReceiveAd(string error) { if (interstitialFailedToReceiveAdEvent != null) interstitialFailedToReceiveAdEvent(error); }
	internal static void interstitialPresentingScreen() { if (interstitialPresentingScreenEvent != null) interstitialPresentingScreenEvent(); }
	internal static void interstitialDismissingScreen() { if (interstitialDismissingScreenEvent != null) interstitialDismissingScreenEvent(); }
}
