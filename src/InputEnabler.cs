/*
 * Blocks input by registering an off-screen GameObject as an exclusive input container on layer
 * 100, and lifts the block by removing it. Initialize must create the blocker before Enable is
 * used, and Shutdown destroys it.
 */
using UnityEngine;

public class InputEnabler : Singleton<InputEnabler> {

	public bool IsEnabled { get; protected set; }

	private const int InputLayer = 100;
	private GameObject mInputBlocker = null;

	public void Initialize()
	{
		mInputBlocker = new GameObject("InputEnabler");
		mInputBlocker.transform.position = Vector3.up * -100000;
		
		this.IsEnabled = true;
	}

	public void Shutdown()
	{
		if (mInputBlocker != null)
		{
			GameObject.Destroy(mInputBlocker);
			mInputBlocker = null;
		}
	}

	public GameObject GetGameObject()
	{
		return mInputBlocker;
	}

	/// <summary>
	/// Passing false registers the blocker as exclusive; true removes it again.
	/// </summary>
	public void Enable(bool bEnableInput)
	{
		this.IsEnabled = bEnableInput;

		if(this.IsEnabled)
		{
			SingletonMonoBehaviour<InputManager>.Instance.RemoveExclusiveInputContainer(mInputBlocker, InputLayer);
		}
		else
		{
			SingletonMonoBehaviour<InputManager>.Instance.AddExclusiveInputContainer(mInputBlocker, InputLayer, InputLayerType.Exclusive);
		}
	}
}
