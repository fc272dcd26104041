using UnityEngine;

public static class MenuUtils
{
	/// <summary>
	/// Turns the component's object and everything under it on or off; a missing or destroyed component is left alone.
	/// </summary>
	public static void TrySetActiveRecursively(Component component, bool active)
	{
		if (component != null)
		{
			component.gameObject.SetActiveRecursively(active);
		}
	}
}
