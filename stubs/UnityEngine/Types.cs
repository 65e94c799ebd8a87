// Stand-in for the engine's value types and static helpers: Vector3, Color, Mathf, Random, Debug,
// Time (1/60 s a frame times timeScale) and Input (set by the start program for the next frame).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 one { get { return new Vector3 (1f, 1f, 1f); } }

		public static Vector3 operator + (Vector3 a, Vector3 b)
		{
			return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator - (Vector3 a, Vector3 b)
		{
			return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		}

		/// <summary>
		/// Unity clamps t to 0..1 here; this stub does not.
		/// </summary>
		public static Vector3 Lerp (Vector3 a, Vector3 b, float t)
		{
			return new Vector3 (a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color (float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white { get { return new Color (1f, 1f, 1f, 1f); } }
		public static Color black { get { return new Color (0f, 0f, 0f, 1f); } }
	}

	public static class Mathf
	{
		public static float Abs (float f)
		{
			return Math.Abs (f);
		}
	}

	public static class Random
	{
		static System.Random generator = new System.Random ();

		// max excluded
		public static int Range (int min, int max)
		{
			return generator.Next (min, max);
		}

		/// <summary>
		/// Unity's float Range can return max; this one never does, as NextDouble stays below 1.
		/// </summary>
		public static float Range (float min, float max)
		{
			return min + (float)generator.NextDouble () * (max - min);
		}
	}

	public static class Debug
	{
		public static void Log (object message)
		{
			Console.WriteLine (message);
		}
	}

	public static class Time
	{
		public static float deltaTime, time, timeScale = 1f;
		/// <summary>
		/// Fixed at a sixtieth of a second; Unity measures real frame time.
		/// </summary>
		public const float unscaledDeltaTime = 1f / 60f;
	}

	public enum KeyCode
	{
		Escape
	}

	public enum TouchPhase
	{
		Began
	}

	public struct Touch
	{
		public TouchPhase phase;
	}

	public static class Input
	{
		internal static List<Touch> touches = new List<Touch> ();
		internal static List<KeyCode> keysDown = new List<KeyCode> ();
		internal static bool mouseDown;

		public static int touchCount { get { return touches.Count; } }

		public static Touch GetTouch (int index)
		{
			return touches [index];
		}

		public static bool GetKeyDown (KeyCode key)
		{
			return keysDown.Contains (key);
		}

		public static bool GetMouseButtonDown (int button)
		{
			return button == 0 && mouseDown;
		}

		internal static void Clear ()
		{
			touches.Clear ();
			keysDown.Clear ();
			mouseDown = false;
		}
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaLocalAreaNetwork
	}
}

// UIManager names this namespace; it uses nothing from it.
namespace UnityEngine.UI
{
	static class Unused
	{
	}
}
