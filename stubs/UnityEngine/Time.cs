// Stand-in for the Unity engine's UnityEngine.Time, UnityEngine.Random and UnityEngine.Debug.
// Time advances by a fixed frame step that the frame loop (PlayerLoop) sets; Random is seedable.
using System;

namespace UnityEngine
{
	public static class Time
	{
		public static float frameStep = 1f / 30f;
		public static float timeScale = 1f;
		public static float time;
		public static float unscaledTime;
		public static float timeSinceLevelLoad;
		public static int frameCount;
		public static float deltaTime { get { return frameStep * timeScale; } }
		public static float fixedDeltaTime { get { return frameStep; } set { frameStep = value; } }
		public static float realtimeSinceStartup { get { return unscaledTime; } }

		internal static void Advance()
		{
			frameCount++;
			time += deltaTime;
			timeSinceLevelLoad += deltaTime;
			unscaledTime += frameStep;
		}
	}

	public static class Random
	{
		private static System.Random rng = new System.Random(0);
		private static int mSeed;

		public static int seed
		{
			get { return mSeed; }
			set { mSeed = value; rng = new System.Random(value); }
		}

		public static void InitState(int s) { seed = s; }

		/// <summary>In [0, 1], both ends included.</summary>
		public static float value { get { return (float)(rng.Next(0, 16777217) / 16777216.0); } }

		/// <summary>Float range: min and max included.</summary>
		public static float Range(float min, float max) { return min + (max - min) * value; }

		/// <summary>Int range: min included, max excluded (min when max &lt;= min).</summary>
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }

		public static Vector2 insideUnitCircle
		{
			get
			{
				Vector2 v;
				do { v = new Vector2(Range(-1f, 1f), Range(-1f, 1f)); } while (v.sqrMagnitude > 1f);
				return v;
			}
		}
	}

	public static class Debug
	{
		/// <summary>Where the log goes; the start leaves it on the error stream.</summary>
		public static Action<string> logger = s => Console.Error.WriteLine(s);
		public static bool isDebugBuild { get { return true; } }

		public static void Log(object message) { logger(message == null ? "Null" : message.ToString()); }
		public static void LogWarning(object message) { Log("Warning: " + message); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Log("Error: " + message); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception e) { Log("Exception: " + e); }
	}
}
