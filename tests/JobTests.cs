/*
 * Each test rebuilds the example's scene and drives it like a player, one typed line per frame.
 * Play saves the bike choice, reloads through Program.Load and points the console at a fresh
 * StringWriter, so that drawn labels and messages can be searched. The scene, PlayerPrefs and
 * Input keys are static and shared, so every test begins with Play. Helpers find components by
 * hierarchy path and measure the camera's distance from a point above a bike.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Each test lays out the example's scene and plays typed lines through the stand-in's frames.
public class JobTests {
	static readonly string[] bikes = { "Motorbike1", "Motorbike2", "Motorbike3" };
	static StringWriter console;

	/// <summary>
	/// With no lines, no frame runs and Start waits for the first Hold or Frame; the result is the
	/// state line of the last frame.
	/// </summary>
	static string Play (int motor, params string[] lines) {
		PlayerPrefs.SetInt("MotorChoosed", motor);
		Program.Load();
		Console.SetOut(console = new StringWriter());
		string state = null;
		foreach (string line in lines) state = Program.Frame(line);
		return state;
	}

	/// <summary>
	/// Application.Frame lets keys go after each frame, so a held key is typed again on every
	/// frame.
	/// </summary>
	static void Hold (string keys, int frames) {
		for (int i = 0; i < frames; i++) Program.Frame(keys);
	}
	/// <summary>
	/// A path without a leading "/" matches by suffix; a missing or inactive object makes Find
	/// return null, and this throws.
	/// </summary>
	static T Of<T> (string path) where T : Component { return GameObject.Find(path).GetComponent<T>(); }
	static Transform Cam { get { return GameObject.Find("Main Camera").transform; } }

	/// <summary>
	/// The distance to the point 5 above the bike: a camera at (0, 5, -5) behind a bike at the
	/// origin gives 5.
	/// </summary>
	static float FromPivot (string bike) {
		return (Cam.position - Of<Transform>(bike).position - new Vector3(0, 5, 0)).magnitude;
	}

	static void AssertActive (string chosen) {
		foreach (string bike in bikes) {
			Assert.Equal(bike == chosen, Of<BikeControl>(bike).activeBike);
			Assert.Equal(bike == chosen, Of<BikeGUI>(bike).enabled);
		}
	}

	/// <summary>
	/// The out-of-range choice 7 is expected to fall back to Motorbike1.
	/// </summary>
	[Theory]
	[InlineData(1, "Motorbike1")]
	[InlineData(2, "Motorbike2")]
	[InlineData(3, "Motorbike3")]
	[InlineData(7, "Motorbike1")]
	public void StartChoosesTheSavedBike (int motor, string chosen) {
		Assert.Contains(": " + chosen + " camera", Play(motor, ""));
		AssertActive(chosen);
		Assert.Equal(Of<Transform>(chosen).position.x, Cam.position.x, 3);
		Program.Frame("C");
		Assert.Equal(Of<Transform>(chosen + "/Components/View-1").position, Cam.position);
	}

	[Fact]
	public void MotorButtonCyclesBikesWithoutSavingTheChoice () {
		Play(2, "");
		// From saved choice 2, each Motor click moves on and wraps from 3 to 1, while each C
		// advances the view.
		string[] cycle = { "Motorbike3", "Motorbike1", "Motorbike2", "Motorbike3" };
		for (int i = 0; i < 3; i++) {
			Program.Frame("Motor C");
			AssertActive(cycle[i]);
			Assert.Equal(Of<Transform>(cycle[i] + "/Components/View-" + (i + 1)).position, Cam.position);
		}
		Program.Frame("Motor");
		// Restart's reload happens after its frame, so the next frame runs Start and shows that
		// Motor left the saved choice alone.
		Program.Frame("Restart");
		Program.Frame("");
		AssertActive("Motorbike2");
	}

	[Fact]
	public void CameraKeyAndButtonCycleFollowAndViews () {
		Play(1, "");
		string[] presses = { "C", "Camera", "C" };
		for (int v = 1; v <= 3; v++) {
			Program.Frame(presses[v - 1]);
			Transform view = Of<Transform>("Motorbike1/Components/View-" + v);
			Assert.Equal(view.position, Cam.position);
			Assert.NotEqual(view.eulerAngles.y, Cam.eulerAngles.y, 1);
		}
		// View-3's yaw is 150 * 3 = 450, which is 90, and the camera eases to it.
		Hold("", 100);
		Assert.Equal(90, Cam.eulerAngles.y, 1);
		Program.Frame("Camera");
		Assert.Equal(5, FromPivot("Motorbike1"), 3);
	}

	[Fact]
	public void FollowCameraEasesToTheHeadingAndTurnsRoundInReverse () {
		Play(1, "");
		Of<Transform>("Motorbike1").eulerAngles = new Vector3(0, 90, 0);
		Program.Frame("");
		Assert.InRange(Cam.eulerAngles.y, 0.1f, 80);
		Hold("", 200);
		Assert.Equal(new Vector3(20, 90, 0).ToString(), Cam.eulerAngles.ToString());
		Assert.True(Cam.position.x < 0);
		Assert.Equal(5, FromPivot("Motorbike1"), 3);

		// From a standstill DownArrow picks gear 0, and the camera is expected to face the other
		// way.
		Hold("DownArrow", 200);
		Assert.Equal(0, Of<BikeControl>("Motorbike1").currentGear);
		Assert.Equal(270, Cam.eulerAngles.y, 1);
	}

	[Fact]
	public void WallBehindMotorbike2ShortensTheFollowDistance () {
		// The wall spans x 4..6 and z -3.5..-2.5, so a ray back from the pivot (5, 5, 0) enters it
		// at 2.5. Motorbike3 at x 10 misses it.
		Play(2, "");
		Assert.InRange(FromPivot("Motorbike2"), 2, 3);
		Program.Frame("Motor");
		Assert.Equal(5, FromPivot("Motorbike3"), 3);
	}

	[Fact]
	public void FieldOfViewFollowsSpeedWithinTheClamp () {
		Play(1);
		Hold("UpArrow", 10);
		BikeControl bike = Of<BikeControl>("Motorbike1");
		// Each frame adds 120 * 0.02 = 2.4, so 10 frames give 24 and a field of view of 62.4.
		Assert.Equal(bike.speed / 10 + 60, Cam.camera.fieldOfView, 3);
		bike.speed = 500;
		Program.Frame("");
		Assert.Equal(80, Cam.camera.fieldOfView);
	}

	[Fact]
	public void BlurRisesWithNitroAndFallsWithout () {
		Play(1);
		Hold("LeftShift", 30);
		float nitro = Of<MotionBlur>("Main Camera").blurAmount;
		Assert.InRange(nitro, 0.7f, 0.8f);
		Program.Frame("");
		Assert.InRange(Of<MotionBlur>("Main Camera").blurAmount, 0.01f, nitro - 0.01f);
	}

	[Theory]
	[InlineData("R")]
	[InlineData("Restart")]
	public void RestartReloadsTheSceneWithTheSavedBike (string word) {
		Play(1);
		Hold("UpArrow", 5);
		GameObject before = GameObject.Find("Motorbike1");
		PlayerPrefs.SetInt("MotorChoosed", 3);
		Program.Frame(word);
		Assert.NotSame(before, GameObject.Find("Motorbike1"));
		Assert.StartsWith("frame", Program.Frame(""));
		AssertActive("Motorbike3");
		Assert.Equal(0, Of<BikeControl>("Motorbike3").speed);
	}

	[Theory]
	[InlineData("Q")]
	[InlineData("Quit")]
	public void QuitAsksForTheMenuSceneAndEnds (string word) {
		Assert.Null(Play(1, "", word));
		Assert.Contains("LoadLevel(\"Start\")", console.ToString());
	}

	[Fact]
	public void AIControllerCountsActiveCarsAndLabelsWhileShown () {
		Play(1, "");
		// Car3 is inactive, so only two of the three cars count.
		Assert.Equal(2, Of<AIContoller>("AI").numCars);
		Assert.Contains("MaxCars: 2/8", console.ToString());
		Of<AIContoller>("AI").showGUI = false;
		Console.SetOut(console = new StringWriter());
		Program.Frame("");
		Assert.DoesNotContain("MaxCars", console.ToString());
	}

	[Fact]
	public void OnlyTheActiveBikeRidesOnTheKeys () {
		Play(2);
		Hold("UpArrow", 100);
		BikeControl bike = Of<BikeControl>("Motorbike2");
		// Speed reaches 120 after 50 frames. Nitro then adds 3 a frame up to 150, and braking
		// removes 2.4 a frame, giving 150 - 24 = 126 with the gear kept.
		Assert.Equal(new[] { 0f, 120, 0 }, bikes.Select(b => Of<BikeControl>(b).speed));
		Assert.Equal(1, bike.currentGear);
		Hold("UpArrow LeftShift", 20);
		Assert.Equal(bike.bikeSetting.shiftPower, bike.curTorque);
		Assert.Equal(150, bike.speed);
		Hold("DownArrow", 10);
		Assert.Equal(bike.bikeSetting.bikePower, bike.curTorque);
		Assert.Equal(126, bike.speed, 3);
		Assert.Equal(1, bike.currentGear);
		Hold("", 100);
		Assert.Equal(0, bike.speed);
		Program.Frame("DownArrow");
		Assert.Equal(0, bike.currentGear);
		Assert.True(bike.speed > 0);
		Assert.Equal(new[] { 0f, 0 }, new[] { "Motorbike1", "Motorbike3" }.Select(b => Of<BikeControl>(b).speed));
	}

	[Fact]
	public void OnlyTheActiveBikesHudDraws () {
		// Start and one Update both run in that single frame: speed 2.4 prints as 2.
		Play(3, "UpArrow");
		Assert.Single(console.ToString().Split('\n'), line => line.StartsWith("Speed:"));
		Assert.Contains("Speed: 2 Gear: 1", console.ToString());
	}
}
