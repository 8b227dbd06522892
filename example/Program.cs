// The host's part, which Unity plays: builds the menu (level 0) and level 1 in code, runs the
// frames and a plain physics step, and feeds the joystick from standard input.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public static class Host
{
	/// <summary>
	/// Every object of the loaded level in creation order; Send, Step and Print walk it in this
	/// order, and the tests look objects up in it by name, taking the first match.
	/// </summary>
	public static readonly List<GameObject> objects = new List<GameObject>();
	/// <summary>
	/// Objects sent OnTriggerEnter once the body's x reaches theirs; each is removed when it fires,
	/// so it fires at most once a load.
	/// </summary>
	static readonly List<GameObject> triggers = new List<GameObject>();
	/// <summary>
	/// Rigidbodies that ended the last step on the plane y = 0; membership decides between
	/// OnCollisionEnter, OnCollisionStay and OnCollisionExit.
	/// </summary>
	static readonly HashSet<Rigidbody> onGround = new HashSet<Rigidbody>();
	/// <summary>
	/// Set only by Level; Step reads it only for triggers, and the menu registers none.
	/// </summary>
	static GameObject body;
	static int level;

	public static void Main()
	{
		Load(0);
		// Print is the loop's step, so the scene is printed after each input line; at end of input
		// the menu is loaded and printed once more.
		for (string line; (line = Console.ReadLine()) != null; Print())
			Command(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
		Load(0);
		Print();
	}

	// "H V N" holds the joystick for N frames; "Name" or "Name K" is a button press.
	public static void Command(params string[] words)
	{
		// Three words, as in "0.3 -1 20", set the axes to 0.3 and -1 and run 20 frames; the axes
		// keep those values afterwards. A blank line does nothing.
		if (words.Length == 3)
		{
			CrossPlatformInputManager.SetAxis("Horizontal", float.Parse(words[0]));
			CrossPlatformInputManager.SetAxis("Vertical", float.Parse(words[1]));
			for (int i = int.Parse(words[2]); i > 0; i--)
				Frame();
		}
		else if (words.Length > 0)
		{
			// The second word goes to the handler as an int, as in "OnLevelClick 1"; a single word
			// sends null.
			Send(words[0], words.Length > 1 ? int.Parse(words[1]) : null);
			// A handler that calls Application.LoadLevel only records the index, so the new scene
			// is built here.
			if (Application.loadedLevel != level)
				Load(Application.loadedLevel);
		}
	}

	public static void Load(int newLevel)
	{
		// Recording the level in Application too keeps Command's check from loading it again.
		// Objects, triggers and contacts are dropped, but PlayerPrefs and the axes outlive the
		// load.
		Application.LoadLevel(level = newLevel);
		objects.Clear();
		triggers.Clear();
		onGround.Clear();
		if (level == 0)
			Menu();
		else
			Level();
		// Every object gets Awake before any gets Start; the frame rate is printed after both, so
		// a value set in either shows.
		Send("Awake");
		Send("Start");
		Console.WriteLine($"level {level} targetFrameRate {Application.targetFrameRate}");
	}

	public static void Frame()
	{
		// Forces added in FixedUpdate act in the step that follows, and Update and LateUpdate see
		// the moved positions.
		Send("FixedUpdate");
		Step();
		Send("Update");
		Send("LateUpdate");
	}

	static void Send(string message, object value = null)
	{
		foreach (var o in objects)
			o.SendMessage(message, value);
	}

	// No gravity; drag damps the velocity; the ground is the plane y = 0.
	static void Step()
	{
		foreach (var o in objects)
		{
			var rb = o.GetComponent<Rigidbody>();
			if (rb == null)
				continue;
			var t = o.transform;
			// Damping without gravity: with drag 1 and a step of 0.02 the velocity is divided by
			// 1.02 each frame.
			rb.velocity = rb.velocity / (1 + rb.drag * Time.deltaTime);
			t.position += rb.velocity * Time.deltaTime;
			// angularVelocity.z is taken in radians a second, so π gives 3.6 degrees a frame;
			// multiplying on the left turns about the world z axis.
			t.rotation = Quaternion.Euler(0, 0, rb.angularVelocity.z * Time.deltaTime * 180 / (float)Math.PI) * t.rotation;
			if (t.position.y <= 0)
			{
				// Landing clamps y to 0 and keeps only upward vertical velocity; the first
				// grounded step sends Enter, later ones Stay, and rising off sends Exit.
				t.position = new Vector3(t.position.x, 0, t.position.z);
				rb.velocity = new Vector3(rb.velocity.x, Math.Max(rb.velocity.y, 0), rb.velocity.z);
				o.SendMessage(onGround.Add(rb) ? "OnCollisionEnter" : "OnCollisionStay");
			}
			else if (onGround.Remove(rb))
				o.SendMessage("OnCollisionExit");
		}
		// Iterating a copy lets fired triggers be removed; only x is compared, so the sign at x 2
		// fires once the body's x is 2 or more, whatever its height, and the message carries no
		// argument.
		foreach (var trigger in triggers.ToArray())
			if (body.transform.position.x >= trigger.transform.position.x)
			{
				triggers.Remove(trigger);
				trigger.SendMessage("OnTriggerEnter");
			}
	}

	public static void Print()
	{
		foreach (var o in objects)
		{
			var rb = o.GetComponent<Rigidbody>();
			Console.WriteLine($"{o.name} {(o.activeSelf ? "shown" : "hidden")} {o.transform.position} {o.transform.eulerAngles.z:0.0}"
				+ (rb == null ? "" : $" velocity {rb.velocity} drag {rb.drag:0.00}"));
		}
	}

	static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0)
	{
		var o = new GameObject(name);
		o.transform.SetParent(parent?.transform);
		// The local position is set after parenting, so x and y are relative to the parent.
		o.transform.localPosition = new Vector3(x, y, 0);
		objects.Add(o);
		return o;
	}

	static void Children(GameObject parent, params string[] names)
	{
		foreach (var name in names)
			Make(name, parent);
	}

	// A canvas whose children 5, 6 and 7 are the badge and the two pop-ups.
	static void Menu()
	{
		var canvas = Make("canvas");
		canvas.AddComponent<canvasScript>();
		Make("title", canvas);
		var levels = Make("levels", canvas);
		Make("level 1", levels);
		Make("loading", levels).SetActive(false);
		Children(canvas, "rate us", "info", "image", "achieved", "first pop-up");
		Make("second pop-up", canvas).SetActive(false);
	}

	static void Level()
	{
		body = Make("body", null, 0, 1);
		body.AddComponent<Rigidbody>().drag = 1;
		var berma = body.AddComponent<bermaScript>();
		berma.rotationPOwer = 2;
		berma.power = 30;
		berma.sheitLerpTime = 5;
		// A child at the body's origin, so the pivot moves with the body.
		var pivot = Make("pivot", body);

		var hammer = Make("hammer", null, -1, 1);
		hammer.AddComponent<Rigidbody>().drag = 5;
		var hummer = hammer.AddComponent<hummerScript>();
		hummer.bScript = berma;
		hummer.centerOfRotation = pivot.transform;
		hummer.rate = 3;
		hummer.power = 5000;
		hummer.rotationSpeed = 5;
		hummer.minDistanceRange = 0.5f;
		hummer.collisionDrag = 8;
		// The head and the handle, then the poses that they ease toward.
		foreach (var angle in new float[] { 0, 0, 30, -30, 90, -90 })
			Make("head", hammer).transform.localRotation = Quaternion.Euler(0, 0, angle);

		Make("follower").AddComponent<followingHummer>().hummer = hammer.transform;
		var camera = Make("camera");
		camera.transform.position = new Vector3(0, 1, -10);
		camera.AddComponent<cameraScript>().objectToFollow = body.transform;

		var canvas = Make("canvas");
		Children(canvas, "jump", "restart");
		var joystick = Make("joystick", canvas);
		// The joystick's script is stored in the canvas's fingerControll.
		canvas.AddComponent<fingerControll>().shitty = joystick.AddComponent<joystickScript>();
		Make("finger", joystick);

		var sign = Make("sign", null, 2);
		sign.AddComponent<thisWayScam>();
		Children(sign, "post", "this way", "sorry");

		var popUpCanvas = Make("pop-up canvas");
		Make("pop-up", popUpCanvas).SetActive(false);
		var finish = Make("finish", null, 4);
		// The finish's script is given the pop-up canvas's wateverScript.
		finish.AddComponent<collisionDetection>().wut = popUpCanvas.AddComponent<wateverScript>();
		// The sign at x 2 and the finish at x 4 are registered as triggers, in that order, after
		// everything is built.
		triggers.Add(sign);
		triggers.Add(finish);
	}
}
