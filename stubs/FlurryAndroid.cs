// Stand-in for the Flurry Android analytics plug-in: each call is written to the log, nothing is sent.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class FlurryAndroid
{
	public static void onStartSession(string apiKey, bool initializeInAppBilling, bool enableTestAds)
	{
		Debug.Log("[Flurry plug-in] onStartSession " + apiKey);
	}

	public static void onEndSession()
	{
		Debug.Log("[Flurry plug-in] onEndSession");
	}

	public static void logEvent(string eventName, Dictionary<string, string> parameters)
	{
		Debug.Log("[Flurry plug-in] logEvent " + eventName + " {" + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)) + "}");
	}

	public static void logEvent(string eventName, bool isTimed)
	{
		Debug.Log("[Flurry plug-in] logEvent " + eventName + " timed=" + isTimed);
	}
}
