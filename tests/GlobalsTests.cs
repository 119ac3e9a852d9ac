/*
 * Drives the scene's Globals component through the command runner and checks what it prints and
 * the fields it leaves. The areas covered are ad placements with their cooldown timer, the
 * fallback when the first interstitial fails, the analytics session, league bundle downloads with
 * the message box and progress bar, and the background sound volume. Each test runs on the fresh
 * scene and private save folder that SceneTest builds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class GlobalsTests : SceneTest
{
	/// <summary>
	/// Looked up by name on every use, so each read reaches whichever Global object is in the scene
	/// at that moment.
	/// </summary>
	Globals Globals { get { return Get<Globals>("Global"); } }

	/// <summary>Points Globals.url at a bundle file of this test's own.</summary>
	string ServeBundle(string content)
	{
		// The file sits in the test's own dataPath, so Dispose deletes it with the folder, and the
		// file URI lets the download read it with no server.
		string file = Path.Combine(dataPath, "league.unity3d");
		File.WriteAllText(file, content);
		Globals.url = new Uri(file).AbsoluteUri;
		return file;
	}

	[Fact]
	public void TheLaunchPlacementShowsAdMobAndStartsAMinuteCooldownAtTheFixedStep()
	{
		// The first frame shows the launch placement and switches the cooldown timer on.
		Assert.Contains("ShowChartboostPlacement [game_launch]\n[AdMob plug-in] isInterstitalReady True\nAdMobAndroid.displayInterstital", Run("frames 1"));
		Assert.True(Globals.bEnableTimer);
		// While the timer is on, a level_end placement prints nothing for it.
		Assert.DoesNotContain("[level_end]", Run("send Global ShowPlayHavenPlacement level_end level_end"));
		// After 3501 frames the timer is still on, and 200 more frames stop it. A minute of
		// 1/60-second steps, which is 3600, falls between the two counts.
		Run("frames 3500");
		Assert.True(Globals.bEnableTimer);
		Assert.Contains("chartboosTimer stop", Run("frames 200"));
		Assert.False(Globals.bEnableTimer);
	}

	[Fact]
	public void WhenAdMobFailsChartboostIsShownAndFixedUpdateTriesOnceMore()
	{
		// The cooldown is cleared by hand so the placement goes ahead, and with the network off
		// the interstitial fails.
		Run("frames 1", "network off", "set Global bEnableTimer false");
		string printed = Run("send Global ShowPlayHavenPlacement level_end level_end");
		Assert.Contains("Admob interstitialFailedToReceiveAdEvent", printed);
		Assert.Contains("Chartboost didShowInterstitialEvent: Default", printed);
		// The flag set by the failure is what makes the next FixedUpdate try again, and that retry
		// clears it, as checked after two frames.
		Assert.True(Globals.bCharboostFailed);
		Assert.Contains("FixedUpdate AdMobAndroid.isInterstitalReady == failed show chartboost", Run("frames 2"));
		Assert.False(Globals.bCharboostFailed);
		// With the network back and the cooldown cleared again, the menu placement reaches the
		// fallback, which reports not ready.
		iPhoneSettings.device = iPhoneNetworkReachability.ReachableViaLocalAreaNetwork;
		Run("set Global bEnableTimer false");
		Assert.Contains("CBBinding.showInterstitial isInterstitalReady == false", Run("send Global ShowPlayHavenPlacement menu menu"));
	}

	[Fact]
	public void OnlyAResumeAfterLaunchShowsAPlacementAndLogsIt()
	{
		// The launch frame alone never logs a resume. The timer is cleared before the pause so the
		// launch cooldown cannot hold back the resume placement.
		Assert.DoesNotContain("app_resume", Run("frames 1"));
		string printed = Run("set Global bEnableTimer false", "app pause", "app resume");
		Assert.Contains("ShowChartboostPlacement [app_resume]", printed);
		Assert.Contains("[Flurry plug-in] logEvent app_resume timed=False", printed);
	}

	[Fact]
	public void FlurryEventsAndTheSessionEndOnlyWithTheSurvivingGlobals()
	{
		Assert.Contains("[Flurry plug-in] onStartSession", Run("frames 1"));
		Globals.SendFlurryEvent("level_done", new Dictionary<string, string> { { "faults", "2" } });
		Globals.SendFlurryEvent("menu", null);
		Assert.Contains("[Flurry plug-in] logEvent level_done {faults=2}", Output);
		Assert.Contains("[Flurry plug-in] logEvent menu timed=False", Output);
		// A second object named Global with its own Globals is destroyed, and Unity's bool
		// conversion of a destroyed object is false.
		GameObject copy = new GameObject("Global");
		copy.AddComponent<Globals>();
		Assert.False(copy);
		// Destroying the duplicate must not end the session, and only quitting the engine does.
		Assert.DoesNotContain("onEndSession", Output);
		Engine.Quit();
		Assert.Contains("[Flurry plug-in] onEndSession", Output);
	}

	[Fact]
	public void ALeagueIsDownloadedAndALoadedOneIsFetchedAgainWithoutTheNetworkCheck()
	{
		string file = ServeBundle("");
		Run("frames 1", "send Global loadWWWAssets 1");
		// A finished download leaves the truck-select label, closes both the download screen and
		// the message box, and marks league 1 as 2 at index 0. League n is kept at index n - 1.
		Assert.Equal("Select your truck to play", Get<UILabel>("alsoFelirat").text);
		Assert.False(Object("DownloadScreen").activeSelf);
		Assert.False(Object("MessagePanel").activeSelf);
		Assert.Equal(2, Globals.loadedgameLeague[0]);
		File.WriteAllText(file, "v2");
		// The bundle is rewritten with two bytes and the network switched off. A second load of
		// the already loaded league 1 still refetches it, as the 2-byte result shows, so the
		// reachability check is skipped for loaded leagues.
		Run("network off", "send Global loadWWWAssets 1");
		Assert.Equal(2, AssetBundleManager.getAssetBundle(Globals.url, 5).bytes.Length);
		Assert.False(Object("MessagePanel").activeSelf);
		// With bAssetsLoaded cleared, one frame copies the download percent into the slider, and
		// that is 1 after a complete download.
		Run("set Global bAssetsLoaded false", "frames 1");
		Assert.Equal(AssetBundleManager.GetDownloadPercent(), Get<UISlider>("DProgressBar").sliderValue);
		Assert.Equal(1f, Get<UISlider>("DProgressBar").sliderValue);
	}

	[Fact]
	public void AFailedFetchOrNoNetworkIsShownInTheMessageBox()
	{
		// The file does not exist, so the fetch fails and the box shows an error naming the file.
		Globals.url = new Uri(Path.Combine(dataPath, "missing.unity3d")).AbsoluteUri;
		Run("send Global loadWWWAssets 2");
		Assert.True(Object("MessagePanel").activeSelf);
		Assert.Contains("missing.unity3d", Get<UILabel>("MessagePanel").text);
		// The box is closed first. A load with no network then shows the fixed text and leaves
		// league 3, at index 2, at 0.
		Run("send Global GlobalMessagePanelClose", "network off", "send Global loadWWWAssets 3");
		Assert.Equal("No Internet access! Please try again later.", Get<UILabel>("MessagePanel").text);
		Assert.Equal(0, Globals.loadedgameLeague[2]);
	}

	[Fact]
	public void ADownloadCutByAPauseStartsAgainOnResume()
	{
		ServeBundle("");
		// These settings stand in for a download of league 4 that a pause interrupted. On resume
		// it is fetched again, index 3 becomes 2, and both markers reset, with -1 meaning no
		// league is loading.
		Run("set Global bAssetsBeginLoading true", "set Global currloadingLiga 4", "app pause", "app resume");
		Assert.Equal(2, Globals.loadedgameLeague[3]);
		Assert.False(Globals.bAssetsBeginLoading);
		Assert.Equal(-1, Globals.currloadingLiga);
	}

	[Fact]
	public void TheMessageBoxOpensWithTheTextAndClosesCleared()
	{
		Run("send Global ShowMessageBox Try again later");
		Assert.True(Object("MessagePanel").activeSelf);
		Assert.True(Globals.bMessagePanelOpened);
		Assert.Equal("Try again later", Get<UILabel>("MessagePanel").text);
		Run("send Global GlobalMessagePanelClose");
		Assert.False(Object("MessagePanel").activeSelf);
		// Closing the box also empties its label.
		Assert.Equal("", Get<UILabel>("MessagePanel").text);
		// With no label attached, SetText neither prints nor throws.
		Get<MessageBoxHelper>("MessagePanel").textlabel = null;
		Assert.Equal("", Run("send MessagePanel SetText hello"));
	}

	[Fact]
	public void TheBackgroundSoundPlaysAtTheSoundFxVolume()
	{
		// The AudioSource on Global is the one StartBgEffect plays.
		AudioSource bgEffect = Get<AudioSource>("Global");
		Run("send Global StartBgEffect", "frames 1");
		Assert.True(bgEffect.isPlaying);
		Assert.Equal(0.8f, bgEffect.volume, 4);
		// Volume is SoundFxValue / 100 (25 gives 0.25) and is taken on the next frame, which is
		// why that frame runs before the effect stops.
		Run("set Global SoundFxValue 25", "frames 1", "send Global StopBgEffect");
		Assert.Equal(0.25f, bgEffect.volume, 4);
		Assert.False(bgEffect.isPlaying);
	}
}
