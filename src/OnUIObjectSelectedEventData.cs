using UnityEngine;

/// <summary>
/// A UI object was selected; UIMessage names it (a game object by its name).
/// </summary>
public class OnUIObjectSelectedEventData : GameEventData
{
	public string UIMessage;

	public OnUIObjectSelectedEventData(string uiMessage)
	{
		UIMessage = uiMessage;
	}

	public OnUIObjectSelectedEventData(GameObject selected)
		: this(selected != null ? selected.name : null)
	{
	}
}
