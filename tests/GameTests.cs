/*
 * Drives the Host as Unity would: each test loads a level, sends button commands or holds the
 * joystick for some frames, and then checks objects found by name, their transforms and
 * PlayerPrefs. The scene lists, PlayerPrefs and the axes are static, so each test calls Host.Load
 * before it checks anything, and tests that depend on finishedLevels set it first. Console output
 * goes to a writer per test, which is how the store link printed by OpenURL is checked. A few
 * tests call script methods or SendMessage directly instead of going through Command.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The scene, PlayerPrefs and the axes are shared.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
	/// <summary>
	/// Takes the first object with that name, so the repeated "head" children are reached with
	/// GetChild instead.
	/// </summary>
	static GameObject Get(string name) => Host.objects.First(o => o.name == name);

	static bool Shown(string name) => Get(name).activeSelf;

	/// <summary>
	/// Goes through Command's three-word path, so the axes stay at h and v afterwards.
	/// </summary>
	static void Hold(string h, string v, int frames) => Host.Command(h, v, frames.ToString());

	readonly StringWriter printed = new StringWriter();

	/// <summary>
	/// xUnit makes a new instance for each test, so each gets an empty writer.
	/// </summary>
	public GameTests() => Console.SetOut(printed);

	const string store = "OpenURL http://play.google.com/store/apps/details?id=com.example.app";

	[Fact]
	public void MenuShowsTheBadgeAndFirstPopUpOnceALevelIsFinished()
	{
		// The flag is set before the menu loads because the menu is checked right after loading,
		// with no frame run.
		foreach (var finished in new[] { 0, 1 })
		{
			PlayerPrefs.SetInt("finishedLevels", finished);
			Host.Load(0);
			Assert.Equal(finished == 1, Shown("achieved"));
			Assert.Equal(finished == 1, Shown("first pop-up"));
		}
	}

	[Fact]
	public void MenuButtons()
	{
		PlayerPrefs.SetInt("finishedLevels", 1);
		Host.Load(0);
		Host.Command("closingFirstPopUp");
		Assert.False(Shown("first pop-up"));
		Host.Command("activatingSecondPopUp");
		Assert.True(Shown("second pop-up"));
		Host.Command("closingSecondPopUp");
		Assert.False(Shown("second pop-up"));
		Host.Command("rateUsClicked");
		Assert.Contains(store, printed.ToString());
		// Fetched before the click: loading level 1 clears the object list, so the menu's objects
		// can no longer be found by name.
		var loading = Get("loading");
		Host.Command("OnLevelClick", "1");
		Assert.True(loading.activeSelf);
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void FinishShowsItsPopUpAndSavesTheLevel()
	{
		PlayerPrefs.SetInt("finishedLevels", 0);
		Host.Load(1);
		Assert.False(Shown("pop-up"));
		// x 4 is the finish's x and past the sign's, so the one step fires both triggers.
		Get("body").transform.position = new Vector3(4, 1, 0);
		Host.Frame();
		Assert.True(Shown("pop-up"));
		Assert.Equal(1, PlayerPrefs.GetInt("finishedLevels"));
		Host.Command("rateUsClicked");
		Assert.Contains(store, printed.ToString());
		Host.Command("disablePopUp");
		Assert.False(Shown("pop-up"));
	}

	[Fact]
	public void SignSwapsWhenTheBodyReachesIt()
	{
		Host.Load(1);
		Assert.True(Shown("this way"));
		Assert.False(Shown("sorry"));
		// x 2 reaches the sign but not the finish at x 4.
		Get("body").transform.position = new Vector3(2, 1, 0);
		Host.Frame();
		Assert.False(Shown("this way"));
		Assert.True(Shown("sorry"));
	}

	[Fact]
	public void CameraKeepsItsOffsetToTheBody()
	{
		Host.Load(1);
		Assert.Equal(50, Application.targetFrameRate);
		var camera = Get("camera").transform;
		var body = Get("body").transform;
		var offset = camera.position - body.position;
		body.position = new Vector3(3, 2, 0);
		Host.Frame();
		// Exact equality: the offset must hold after the very frame in which the body moved.
		Assert.Equal(body.position + offset, camera.position);
	}

	[Fact]
	public void FollowerStandsWhereTheHammerIs()
	{
		Host.Load(1);
		Hold("-1", "-1", 5);
		Assert.Equal(Get("hammer").transform.position, Get("follower").transform.position);
	}

	[Fact]
	public void FingerShowsWhileTheJoystickIsLetGoForAMinute()
	{
		Host.Load(1);
		Hold("1", "0", 2);
		Assert.False(Shown("finger"));
		Hold("0", "0", 2);
		Assert.True(Shown("finger"));
		// 3000 frames of 0.02 s make a minute, after which the finger hides again.
		Hold("0", "0", 3000);
		Assert.False(Shown("finger"));
	}

	/// <summary>
	/// Compares the right axes, within 2 degrees.
	/// </summary>
	static bool Near(Transform a, Transform b) => Vector3.Angle(a.right, b.right) < 2;

	[Fact]
	public void HammerGoesWhereTheJoystickPointsAndTurnsItsHead()
	{
		Host.Load(1);
		var hammer = Get("hammer").transform;
		// With the pivot at the body's start (0, 1) and a rate of 3, the target is (0.9, 1.9, 0).
		var target = Get("pivot").transform.position + new Vector3(0.3f, 0.3f, 0) * hammer.GetComponent<hummerScript>().rate;
		Hold("0.3", "0.3", 100);
		Assert.True((target - hammer.position).magnitude < 0.1f);
		// Up and right eases the head and handle to the 30 and -30 degree poses; down and right,
		// to 90 and -90.
		Assert.True(Near(hammer.GetChild(0), hammer.GetChild(2)) && Near(hammer.GetChild(1), hammer.GetChild(3)));
		Hold("0.3", "-0.3", 100);
		Assert.True(Near(hammer.GetChild(0), hammer.GetChild(4)) && Near(hammer.GetChild(1), hammer.GetChild(5)));
	}

	[Fact]
	public void HammerContactsSetTheBodysDrag()
	{
		Host.Load(1);
		var hammer = Get("hammer");
		var body = Get("body").GetComponent<Rigidbody>();
		// 8 and 1, as Level sets them.
		float collisionDrag = hammer.GetComponent<hummerScript>().collisionDrag, normalDrag = body.drag;
		void After(string message, float drag)
		{
			hammer.SendMessage(message);
			// A hundred frames let the eased drag settle: at 5 × 0.02 = 0.1 of the gap a frame,
			// 0.9^100 of it, about 3e-5, is left, within two decimals.
			Hold("0", "0", 100);
			Assert.Equal(drag, body.drag, 2);
		}
		// Two enters, so the drag returns to normal only after the second exit; the unmatched exit
		// sent later must not stop the following pair from acting as one contact.
		hammer.SendMessage("OnCollisionEnter");
		After("OnCollisionEnter", collisionDrag);
		After("OnCollisionExit", collisionDrag);
		After("OnCollisionExit", normalDrag);
		hammer.SendMessage("OnCollisionExit");
		After("OnCollisionEnter", collisionDrag);
		After("OnCollisionExit", normalDrag);
	}

	[Fact]
	public void HammerPressedIntoTheGroundLeversTheBody()
	{
		Host.Load(1);
		Hold("0.3", "-1", 20);
		Hold("-1", "-1", 20);
		Assert.True(Get("body").transform.position.x > 2);
	}

	[Fact]
	public void LeverPushesOnlyWhileTheJoystickMovesAlongIt()
	{
		Host.Load(1);
		var body = Get("body").GetComponent<Rigidbody>();
		var hammer = Get("hammer").transform;
		hammer.position = Vector3.zero;
		float Push()
		{
			float before = body.velocity.y;
			body.GetComponent<bermaScript>().addForce(new Vector3(0, -2, 0), hammer, new Vector3(0, -1, 0));
			return body.velocity.y - before;
		}
		// Both pushes use the same arguments, so they differ only in what the first call left
		// behind; the first must add over 50 times the second's upward velocity.
		float moving = Push(), still = Push();
		Assert.True(still > 0 && moving > 50 * still);
	}

	[Fact]
	public void BodyTiltSnapsBack()
	{
		Host.Load(1);
		var body = Get("body").transform;
		// Tilts past 20 degrees either way snap to the limit in one frame: 45 becomes 20, and 300,
		// that is -60, becomes 340, that is -20.
		foreach (var (tilt, snapped) in new[] { (45f, 20f), (300f, 340f) })
		{
			body.rotation = Quaternion.Euler(0, 0, tilt);
			Host.Frame();
			Assert.Equal(snapped, body.eulerAngles.z, 1);
		}
	}

	[Fact]
	public void BodyDragEasesTowardWhatWasSet()
	{
		Host.Load(1);
		var body = Get("body").GetComponent<Rigidbody>();
		var berma = body.GetComponent<bermaScript>();
		float before = body.drag;
		berma.setDrag(6);
		Host.Frame();
		// With the drag at 1 from Level, a target of 6 and 5 × 0.02 = 0.1 of the gap a frame, the
		// expected drag is 1.5.
		Assert.Equal(before + (6 - before) * berma.sheitLerpTime * Time.deltaTime, body.drag, 4);
	}

	[Fact]
	public void JumpButtonFlipsJump()
	{
		Host.Load(1);
		var berma = Get("body").GetComponent<bermaScript>();
		Host.Command("setJump");
		Assert.True(berma.jump);
		Host.Command("setJump");
		Assert.False(berma.jump);
	}
}
