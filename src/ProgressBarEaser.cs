/*
 * JumpTo sets the meter and stops any ease, EaseTo starts one, and Update lerps toward the target
 * until done.
 */
using UnityEngine;

/// <summary>
/// Moves the GluiMeter on its object towards a value over EaseSeconds, or at once.
/// </summary>
public class ProgressBarEaser : MonoBehaviour
{
	public GluiMeter Meter;

	public float EaseSeconds = 0.5f;

	private float from;

	private float target;

	/// <summary>
	/// Below zero means no ease is running, so Update does nothing.
	/// </summary>
	private float elapsed = -1f;

	private GluiMeter TheMeter
	{
		get
		{
			if (Meter == null)
			{
				Meter = GetComponent<GluiMeter>();
			}
			return Meter;
		}
	}

	public void JumpTo(float value)
	{
		target = value;
		elapsed = -1f;
		if (TheMeter != null)
		{
			TheMeter.Value = value;
		}
	}

	public void EaseTo(float value)
	{
		// Starting from the shown value lets a new ease begin part way through an earlier one
		// without a jump.
		from = TheMeter != null ? TheMeter.Value : target;
		target = value;
		elapsed = 0f;
	}

	private void Update()
	{
		if (elapsed < 0f || TheMeter == null)
		{
			return;
		}
		elapsed += Time.deltaTime;
		float t = EaseSeconds > 0f ? Mathf.Clamp01(elapsed / EaseSeconds) : 1f;
		TheMeter.Value = Mathf.Lerp(from, target, t);
		if (t >= 1f)
		{
			elapsed = -1f;
		}
	}
}
