/*
 * Forwards a configured Glui action as a UI object selected event carrying the configured message,
 * and returns false in every case.
 */
using UnityEngine;

public class UIMessageEventPipe : MonoBehaviour, IGluiActionHandler
{
	public string ActionToListenFor = string.Empty;
	public string UIMessageToSend = string.Empty;

	public bool HandleAction(string action, GameObject sender, object data)
	{
		if(ActionToListenFor == action)
		{
			SingletonMonoBehaviour<GameEventBroker>.Instance.OnEvent(this, new OnUIObjectSelectedEventData(UIMessageToSend));
		}

		return false;
	}
}
