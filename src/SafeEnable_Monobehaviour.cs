using UnityEngine;

/// <summary>
/// A behaviour whose enable work runs only once the scene has started: OnSafeEnable runs from Start
/// the first time, then on every later enable.
/// </summary>
public class SafeEnable_Monobehaviour : MonoBehaviour
{
	private bool mStarted;

	public virtual void OnSafeEnable()
	{
	}

	private void Start()
	{
		mStarted = true;
		OnSafeEnable();
	}

	private void OnEnable()
	{
		if (mStarted)
		{
			OnSafeEnable();
		}
	}
}
