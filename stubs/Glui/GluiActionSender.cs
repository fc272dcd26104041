// Stand-in for the Glui UI framework's action dispatch (GluiActionSender, IGluiActionHandler, GluiGlobalActionHandler):
// an action goes to the handlers on the sender and up its parents, then to the scene's global handlers, then to the
// scene's GluiStackMachine (the screens).
using System.Linq;
using UnityEngine;

public interface IGluiActionHandler
{
	bool HandleAction(string action, GameObject sender, object data);
}

public class GluiGlobalActionHandler : MonoBehaviour
{
	public virtual bool HandleGlobalAction(string action, GameObject sender, object data)
	{
		return false;
	}
}

public static class GluiActionSender
{
	public static void SendGluiAction(string action)
	{
		SendGluiAction(action, null, null);
	}

	public static void SendGluiAction(string action, GameObject sender)
	{
		SendGluiAction(action, sender, null);
	}

	/// <summary>Offers the action to each handler in turn until one consumes it (returns true).</summary>
	public static bool SendGluiAction(string action, GameObject sender, object data)
	{
		if (string.IsNullOrEmpty(action))
		{
			return false;
		}
		for (Transform t = sender != null ? sender.transform : null; t != null; t = t.parent)
		{
			foreach (IGluiActionHandler handler in t.GetComponents<IGluiActionHandler>())
			{
				if (((Behaviour)handler).isActiveAndEnabled && handler.HandleAction(action, sender, data))
				{
					return true;
				}
			}
		}
		foreach (GluiGlobalActionHandler handler in Object.FindObjectsOfType<GluiGlobalActionHandler>().Where(h => h.enabled))
		{
			if (handler.HandleGlobalAction(action, sender, data))
			{
				return true;
			}
		}
		foreach (GluiStackMachine machine in Object.FindObjectsOfType<GluiStackMachine>().Where(m => m.enabled))
		{
			if (machine.HandleAction(action, sender, data))
			{
				return true;
			}
		}
		return false;
	}
}
