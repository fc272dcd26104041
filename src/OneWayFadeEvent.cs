using UnityEngine;

/// <summary>
/// A value that moves from a start to an end over a fade time, one frame per update.
/// </summary>
public class OneWayFadeEvent
{
	private float mFadeTime;
	private float mFrom;
	private float mTo;
	private float mTime;

	public OneWayFadeEvent(float fadeTime, float from, float to)
	{
		mFadeTime = fadeTime;
		mFrom = from;
		mTo = to;
	}

	public float Value
	{
		get { return Mathf.Lerp(mFrom, mTo, mFadeTime > 0.0f ? mTime / mFadeTime : 1.0f); }
	}

	public bool isComplete
	{
		get { return mTime >= mFadeTime; }
	}

	public void Reset()
	{
		mTime = 0.0f;
	}

	public void update()
	{
		mTime = Mathf.Min(mTime + Time.deltaTime, mFadeTime);
	}
}
