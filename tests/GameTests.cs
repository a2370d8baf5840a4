// Tests of the game's behaviour, run through the example's commands.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// All tests share the engine's static state, including objects, Input and the Leap frame. Each
/// test therefore begins with Program.Start, and the assembly attribute runs the tests one at a
/// time.
/// </summary>
public class GameTests
{
	static void Play(params string[] commands)
	{
		foreach (var command in commands) Program.Run(command);
	}

	static GameObject Find(string name) => GameObject.Find(name);

	// From the start screen into the game, one frame in.
	static void StartGame()
	{
		Program.Start();
		// wait 8 runs 400 frames, so the start screen's eight seconds have passed. Return makes
		// that frame load the game at its end, and wait 0.02 runs the game scene's first frame,
		// where Awake and Start are called.
		Play("wait 8", "press Return", "wait 0.02");
	}

	static Rigidbody StillHips()
	{
		var hips = Find("Hips");
		// The test of the wobble shows that a push needs Random.value to beat the chance; a value
		// below 1 cannot beat 1, and the zeroed velocity gives a known start.
		hips.GetComponent<DrunkWobble>().wobbleChance = 1;
		hips.rigidbody.velocity = Vector3.zero;
		return hips.rigidbody;
	}

	[Fact]
	public void StartScreenLoadsTheGameOnlyAfterEightSecondsAndBackQuits()
	{
		Program.Start();
		// After 399 frames, Return is pressed on a frame with Time.time = 399 / 50 = 7.98, which
		// is too early. The later Return runs at 8.00 and loads the game.
		Play("wait 7.98", "press Return", "press 360_Back");
		Assert.Equal("DrunkStart", Application.loadedLevelName);
		Assert.True(Application.hasQuit);
		Play("press Return");
		Assert.Equal("DrunkGame", Application.loadedLevelName);
	}

	[Fact]
	public void AxesSetTheNecksVelocityOnThePhysicsStep()
	{
		StartGame();
		Play("axis Vertical 1", "axis Horizontal -0.5", "wait 0.02");
		// Vertical 1 and Horizontal -0.5 are expected to give twice the axes, with x from
		// Horizontal and z from Vertical.
		Assert.Equal(new Vector3(-1, 0, 2), Find("Neck").rigidbody.velocity);
	}

	[Fact]
	public void StartButtonReloadsTheGameAndBackGoesToTheStartScreen()
	{
		StartGame();
		var neck = Find("Neck");
		Play("press 360_Start");
		Assert.NotSame(neck, Find("Neck"));
		Play("press 360_Back");
		Assert.Equal("DrunkStart", Application.loadedLevelName);
	}

	[Fact]
	public void DrunkMeterSetsTheBlurAndHoldsItAtOne()
	{
		StartGame();
		var blur = Find("Main Camera").GetComponent<MotionBlur>();
		for (int i = 0; i < 13; i++) Play("send DrunkCarl IncreaseDrunkMeter");
		Assert.Equal((1f, true), (blur.blurAmount, blur.extraBlur));
		Play("send DrunkCarl DecreaseDrunkMeter");
		Assert.Equal((0.96f, false), (blur.blurAmount, blur.extraBlur));
	}

	[Fact]
	public void CarKnocksTheCharacterDownAndTheLevelReloadsThreeSecondsLater()
	{
		StartGame();
		var hips = StillHips();
		var parts = new[] { Find("LeftFoot"), Find("RightFoot"), Find("LeftLeg"), Find("RightLeg"), Find("Neck") };
		Play("touch DrunkCarl Ground");
		Assert.All(parts, part => Assert.True(part.active && part.rigidbody.constraints != RigidbodyConstraints.None));
		Assert.Equal(Vector3.zero, hips.velocity);
		Play("touch DrunkCarl Car");
		Assert.Equal(new Vector3(200, 50, 10), hips.velocity);
		Assert.All(parts, part => Assert.Equal(RigidbodyConstraints.None, part.rigidbody.constraints));
		Assert.All(parts[..4], part => Assert.False(part.active));
		Play("wait 2.9");
		Assert.Same(hips, Find("Hips").rigidbody);
		Play("wait 0.2");
		Assert.NotSame(hips, Find("Hips").rigidbody);
	}

	[Fact]
	public void FootOnTheGroundFreezesUntilSpaceLiftsIt()
	{
		StartGame();
		Rigidbody foot = Find("RightFoot").rigidbody, leg = Find("RightLeg").rigidbody;
		Play("touch RightFoot Ground");
		// 94 = FreezePosition 14 + FreezeRotationX 16 + FreezeRotationZ 64.
		Assert.Equal((RigidbodyConstraints.FreezePosition, (RigidbodyConstraints)94), (leg.constraints, foot.constraints));
		Play("press Space");
		Assert.False(foot.collider.enabled);
		// The OR of the two values is None only when both have been cleared.
		Assert.Equal(RigidbodyConstraints.None, leg.constraints | foot.constraints);
		Play("release Space", "touch RightFoot Car");
		Assert.True(foot.collider.enabled);
		Assert.Equal(RigidbodyConstraints.None, leg.constraints | foot.constraints);
	}

