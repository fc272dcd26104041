using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reads the fingers on the screen for the game world (the trigger, the reload taps and swipes). The screens register
/// containers on input layers, which keep the screens' input to them while registered, and the object the tutorial
/// points the player at; the world's fingers are not theirs.
/// </summary>
public class InputManager : SingletonMonoBehaviour<InputManager>
{
	private SortedDictionary<int, List<GameObject>> mExclusiveLayers = new SortedDictionary<int, List<GameObject>>();

	public GameObject FocusedObject { get; private set; }

	public FingerInfo GetFingerInfo()
	{
		return GetFingerInfo(0);
	}

	/// <summary>
	/// Never null: a finger that is not on the screen reads as up.
	/// </summary>
	public FingerInfo GetFingerInfo(int iFinger)
	{
		FingerInfo info = new FingerInfo();
		if (iFinger < Input.touchCount)
		{
			Touch touch = Input.GetTouch(iFinger);
			info.IsFingerDown = touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled;
			info.WentDown = touch.phase == TouchPhase.Began;
			info.CursorPosition = touch.position;
		}
		return info;
	}

	/// <summary>
	/// True on the frame the first finger touches the screen.
	/// </summary>
	public bool GetFingerDown()
	{
		return GetFingerInfo(0).WentDown;
	}

	/// <summary>
	/// True while the first finger is on the screen.
	/// </summary>
	public bool GetFinger()
	{
		return GetFingerInfo(0).IsFingerDown;
	}

	public void AddExclusiveInputContainer(GameObject container, int iLayer, InputLayerType layerType)
	{
		if (!mExclusiveLayers.ContainsKey(iLayer))
		{
			mExclusiveLayers[iLayer] = new List<GameObject>();
		}
		if (!mExclusiveLayers[iLayer].Contains(container))
		{
			mExclusiveLayers[iLayer].Add(container);
		}
	}

	public void RemoveExclusiveInputContainer(GameObject container, int iLayer)
	{
		if (mExclusiveLayers.ContainsKey(iLayer))
		{
			mExclusiveLayers[iLayer].Remove(container);
		}
	}

	public void ClearExclusiveInputContainerLayer(int iLayer)
	{
		mExclusiveLayers.Remove(iLayer);
	}

	public void SetFocusedObject(GameObject focusedObject)
	{
		FocusedObject = focusedObject;
	}
}
