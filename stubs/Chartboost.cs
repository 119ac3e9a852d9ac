// Stand-in for the Chartboost plug-in (Chartboost.CBBinding, Chartboost.CBManager): no network and
// no ad is shown. It keeps whether an interstitial is cached, logs each call and raises the
// manager's events as the plug-in's native side would.
using System;
using UnityEngine;

namespace Chartboost
{
	public static class CBBinding
	{
		const string location = "Default";
		static bool interstitialCached;

		public static void init()
		{
			Debug.Log("[Chartboost plug-in] init");
		}

		/// <summary>Caches one at once, or fails when the device has no network.</summary>
		public static void cacheInterstitial()
		{
			Debug.Log("[Chartboost plug-in] cacheInterstitial");
			interstitialCached = iPhoneSettings.internetReachability != iPhoneNetworkReachability.NotReachable;
			if (interstitialCached) CBManager.didCacheInterstitial(location);
			else CBManager.didFailToLoadInterstitial(location);
		}

		/// <summary>Shows the cached one and uses it up; with none cached it fails.</summary>
		public static void showInterstitial()
		{
			Debug.Log("[Chartboost plug-in] showInterstitial");
			if (!interstitialCached)
			{
				CBManager.didFailToLoadInterstitial(location);
				return;
			}
			interstitialCached = false;
			CBManager.didShowInterstitial(location);
			CBManager.didDismissInterstitial(location);
		}
	}

	public static class CBManager
	{
		public static event Action<string> didFailToLoadInterstitialEvent, didDismissInterstitialEvent, didCloseInterstitialEvent, didClickInterstitialEvent, didCacheInterstitialEvent, didShowInterstitialEvent;
		public static event Action didFailToLoadMoreAppsEvent, didDismissMoreAppsEvent, didCloseMoreAppsEvent, didClickMoreAppsEvent, didCacheMoreAppsEvent, didShowMoreAppsEvent;

		internal static void didCacheInterstitial(string location) { if (didCacheInterstitialEvent != null) didCacheInterstitialEvent(location); }
		internal static void didFailToLoadInterstitial(string location) { if (didFailToLoadInterstitialEvent != null) didFailToLoadInterstitialEvent(location); }
		internal static void didShowInterstitial(string location) { if (didShowInterstitialEvent != null) didShowInterstitialEvent(location); }
		internal static void didDismissInterstitial(string location) { if (didDismissInterstitialEvent != null) didDismissInterstitialEvent(location); }
	}
}
