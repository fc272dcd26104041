using UnityEngine;

/// <summary>
/// An interpolant that rises from 0 to 1 over the fade-in time, holds, and falls back to 0 over the fade-out time.
/// </summary>
public class FadeInOutEvent
{
	private float mFadeInTime;
	private float mHoldTime;
	private float mFadeOutTime;
	private float mTime;

	public FadeInOutEvent(float fadeInTime, float holdTime, float fadeOutTime)
	{
		mFadeInTime = fadeInTime;
		mHoldTime = holdTime;
		mFadeOutTime = fadeOutTime;
	}

	public float interpolant
	{
		get
		{
			if (mTime < mFadeInTime)
			{
				return mTime / mFadeInTime;
			}
			if (mTime < mFadeInTime + mHoldTime || mFadeOutTime <= 0.0f)
			{
				return 1.0f;
			}
			return Mathf.Clamp01(1.0f - (mTime - mFadeInTime - mHoldTime) / mFadeOutTime);
		}
	}

	public bool isComplete
	{
		get { return mTime >= mFadeInTime + mHoldTime + mFadeOutTime; }
	}

	public void update()
	{
		mTime += Time.deltaTime;
	}
}
