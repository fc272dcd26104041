using UnityEngine;

/// <summary>
/// The game's clocks: the global delta is the scaled frame time (zero while the game is paused),
/// the true delta the real time the frame took (averaged over the frames since it was last asked).
/// </summary>
public static class GameTimeManager
{
	private static int miLastFrame = -1;
	private static float mfLastRealTime;
	private static float mfTrueDeltaTime;

	public static float GetGlobalDeltaTime()
	{
		return Time.deltaTime;
	}

	public static float GetTrueDeltaTime()
	{
		if (Time.frameCount != miLastFrame)
		{
			float now = Time.realtimeSinceStartup;
			mfTrueDeltaTime = miLastFrame < 0 ? 0.0f : (now - mfLastRealTime) / (Time.frameCount - miLastFrame);
			mfLastRealTime = now;
			miLastFrame = Time.frameCount;
		}
		return mfTrueDeltaTime;
	}
}
