/*
 * Checks the UI scripts by sending them commands and reading which objects are active. It covers
 * the finish panel's buttons and messages, the single-image switch, the lever and two-image
 * switch, the Hud scale and the version label.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PanelTests : SceneTest
{
	/// <summary>
	/// Reads activeSelf only, so a child counts as shown even under an inactive parent.
	/// </summary>
	static bool Active(string name) { return Object(name).activeSelf; }

	[Fact]
	public void TheFinishPanelPointsItsButtonsAtTheCallerAndShowsTheOutcome()
	{
		// The arguments are the outcome, the level number and the object that the panel's buttons
		// will message.
		Run("send FinishPanel SetUpdate true 3 Player");
		foreach (string button in new string[] { "OkButton", "RestartButton", "RestartButton2", "LeagueButton", "NextLevelButton" })
			Assert.Same(Object("Player"), Get<UIButtonMessage>(button).target);
		Assert.Equal("Good job!   Let's move on!", Get<UILabel>("FinishPanel").text);
		Assert.True(Active("NextLevelButton") && Active("LeagueButton") && Active("RestartButton"));
		Assert.False(Active("OkButton") || Active("RestartButton2"));
		// Winning level 10 gives the league-complete text and the OK and second restart buttons
		// instead of next level.
		Run("send FinishPanel SetUpdate true 10 Player");
		Assert.Equal("Well done, truck driver! You've completed this league!", Get<UILabel>("FinishPanel").text);
		Assert.True(Active("OkButton") && Active("RestartButton2"));
		Assert.False(Active("NextLevelButton") || Active("LeagueButton") || Active("RestartButton"));
		// A loss shows restart and league whatever the level.
		Run("send FinishPanel SetUpdate false 10 Player");
		Assert.Equal("You can do better!   Let's try it again!", Get<UILabel>("FinishPanel").text);
		Assert.True(Active("RestartButton") && Active("LeagueButton"));
		Assert.False(Active("OkButton") || Active("NextLevelButton") || Active("RestartButton2"));
	}

	[Fact]
	public void TheFinishImageShowsOneAloneAndAnotherNumberLeavesThem()
	{
		string[] images = { "img0", "img1", "img2", "img3" };
		// Image 2 is shown alone. Number 4 has no image, so the previous state stays untouched.
		Run("send FinishPanel swichImage 2");
		Assert.Equal(new bool[] { false, false, true, false }, images.Select(Active));
		Run("send FinishPanel swichImage 4");
		Assert.Equal(new bool[] { false, false, true, false }, images.Select(Active));
	}

	[Fact]
	public void TheLeverSwapsItsImagesOnlyOnAPressThenARelease()
	{
		// A release with no press first leaves the forward image, and only a press followed by a
		// release swaps to reverse.
		Run("frames 1", "send Sebvalto SebvOnRelease", "frames 1");
		Assert.True(Active("forwardImage") && !Active("reverseImage"));
		Run("send Sebvalto SebvOnPress", "send Sebvalto SebvOnRelease", "frames 1");
		Assert.True(!Active("forwardImage") && Active("reverseImage"));
	}

	[Fact]
	public void TheImageSwitchShowsSp02OnTrueAndIgnoresTheSameValueTwice()
	{
		Run("frames 1", "send Switch swichOn true");
		Assert.True(Active("sp02") && !Active("sp01"));
		// sp01 is turned on by hand, and the repeated true leaves it on, showing that an unchanged
		// value does nothing.
		Object("sp01").SetActive(true);
		Run("send Switch swichOn true");
		Assert.True(Active("sp01") && Active("sp02"));
		Run("send Switch swichOn false");
		Assert.True(Active("sp01") && !Active("sp02"));
	}

	[Fact]
	public void TheHudIsScaledByTheScreenHeightOnBothAxes()
	{
		// At 720 px the scale is 720 / 1080 / 1.4222223, about 0.46875, and y takes the same
		// value.
		Screen.height = 720;
		Run("frames 1");
		Vector3 scale = Object("Hud").transform.localScale;
		Assert.Equal(720f / 1080f / 1.4222223f, scale.x, 5);
		Assert.Equal(scale.x, scale.y);
	}

	[Fact]
	public void TheVersionLabelShowsTheVersionString()
	{
		Run("frames 1");
		Assert.Equal("Version " + Globals.VersionString, Get<UILabel>("Version").text);
	}
}
