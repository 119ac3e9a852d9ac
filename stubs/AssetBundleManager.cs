// Stand-in for the content download helper (AssetBundleManager), with a file or a local web server
// playing the game's content server: it really fetches the url (file:// or http://), keeps the
// bytes as a bundle by url and version, and reports the outcome on the given label.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using UnityEngine;

public static class AssetBundleManager
{
	static readonly Dictionary<string, AssetBundle> bundles = new Dictionary<string, AssetBundle>();
	static float downloadPercent;

	static string Key(string url, int version) { return url + "#" + version; }

	public static IEnumerator downloadAssetBundle(string url, int version, UILabel label)
	{
		downloadPercent = 0f;
		string status = "Select your truck to play";
		try
		{
			Uri uri = new Uri(url);
			byte[] bytes;
			if (uri.IsFile) bytes = File.ReadAllBytes(uri.LocalPath);
			else using (HttpClient client = new HttpClient()) bytes = client.GetByteArrayAsync(uri).GetAwaiter().GetResult();
			bundles[Key(url, version)] = new AssetBundle(bytes) { name = url };
			downloadPercent = 1f;
		}
		catch (Exception e)
		{
			status = e.Message;
		}
		if (label) label.text = status;
		yield break;
	}

	public static AssetBundle getAssetBundle(string url, int version)
	{
		AssetBundle bundle;
		return bundles.TryGetValue(Key(url, version), out bundle) ? bundle : null;
	}

	public static void Unload(string url, int version, bool allObjects)
	{
		AssetBundle bundle = getAssetBundle(url, version);
		if (bundle == null) return;
		bundle.Unload(allObjects);
		bundles.Remove(Key(url, version));
	}

	public static float GetDownloadPercent()
	{
		return downloadPercent;
	}
}
