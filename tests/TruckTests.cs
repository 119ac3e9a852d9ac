/*
 * Drives the truck by holding buttons, setting axes, tilt and wheel rpm, then reads the car's
 * control values and its wheel colliders. It also covers gear shifts and engine pitch, the trailer
 * joint, stop and start, pause and resume of the body, and the centres of mass.
 */
using UnityEngine;
using Xunit;

public class TruckTests : SceneTest
{
	CarControll Car { get { return Get<CarControll>("Truck"); } }
	static WheelCollider Wheel(string name) { return Get<WheelCollider>(name); }

	[Fact]
	public void GasRampsTheThrottleByATenthAFrame()
	{
		// Five frames at a tenth each give 0.5, and the torque is -200 / 4.3 * 0.5, about -23.26.
		// It goes on the rear wheels only, so the front stays at 0.
		Run("hold Truck Gas 5");
		Assert.Equal(0.5f, Car.speedButtons, 4);
		Assert.Equal(-200f / 4.3f * 0.5f, Wheel("BackRightWheel").motorTorque, 3);
		Assert.Equal(0f, Wheel("FrontLeftWheel").motorTorque);
	}

	[Fact]
	public void WithANegativeTorqueDirGasIsIgnoredAtCutRpm()
	{
		// The frame after setting rpm lets the car read it before the hold. At -400 rpm, gas with
		// the scene's TorqueDir is ignored, while TorqueDir 1 at +400 rpm ramps it to 0.3.
		Run("set BackLeftWheel rpm -400", "set BackRightWheel rpm -400", "frames 1", "hold Truck Gas 3");
		Assert.Equal(0f, Car.speedButtons);
		Run("set Truck TorqueDir 1", "set BackLeftWheel rpm 400", "set BackRightWheel rpm 400", "frames 1", "hold Truck Gas 3");
		Assert.Equal(0.3f, Car.speedButtons, 4);
	}

	[Fact]
	public void BrakeWhileMovingForwardBuildsTowardMaxBrakeOnTheDrivenWheels()
	{
		foreach (string drive in new string[] { "Back", "Front" })
		{
			// Concatenating a bool yields True or False. brakeTorque is reset so the second pass
			// starts from zero.
			Run("set Truck FrontWheelDrive " + (drive == "Front"), "set Truck brakeTorque 0");
			// Negative rpm on the driven wheels counts as moving forward here, so braking builds
			// brake torque instead of reversing.
			Run("set " + drive + "LeftWheel rpm -100", "set " + drive + "RightWheel rpm -100", "frames 1", "hold Truck Brake 30");
			Assert.InRange(Car.brakeTorque, 1f, 80f);
			Assert.Equal(Car.brakeTorque, Wheel(drive + "LeftWheel").brakeTorque);
			Assert.Equal(Car.brakeTorque, Wheel(drive + "RightWheel").brakeTorque);
			Assert.False(Get<GameMain>("Player").bTolat);
		}
	}

	[Fact]
	public void BrakeAtAStandstillDrivesBackward()
	{
		// With the wheels still, brake acts as reverse throttle: -0.5 after five frames, positive
		// torque, and bTolat set.
		Run("hold Truck Brake 5");
		Assert.Equal(-0.5f, Car.speedButtons, 4);
		Assert.Equal(200f / 4.3f * 0.5f, Wheel("BackLeftWheel").motorTorque, 3);
		Assert.True(Get<GameMain>("Player").bTolat);
	}

	[Fact]
	public void TheVerticalAxisIsTheThrottleAndItsReleaseOrReversalBrakesTheDrivenWheels()
	{
		Run("axis Vertical 1", "frames 1");
		Assert.Equal(-200f / 4.3f, Wheel("BackLeftWheel").motorTorque, 3);
		// Letting go of the axis puts 25 brake and no torque on the driven wheels.
		Run("axis Vertical 0", "frames 1");
		Assert.Equal(25f, Wheel("BackLeftWheel").brakeTorque);
		Assert.Equal(25f, Wheel("BackRightWheel").brakeTorque);
		Assert.Equal(0f, Wheel("BackLeftWheel").motorTorque);
		// With the wheels rolling, pushing the axis the other way brakes at 25 as well.
		Run("set BackLeftWheel rpm -100", "set BackRightWheel rpm -100", "frames 1", "axis Vertical -1", "frames 1");
		Assert.Equal(25f, Wheel("BackRightWheel").brakeTorque);
	}

	[Fact]
	public void TheHorizontalAxisSteersAndReturnsTowardCentreWhileMoving()
	{
		Run("axis Horizontal 1", "frames 1");
		Assert.Equal(25f, Wheel("FrontLeftWheel").steerAngle);
		// At a standstill the steering keeps its angle after the axis returns to 0.
		Run("axis Horizontal 0", "frames 1");
		Assert.Equal(25f, Wheel("FrontRightWheel").steerAngle);
		// Once the wheels roll, two frames leave 25 * (1 - 1/60), about 24.58, and 54 more bring
		// it to centre.
		Run("set BackLeftWheel rpm -10", "set BackRightWheel rpm -10", "frames 2");
		Assert.Equal(25f * (1f - 1f / 60f), Wheel("FrontLeftWheel").steerAngle, 3);
		Run("frames 54");
		Assert.Equal(0f, Car.steerButtons);
	}

