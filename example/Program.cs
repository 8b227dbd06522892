// The host's part, which Unity plays for these scripts: builds the menu (level 0) and a level
// (level 1) in code, runs the frames and a plain physics step, and feeds the joystick from
// standard input, one command a line.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public static class Host
{
	public static readonly List<GameObject> objects = new List<GameObject>();
	static readonly List<GameObject> triggers = new List<GameObject>();
	static readonly HashSet<Rigidbody> onGround = new HashSet<Rigidbody>();
	static GameObject body;
	static int level;

	public static void Main()
	{
		Run(Console.In);
	}

	public static void Run(TextReader input)
	{
		Load(0);
		for (string line; (line = input.ReadLine()) != null; Print())
			Command(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
		Load(0);
		Print();
	}

	// "H V N" holds the joystick for N frames; "Name" or "Name K" is a button press.
	public static void Command(params string[] words)
	{
		if (words.Length == 3)
		{
			CrossPlatformInputManager.SetAxis("Horizontal", float.Parse(words[0]));
			CrossPlatformInputManager.SetAxis("Vertical", float.Parse(words[1]));
			for (int i = int.Parse(words[2]); i > 0; i--)
				Frame();
		}
		else if (words.Length > 0)
		{
			Send(words[0], words.Length > 1 ? int.Parse(words[1]) : null);
			if (Application.loadedLevel != level)
				Load(Application.loadedLevel);
		}
	}

	public static void Load(int newLevel)
	{
		Application.LoadLevel(level = newLevel);
		objects.Clear();
		triggers.Clear();
		onGround.Clear();
		if (level == 0)
			Menu();
		else
			Level();
		Send("Awake");
		Send("Start");
		Console.WriteLine($"level {level} targetFrameRate {Application.targetFrameRate}");
	}

	public static void Frame()
	{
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
			rb.velocity = rb.velocity / (1 + rb.drag * Time.deltaTime);
			t.position = t.position + rb.velocity * Time.deltaTime;
			t.rotation = Quaternion.Euler(0, 0, rb.angularVelocity.z * Time.deltaTime * 180 / (float)Math.PI) * t.rotation;
			if (t.position.y <= 0)
			{
				t.position = new Vector3(t.position.x, 0, t.position.z);
				rb.velocity = new Vector3(rb.velocity.x, Math.Max(rb.velocity.y, 0), rb.velocity.z);
				o.SendMessage(onGround.Add(rb) ? "OnCollisionEnter" : "OnCollisionStay");
			}
			else if (onGround.Remove(rb))
				o.SendMessage("OnCollisionExit");
		}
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

	static GameObject Make(string name, float x, float y, GameObject parent = null, bool shown = true)
	{
		var o = new GameObject(name);
		o.transform.position = new Vector3(x, y, 0);
		o.transform.SetParent(parent?.transform);
		o.SetActive(shown);
		objects.Add(o);
		return o;
	}

	// A canvas whose children 5, 6 and 7 are the badge and the two pop-ups.
	static void Menu()
	{
		var canvas = Make("canvas", 0, 0);
		canvas.AddComponent<canvasScript>();
		Make("title", 0, 0, canvas);
		var levels = Make("levels", 0, 0, canvas);
		Make("level 1", 0, 0, levels);
		Make("loading", 0, 0, levels, false);
		Make("rate us", 0, 0, canvas);
		Make("about", 0, 0, canvas);
		Make("more", 0, 0, canvas);
		Make("achieved", 0, 0, canvas);
		Make("first pop-up", 0, 0, canvas);
		Make("second pop-up", 0, 0, canvas, false);
	}

	static void Level()
	{
		body = Make("body", 0, 1);
		var bodyRb = body.AddComponent<Rigidbody>();
		bodyRb.drag = 1;
		var berma = body.AddComponent<bermaScript>();
		berma.rotationPOwer = 2;
		berma.power = 30;
		berma.sheitLerpTime = 5;
		var pivot = Make("pivot", 0, 1, body);

		var hammer = Make("hammer", -1, 1);
		hammer.AddComponent<Rigidbody>().drag = 5;
		var hummer = hammer.AddComponent<hummerScript>();
		hummer.bScript = berma;
		hummer.centerOfRotation = pivot.transform;
		hummer.rate = 3;
		hummer.power = 5000;
		hummer.rotationSpeed = 5;
		hummer.minDistanceRange = 0.5f;
		hummer.collisionDrag = 8;
		Make("head", -1, 1, hammer);
		Make("handle", -1, 1, hammer);
		float[] poses = { 30, -30, 90, -90 };
		foreach (var angle in poses)
			Make("pose", -1, 1, hammer).transform.rotation = Quaternion.Euler(0, 0, angle);

		Make("follower", -1, 1).AddComponent<followingHummer>().hummer = hammer.transform;
		var camera = Make("camera", 0, 1);
		camera.transform.position = new Vector3(0, 1, -10);
		camera.AddComponent<cameraScript>().objectToFollow = body.transform;

		var canvas = Make("canvas", 0, 0);
		var finger = canvas.AddComponent<fingerControll>();
		Make("jump", 0, 0, canvas);
		Make("restart", 0, 0, canvas);
		finger.shitty = Make("joystick", 0, 0, canvas).AddComponent<joystickScript>();
		Make("finger", 0, 0, canvas.transform.GetChild(2).gameObject);

		var sign = Make("sign", 2, 0);
		sign.AddComponent<thisWayScam>();
		Make("post", 2, 0, sign);
		Make("this way", 2, 0, sign);
		Make("sorry", 2, 0, sign);

		var finishCanvas = Make("finish canvas", 0, 0);
		var whatever = finishCanvas.AddComponent<wateverScript>();
		Make("pop-up", 0, 0, finishCanvas, false);
		var finish = Make("finish", 4, 0);
		finish.AddComponent<collisionDetection>().wut = whatever;
		triggers.Add(sign);
		triggers.Add(finish);
	}
}
