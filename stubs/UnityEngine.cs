// A plain stand-in for the Unity engine, which can't be had here: only the members that the
// scripts and the host (example/) call. The host plays the engine's loop and physics step.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero => default;
		public static Vector3 up => new Vector3(0, 1, 0);
		public static Vector3 down => new Vector3(0, -1, 0);
		public float magnitude => (float)Math.Sqrt(Dot(this, this));
		public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => a + -b;
		public static Vector3 operator -(Vector3 a) => a * -1;
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator /(Vector3 a, float d) => a * (1 / d);

		static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
		public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		public static Vector3 ClampMagnitude(Vector3 v, float max) => v.magnitude > max ? v.normalized * max : v;

		public static Vector3 Project(Vector3 v, Vector3 onNormal) => Dot(onNormal, onNormal) < 1e-15f ? zero : onNormal * (Dot(v, onNormal) / Dot(onNormal, onNormal));

		public static float Angle(Vector3 a, Vector3 b) => a.magnitude * b.magnitude < 1e-15f ? 0 : (float)(Math.Acos(Math.Clamp(Dot(a.normalized, b.normalized), -1, 1)) * 180 / Math.PI);

		internal N.Vector3 Numerics => new N.Vector3(x, y, z);

		public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
	}

	public struct Quaternion
	{
		internal N.Quaternion q;

		internal Quaternion(N.Quaternion q) { this.q = q; }

		// Unity's order: z, then x, then y, in degrees.
		public static Quaternion Euler(float x, float y, float z)
		{
			const float radians = (float)(Math.PI / 180);
			return new Quaternion(N.Quaternion.CreateFromYawPitchRoll(y * radians, x * radians, z * radians));
		}

		public static Quaternion Lerp(Quaternion a, Quaternion b, float t) => new Quaternion(N.Quaternion.Lerp(a.q, b.q, Math.Clamp(t, 0, 1)));
		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.q * b.q);

		public static Vector3 operator *(Quaternion rotation, Vector3 v)
		{
			var p = N.Vector3.Transform(v.Numerics, rotation.q);
			return new Vector3(p.X, p.Y, p.Z);
		}

		internal Quaternion Inverse => new Quaternion(N.Quaternion.Inverse(q));
	}

	public static class Mathf
	{
		public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
	}

	public static class Time
	{
		// The engine's fixed step, one a frame.
		public static float deltaTime => 0.02f;
	}

	public static class Application
	{
		public static int targetFrameRate { get; set; } = -1;

		// The level that the host is to have loaded.
		public static int loadedLevel { get; private set; }

		/// <summary>
		/// Only records the index here; Unity's LoadLevel loads the scene itself, while here the
		/// host builds it.
		/// </summary>
		public static void LoadLevel(int index) { loadedLevel = index; }

		/// <summary>
		/// Prints the address where Unity would open it.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, int> values = new Dictionary<string, int>();

		public static int GetInt(string key) => values.TryGetValue(key, out var value) ? value : 0;

		public static void SetInt(string key, int value) { values[key] = value; }
	}

	public class GameObject
	{
		public string name;
		readonly List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
		}

		public Transform transform { get; }
		public bool activeSelf { get; private set; } = true;

		/// <summary>
		/// Only sets the flag; in Unity an inactive object also stops getting Update and the other
		/// frame calls, while here the host still sends them.
		/// </summary>
		public void SetActive(bool value) { activeSelf = value; }

		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		// Calls each component's method of that name, private or not.
		public void SendMessage(string methodName, object value = null)
		{
			foreach (var component in components.ToArray())
			{
				var method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				// A method that no component has is passed over silently; Unity's SendMessage by
				// default logs an error when nothing receives it.
				method?.Invoke(component, method.GetParameters().Length == 0 ? null : new[] { value });
			}
		}
	}

	public class Component
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;

		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class MonoBehaviour : Component { }

	public class Transform : Component
	{
		Transform parent;
		readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.Euler(0, 0, 0);

		public Vector3 position
		{
			get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
			set => localPosition = parent == null ? value : parent.rotation.Inverse * (value - parent.position);
		}

		public Quaternion rotation
		{
			get => parent == null ? localRotation : parent.rotation * localRotation;
			set => localRotation = parent == null ? value : parent.rotation.Inverse * value;
		}

		// Degrees from 0 to 360, undoing Euler's order.
		public Vector3 eulerAngles
		{
			get
			{
				var m = N.Matrix4x4.CreateFromQuaternion(rotation.q);
				return new Vector3(Degrees(Math.Asin(Math.Clamp(-m.M32, -1, 1))), Degrees(Math.Atan2(m.M31, m.M33)), Degrees(Math.Atan2(m.M12, m.M22)));
			}
		}

		static float Degrees(double radians) => (float)((radians * 180 / Math.PI + 360) % 360);

		public Vector3 up => rotation * Vector3.up;
		public Vector3 right => rotation * new Vector3(1, 0, 0);

		public Transform GetChild(int index) => children[index];

		// Keeps the local position and rotation.
		public void SetParent(Transform newParent)
		{
			// Unity's one-argument SetParent keeps the world position instead.
			parent?.children.Remove(this);
			parent = newParent;
			newParent?.children.Add(this);
		}

		// Turns the z axis toward the target, the y axis as near worldUp as it can be.
		public void LookAt(Vector3 target, Vector3 worldUp)
		{
			var z = N.Vector3.Normalize((target - position).Numerics);
			var x = N.Vector3.Cross(worldUp.Numerics, z);
			if (!(x.LengthSquared() > 1e-10f))
				return;
			x = N.Vector3.Normalize(x);
			var y = N.Vector3.Cross(z, x);
			rotation = new Quaternion(N.Quaternion.CreateFromRotationMatrix(new N.Matrix4x4(x.X, x.Y, x.Z, 0, y.X, y.Y, y.Z, 0, z.X, z.Y, z.Z, 0, 0, 0, 0, 1)));
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public float drag;

		public Quaternion rotation { set => transform.rotation = value; }

		// Mass and inertia 1: the value times the step goes into the velocity.
		public void AddForce(Vector3 force) { velocity += force * Time.deltaTime; }

		public void AddTorque(Vector3 torque) { angularVelocity += torque * Time.deltaTime; }
	}
}