	[Fact]
	public void WithASteeringControlTheValueIsHeldWithinOne()
	{
		// Moving wheels let the steering update, and the -1.5 written by hand comes out clamped to
		// -1, giving -25 degrees.
		Run("set Truck bUseSteer true", "set BackLeftWheel rpm -10", "set BackRightWheel rpm -10", "set Truck steerButtons -1.5", "frames 30");
		Assert.Equal(-1f, Car.steerButtons);
		Assert.Equal(-25f, Wheel("FrontRightWheel").steerAngle);
	}

	[Fact]
	public void WithTheSavedTiltSettingSteeringFollowsTheFilteredAccelerometer()
	{
		// The pause saves the tilt setting so the restarted scene reads it.
		Run("set Global player_EnableAccelerator true", "app pause");
		Restart();
		Assert.True(Get<GameMain>("Player").bEnableAccelerator);
		Run("frames 1", "tilt 0.6 0 0", "frames 1");
		// A 0.6 tilt on x filtered over one 1/60 frame with the 0.5 factor gives 0.02, which
		// steers 25 * 0.02 = 0.5 degrees.
		float filtered = 0.6f * (1f / 60f) / 0.5f;
		Assert.Equal(filtered, Get<GameMain>("Player").AcceleratorValue, 4);
		Assert.Equal(25f * filtered, Wheel("FrontLeftWheel").steerAngle, 3);
	}

	[Fact]
	public void GearsShiftUpDrivingForwardAndDownWhenSlowing()
	{
		// At -500 rpm the car shifts to gear 1, EngineRPM drops from 2150 to 1350, and pitch
		// becomes 1.675.
		Run("set BackLeftWheel rpm -500", "set BackRightWheel rpm -500", "set Truck EngineRPM 2150", "frames 1");
		Assert.Equal(1, Car.CurrentGear);
		Assert.Equal(1350f, Car.EngineRPM, 2);
		Assert.Equal(1.675f, Car.audio.pitch, 4);
		Assert.Contains("GetCurrSpeed returned -864", Run("send Truck GetCurrSpeed"));
		// At -60 rpm two frames are enough to drop back to gear 0.
		Run("set BackLeftWheel rpm -60", "set BackRightWheel rpm -60", "frames 2");
		Assert.Equal(0, Car.CurrentGear);
		Run("set BackLeftWheel rpm -1000", "set BackRightWheel rpm -1000", "frames 1");
		Assert.Equal(2f, Car.audio.pitch);
	}

	[Fact]
	public void TheTrailerIsJoinedWithTwistLimitsAroundTheAngle()
	{
		// The joint goes on the truck and connects the trailer's body. The twist limits are the
		// angle minus and plus 70: 10 - 70 = -60 and 10 + 70 = 80.
		Run("send Truck CreateJoiner 10 Trailer");
		CharacterJoint joint = Get<CharacterJoint>("Truck");
		Assert.Equal(-60f, joint.lowTwistLimit.limit);
		Assert.Equal(80f, joint.highTwistLimit.limit);
		Assert.Same(Object("Trailer").rigidbody, joint.connectedBody);
		Run("send Truck RemoveJoiner");
		Assert.Null(Get<CharacterJoint>("Truck"));
	}

	[Fact]
	public void StopFreezesTheTruckStartFreesItAndRestartPutsItInFirstGear()
	{
		// Stopping makes the body kinematic, puts a 900000 brake on the wheels and stops the
		// engine audio, and StartTractor undoes all three.
		Run("frames 1", "send Truck StopTractor");
		Assert.True(Object("Truck").rigidbody.isKinematic);
		Assert.Equal(900000f, Wheel("BackLeftWheel").brakeTorque);
		Assert.False(Car.audio.isPlaying);
		Run("send Truck StartTractor");
		Assert.False(Object("Truck").rigidbody.isKinematic);
		Assert.Equal(0f, Wheel("BackRightWheel").brakeTorque);
		Assert.True(Car.audio.isPlaying);
		// Restart puts the truck in first gear, CurrentGear 0, and zeroes the velocity by the next
		// frame.
		Run("set Truck CurrentGear 2", "set Truck velocity 0.5,0,0", "send Truck Restart", "frames 1");
		Assert.Equal(0, Car.CurrentGear);
		Assert.Equal(Vector3.zero, Object("Truck").rigidbody.velocity);
	}

	[Fact]
	public void PauseFreezesTheBodyAndResumeMovesItOnWithItsVelocities()
	{
		Run("set Truck velocity 3,0,1", "set Truck angularVelocity 0,2,0", "send Global PauseGame");
		Assert.True(Object("Truck").rigidbody.isKinematic);
		// Velocities written while paused are discarded, and resume restores the ones saved at
		// pause.
		Run("set Truck velocity 0,0,0", "set Truck angularVelocity 0,0,0", "send Global ResumeGame");
		Assert.False(Object("Truck").rigidbody.isKinematic);
		Assert.Equal(new Vector3(3f, 0f, 1f), Object("Truck").rigidbody.velocity);
		Assert.Equal(new Vector3(0f, 2f, 0f), Object("Truck").rigidbody.angularVelocity);
	}

	[Fact]
	public void CentresOfMassFollowCgOffsetAndTheMassCenter()
	{
		Run("frames 1");
		Assert.Equal(new Vector3(0f, -0.5f, 0f), Object("Trailer").rigidbody.centerOfMass);
		Assert.Equal(new Vector3(0f, -0.8f, 0.2f), Object("Truck").rigidbody.centerOfMass);
		// Moving MassCenter changes the truck's centre of mass to its new local position on the
		// next frame.
		Run("set MassCenter localPosition 0,-1,0.5", "frames 1");
		Assert.Equal(new Vector3(0f, -1f, 0.5f), Object("Truck").rigidbody.centerOfMass);
	}
}
