/*
 * Covers the save file in the test's own folder: what Save writes, what a rebuilt scene reads
 * back, and how a foreign version or a short file is handled. It also checks that pause and resume
 * save, and the star and unlock rules behind SetStars, EnableAllLevel and GetSpeedStar.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ProgressTests : SceneTest
{
	string SaveFile { get { return Path.Combine(dataPath, "pickupPractice.dat"); } }

	[Fact]
	public void SavedProgressIsReadBackByTheNextRun()
	{
		Globals saved = Get<Globals>("Global");
		saved.gameLeagueStar[2, 4] = 3;
		saved.gameLeague[2, 5] = 1;
		saved.LeagueLock[4] = 0;
		saved.loadedgameLeague[1] = 2;
		saved.SoundFxValue = 40f;
		saved.MusicValue = 30f;
		saved.player_EnableAccelerator = true;
		saved.player_leftControl = true;
		saved.CurrentLiga = 3;
		saved.CurreltLevel = 6;
		saved.Save();
		Restart();

		Globals loaded = Get<Globals>("Global");
		// A new Globals proves the values below came from the file and not from a surviving
		// object.
		Assert.NotSame(saved, loaded);
		Assert.Equal(3, loaded.gameLeagueStar[2, 4]);
		Assert.Equal(1, loaded.gameLeague[2, 5]);
		Assert.Equal(0, loaded.LeagueLock[4]);
		Assert.Equal(2, loaded.loadedgameLeague[1]);
		Assert.Equal(40f, loaded.SoundFxValue);
		Assert.Equal(30f, loaded.MusicValue);
		Assert.True(loaded.player_EnableAccelerator);
		Assert.True(loaded.player_leftControl);
		Assert.Equal(3, loaded.CurrentLiga);
		// The level is read and dropped.
		Assert.Equal(1, loaded.CurreltLevel);
	}

	[Fact]
	public void AnotherVersionIsIgnoredAndATruncatedFileKeepsWhatWasRead()
	{
		// The file holds a version string, then the league, level and tilt flag, and ends there.
		// Reads past that point fail.
		foreach (string version in new string[] { "0.9", Globals.VersionString })
		{
			// The scene is quit before the file is written so the next build starts from this
			// file.
			Engine.Quit();
			using (BinaryWriter writer = new BinaryWriter(File.Create(SaveFile)))
			{
				writer.Write(version);
				writer.Write(4);
				writer.Write(2);
				writer.Write(true);
			}
			// Marks where this build's output begins, so only its messages are searched.
			int from = Output.Length;
			Program.BuildScene();
			Globals g = Get<Globals>("Global");
			// A foreign version is skipped and leaves the default league 1. The current version
			// keeps league 4 and the tilt flag, then logs Load Error at the missing rest.
			Assert.Equal(version == "0.9" ? 1 : 4, g.CurrentLiga);
			Assert.Equal(version != "0.9", g.player_EnableAccelerator);
			Assert.Equal(version != "0.9", Output.Substring(from).Contains("Load Error:"));
		}
	}

	[Fact]
	public void AMissingFileIsCreatedAndEveryPauseAndResumeSaves()
	{
		// The folder is new, yet the first build has already written the file.
		Assert.True(File.Exists(SaveFile));
		Run("send Global SetStars 3", "app pause");
		Restart();
		Assert.Equal(3, Get<Globals>("Global").gameLeagueStar[0, 0]);
		// Stars land at index level - 1, so level 2 goes to [0, 1], and resume saves as pause
		// does.
		Run("set Global CurreltLevel 2", "send Global SetStars 2", "app resume");
		Restart();
		Assert.Equal(2, Get<Globals>("Global").gameLeagueStar[0, 1]);
	}

	[Fact]
	public void TwoStarsOpenTheNextLevelAndLevelNineOpensLevelTen()
	{
		Globals g = Get<Globals>("Global");
		// One star leaves the next level shut, and two stars open it.
		Run("send Global SetStars 1", "frames 1");
		Assert.Equal(0, g.gameLeague[0, 1]);
		// Level 8 with two stars opens index 8, and index 9 is found open as well. Index 2 stays
		// shut, so only these slots open.
		Run("send Global SetStars 2", "set Global CurreltLevel 8", "send Global SetStars 2", "frames 1");
		Assert.Equal(1, g.gameLeague[0, 1]);
		Assert.Equal(0, g.gameLeague[0, 2]);
		Assert.Equal(1, g.gameLeague[0, 8]);
		Assert.Equal(1, g.gameLeague[0, 9]);
	}

	[Fact]
	public void SetStarsKeepsTheBest()
	{
		Run("send Global SetStars 3", "send Global SetStars 1");
		Assert.Equal(3, Get<Globals>("Global").gameLeagueStar[0, 0]);
	}

	[Fact]
	public void EnableAllLevelOpensAllFifty()
	{
		Run("send Global EnableAllLevel");
		// Cast flattens the 2-D array so every slot is checked.
		Assert.All(Get<Globals>("Global").gameLeague.Cast<int>(), open => Assert.Equal(1, open));
	}

	[Fact]
	public void ATimeWithinXGivesThreeStarsWithinYTwoWithinZOne()
	{
		// League 3, level 4 reads the limits at 10 * 2 + 3.
		Run("set Global CurrentLiga 3", "set Global CurreltLevel 4");
		// Limits are inclusive: x, y and z bound three, two and one stars, so 30, 40 and 50 give
		// 3, 2 and 1, and 51 gives 0.
		Get<Globals>("Global").gameLeagueSpeed[23] = new Vector3(30f, 40f, 50f);
		Assert.Contains("returned 3", Run("send Global GetSpeedStar 30"));
		Assert.Contains("returned 2", Run("send Global GetSpeedStar 40"));
		Assert.Contains("returned 1", Run("send Global GetSpeedStar 50"));
		Assert.Contains("returned 0", Run("send Global GetSpeedStar 51"));
	}
}
