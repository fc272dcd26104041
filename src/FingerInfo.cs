using UnityEngine;

/// <summary>
/// One finger as InputManager reads it: whether it is down and where on the screen.
/// </summary>
public class FingerInfo
{
	public bool IsFingerDown;
	public bool WentDown;
	public Vector2 CursorPosition;
}
