/*
 * Each test drives the built scene with the same command lines that the host reads, then checks
 * the game's state through the components it gets by object name: the contact sounds and fault
 * points, the gate counter and its lock, the parking target's two ends and the lamps' timing.
 */
using UnityEngine;
using Xunit;

public class CourseTests : SceneTest
{
	[Fact]
	public void EachContactButBetonCentreIsAFaultWithTheClipItsNameSelects()
	{
		GameMain gameMain = Get<GameMain>("Player");
		string printed = Run("collide Truck shipping_container");
		Assert.Contains("PlayClipAtPoint fem_kontenerHit at (0, 0, 0) volume 0.8", printed);
		Assert.DoesNotContain("epuletHit", printed);
		Assert.Equal(1, gameMain.faultPoints);
		Assert.Contains("PlayClipAtPoint epuletHit", Run("collide Truck house"));
		// A contact with beton_centre plays no clip and adds no fault, so the total stays at the 2
		// from the house contact.
		Assert.DoesNotContain("PlayClipAtPoint", Run("collide Truck beton_centre"));
		Assert.Equal(2, gameMain.faultPoints);
		Assert.DoesNotContain("PlayClipAtPoint", Run("collide Truck gate"));
		Assert.Equal(3, gameMain.faultPoints);
		// Of the four contacts, only the one with the gate is added to the gate counter.
		Assert.Equal(1, Get<Globals>("Global").gate_collisonNum);
	}

	[Fact]
	public void ATargetTriggerIsHandedToGameMain()
	{
		Run("enter Truck target_7");
		GameMain gameMain = Get<GameMain>("Player");
		Assert.True(gameMain.bEnableTargetCheck);
		Assert.Equal("target_7", gameMain.targetCollider.name);
		Assert.Equal("Truck", gameMain.currentColliderName);
	}

	[Fact]
	public void AGateCountsOnceAnEntryOrAgainAfterItsMinuteLock()
	{
		Globals globals = Get<Globals>("Global");
		Run("enter Truck gate", "enter Truck gate");
		Assert.Equal(1, globals.gate_collisonNum);
		Run("exit Truck gate", "enter Truck gate");
		Assert.Equal(2, globals.gate_collisonNum);
		// At 60 frames a second, 3590 frames is about 59.8 s, still inside the minute; the 20 more
		// frames below make 3610, about 60.2 s, which is past it.
		Run("frames 3590", "enter Truck gate");
		Assert.Equal(2, globals.gate_collisonNum);
		Run("frames 20", "enter Truck gate");
		Assert.Equal(3, globals.gate_collisonNum);
	}

	[Fact]
	public void TenGateCountsAskForTheXmasGatePlacement()
	{
		Run("frames 1", "set Global bEnableTimer false", "set Global gate_collisonNum 9", "frames 1");
		Assert.DoesNotContain("XmasGate", Output);
		Assert.Contains("ShowChartboostPlacement [XmasGate]", Run("enter Truck gate", "frames 1"));
		Assert.Equal(0, Get<Globals>("Global").gate_collisonNum);
	}

	[Fact]
	public void TheParkingTargetKnowsWhichEndIsInsideAndWhichCameFirst()
	{
		Run("enter Target BackCollider", "enter Target FrontCollider");
		TargetColliderHelper target = Get<TargetColliderHelper>("Target");
		Assert.True(target.FrontColliderIsEnter && target.BackColliderIsEnter);
		Assert.True(target.bBackisFirst);
		Assert.False(target.bFrontisFirst);
		Run("exit Target BackCollider");
		Assert.False(target.BackColliderIsEnter);
		Assert.True(target.FrontColliderIsEnter);
	}

	[Fact]
	public void GreenIsLitAtStartThenTheLampsSwapEverySTime()
	{
		Renderer green = Get<Renderer>("GreenLamp"), red = Get<Renderer>("RedLamp");
		// With sTime set to 1, 65 frames is about 1.08 s, just past the first swap, and the 60
		// frames after that reach the second.
		Run("set Lamps sTime 1", "frames 1");
		Assert.True(green.enabled && !red.enabled);
		Run("frames 65");
		Assert.True(!green.enabled && red.enabled);
		Run("frames 60");
		Assert.True(green.enabled && !red.enabled);
	}
}