	[Fact]
	public void WobblePushesSidewaysOnlyWhenRandomValueBeatsTheChance()
	{
		StartGame();
		var hips = StillHips();
		Play("wait 0.2");
		Assert.Equal(0f, hips.velocity.magnitude);
		hips.GetComponent<DrunkWobble>().wobbleChance = 0;
		Play("wait 0.02");
		Assert.NotEqual(0f, hips.velocity.magnitude);
		Assert.Equal(0f, hips.velocity.y);
	}

	[Fact]
	public void HandTurnsThePlayerPitchesTheCameraAndMovesPastTheDeadZones()
	{
		StartGame();
		var player = Find("Player").transform;
		var motor = player.GetComponent<CharacterMotor>();
		// Palm at (0, 150, -100), normal (0.1, -1, 0), direction (0, 0.1, -1) and five fingers;
		// this small tilt is expected to stay inside the dead zone for turning while moving
		// forward by 3.
		Play("hand 0 150 -100 0.1 -1 0 0 0.1 -1 5");
		Assert.Equal(Quaternion.identity, player.rotation);
		Assert.Equal(new Vector3(0, 0, 3), motor.inputMoveDirection);
		Play("hand 0 150 -100 0.5 -1 0 0 0.5 -1 5");
		// The roll of normal (0.5, -1, 0) is atan2(0.5, 1) ≈ 0.4636. Scaled by -3 and taken as
		// degrees, it is about -1.39°, and the expected quaternion y is the sine of half that
		// angle in radians.
		double half = -3 * Math.Atan2(0.5, 1) * Math.PI / 360;
		Assert.Equal(Math.Sin(half), player.rotation.y, 4);
		Assert.Equal(Math.Sin(half), player.GetComponent<LeapCharacterController>().cameraPivot.rotation.x, 4);
		Assert.Equal(3 * Math.Sin(2 * half), motor.inputMoveDirection.x, 4);
		var (turned, moving) = (player.rotation, motor.inputMoveDirection);
		// No hands at all are expected to leave the last turn and movement unchanged.
		Play("hand");
		Assert.Equal((turned, moving), (player.rotation, motor.inputMoveDirection));
	}

	[Fact]
	public void RestartReplacesTheCallerWithAPrefabCopyAtTheOrigin()
	{
		StartGame();
		// The fourth word passes the scene's DrunkCarl object as the argument to Restart.
		Play("send GameController Restart DrunkCarl");
		Assert.Null(Find("DrunkCarl"));
		Assert.Equal(Vector3.zero, Find("DrunkCarl(Clone)").GetComponent<CharController>().transform.position);
	}

	[Fact]
	public void ContactPlaysTheImpactClip()
	{
		StartGame();
		Play("touch LeftFoot Ground");
		var foot = Find("LeftFoot");
		var audio = foot.GetComponent<AudioSource>();
		Assert.Equal((foot.GetComponent<PlayAudioOnCollision>().playOnImpact, 0.7f), (audio.lastClip, audio.lastVolume));
	}

	[Fact]
	public void BillboardFacesTheMainCamera()
	{
		StartGame();
		var billboard = Find("Billboard").transform;
		Find("Main Camera").transform.position = new Vector3(4, 0, 3);
		Play("wait 0.02");
		var toCamera = new Vector3(4, 0, 3) - billboard.position;
		Assert.Equal(0f, (billboard.forward - toCamera * (1 / toCamera.magnitude)).magnitude, 4);
	}

	[Fact]
	public void UpdateCarlFollowsDrunkCarl()
	{
		StartGame();
		Find("DrunkCarl").transform.localPosition = new Vector3(1, 2, 3);
		Play("wait 0.02");
		Assert.Equal(new Vector3(1, 2, 3), Find("CarlFollower").transform.localPosition);
	}

	[Fact]
	public void UpdateRotationTurnsOnUpdateAndFixedUpdateOnlyWithACameraRig()
	{
		Assert.Equal(2, RotationLogs(true));
		Assert.Equal(10f, Find("Head").transform.localRotation.y);
		Assert.Equal(0, RotationLogs(false));
	}

	// The logs of the game's first frame, with or without the rig.
	static int RotationLogs(bool rig)
	{
		Program.Start();
		Play("wait 8", "press Return");
		if (!rig) UnityEngine.Object.Destroy(Find("OVRCameraRig"));
		var (stdout, log) = (Console.Out, new StringWriter());
		Console.SetOut(log);
		Play("wait 0.02");
		Console.SetOut(stdout);
		// Splitting on the message gives one more piece than the number of occurrences.
		return log.ToString().Split("Setting rotation based on view").Length - 1;
	}
}
