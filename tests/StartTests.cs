/*
 * Checks what the first frames of the scene do, how the command runner reports bad input, and that
 * Main reads lines until input ends and then quits the engine.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests : SceneTest
{
	[Fact]
	public void HeldGasStartsTheSceneAndDrivesTheRearWheels()
	{
		// Twenty frames at a tenth per frame would reach 2, but the torque equals full throttle,
		// -200 / 4.3, so the throttle stays at 1.
		string printed = Run("hold Truck Gas 20", "show BackLeftWheel");
		Assert.Contains("[AdMob plug-in] init", printed);
		Assert.Contains("ShowChartboostPlacement [game_launch]", printed);
		Assert.Contains("[Flurry plug-in] onStartSession", printed);
		Assert.Contains("[Flurry plug-in] logEvent app_launch", printed);
		Assert.Contains("motorTorque = " + Get<WheelCollider>("BackLeftWheel").motorTorque, printed);
		Assert.Equal(-200f / 4.3f, Get<WheelCollider>("BackLeftWheel").motorTorque, 3);
	}

	[Fact]
	public void UnknownCommandsAndObjectsSayOneLineAndTheRunGoesOn()
	{
		// Each bad command prints one line, and a later valid command still takes effect.
		Assert.Equal("unknown command: fly\n", Run("fly"));
		Assert.Equal("show: no object named Plane\n", Run("show Plane"));
		Assert.Equal("send: Truck has no method Fly\n", Run("send Truck Fly"));
		Assert.Equal("set: Truck has no member wings\n", Run("set Truck wings 2"));
		Run("set Truck TorqueDir 1");
		Assert.Equal(1, Get<CarControll>("Truck").TorqueDir);
	}

	[Fact]
	public void MainRunsTheTypedLinesUntilTheInputEndsThenQuits()
	{
		// The test's scene is quit first because Main builds its own.
		Engine.Quit();
		Console.SetIn(new StringReader("frames 1\nsend Global GetSpeedStar 50\n"));
		Program.Main();
		Assert.Contains("GetSpeedStar returned 3", Output);
		// When input runs out, Main quits. The session end is the last line printed, and the
		// engine holds no objects.
		Assert.EndsWith("[Flurry plug-in] onEndSession\n", Output);
		Assert.Empty(Engine.objects);
	}
}
