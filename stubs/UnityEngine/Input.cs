// Stand-in for the Unity engine's UnityEngine.Input (touches, mouse, keys, gyro, acceleration), Touch, TouchPhase,
// Gyroscope and KeyCode. The device is the start: it sets the touches through SetTouch and the gyro's readings, and the
// frame loop (PlayerLoop) takes the touches in at the start of the next frame. It has no keys or mouse, and lies still.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static partial class Input
	{
		private static List<Touch> sTouches = new List<Touch>();
		private static readonly List<Touch> sPendingTouches = new List<Touch>();
		private static readonly Gyroscope sGyro = new Gyroscope();

		/// <summary>The start's hook: a finger's touch for the next frame (Began, Moved, Stationary, Ended). Began and Moved
		/// turn Stationary and Ended ones go away after the frame that reports them.</summary>
		public static void SetTouch(int fingerId, Vector2 position, TouchPhase phase)
		{
			sPendingTouches.RemoveAll(t => t.fingerId == fingerId);
			sPendingTouches.Add(new Touch { fingerId = fingerId, position = position, phase = phase, tapCount = 1 });
		}

		// ---- the engine's side ----

		/// <summary>Called by the frame loop at the start of each frame.</summary>
		internal static void NextFrame()
		{
			var touches = new List<Touch>();
			foreach (Touch t in sTouches.Where(t => t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled))
			{
				Touch kept = t;
				kept.phase = TouchPhase.Stationary;
				kept.deltaPosition = Vector2.zero;
				touches.Add(kept);
			}
			foreach (Touch p in sPendingTouches)
			{
				Touch t = p;
				int old = touches.FindIndex(o => o.fingerId == t.fingerId);
				if (old >= 0)
				{
					t.deltaPosition = t.position - touches[old].position;
					touches.RemoveAt(old);
				}
				t.deltaTime = Time.deltaTime;
				touches.Add(t);
			}
			sPendingTouches.Clear();
			sTouches = touches;
		}

		/// <summary>Clears all input (a fresh device, for tests).</summary>
		internal static void Reset()
		{
			sTouches.Clear();
			sPendingTouches.Clear();
			sGyro.Reset();
		}

		public static Vector3 acceleration { get { return new Vector3(0f, 0f, -1f); } }
		public static Gyroscope gyro { get { return sGyro; } }

		public static int touchCount { get { return sTouches.Count; } }
		public static Touch GetTouch(int index) { return sTouches[index]; }

		public static Vector3 mousePosition { get { return Vector3.zero; } }
		public static bool GetMouseButton(int button) { return false; }

		public static bool GetKey(KeyCode key) { return false; }
		public static bool GetKeyUp(KeyCode key) { return false; }
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public float deltaTime;
		public int tapCount;
		public TouchPhase phase;
	}

	/// <summary>The device's gyroscope. Its readings are the start's hook: it sets attitude, rotationRate, gravity and
	/// userAcceleration directly.</summary>
	public sealed class Gyroscope
	{
		public bool enabled;
		public Quaternion attitude { get; set; } = Quaternion.identity;
		public Vector3 rotationRate { get; set; }
		public Vector3 gravity { get; set; } = new Vector3(0f, 0f, -1f);
		public Vector3 userAcceleration { get; set; }

		internal void Reset()
		{
			enabled = false;
			attitude = Quaternion.identity;
			rotationRate = userAcceleration = Vector3.zero;
			gravity = new Vector3(0f, 0f, -1f);
		}
	}

	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Tab = 9,
		Return = 13,
		Escape = 27,
		Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276,
		Mouse0 = 323,
		Mouse1 = 324,
		Mouse2 = 325
	}
}
