using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reads the fingers on the screen for the game world (the trigger, the reload taps and swipes). Containers that the
/// screens register on an input layer (the loading screen, a generic popup, the tutorial's focus, the map intro's
/// blocker) take the input while they are registered, so the world sees no finger then, and a button only under the top
/// layer's containers does; the focused object is the one
/// the tutorial points the player at.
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
	/// Never null: a finger that is not on the screen, or whose input a container takes, reads as up.
	/// </summary>
	public FingerInfo GetFingerInfo(int iFinger)
	{
		FingerInfo info = new FingerInfo();
		if (iFinger < Input.touchCount && Reaches(null))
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

	/// <summary>
	/// True when a finger on the object (null: on the world) reaches it: no container takes the input, or the object is
	/// under a container of the top layer that holds one.
	/// </summary>
	public bool Reaches(GameObject target)
	{
		List<GameObject> top = null;
		foreach (List<GameObject> containers in mExclusiveLayers.Values)
		{
			// A destroyed container no longer takes the input.
			containers.RemoveAll(c => c == null);
			top = containers.Count > 0 ? containers : top;
		}
		return top == null || (target != null && top.Exists(c => target.transform.IsChildOf(c.transform)));
	}
}
