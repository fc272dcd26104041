/*
 * Draws a red sphere at the spawn point plus a line of length LookScalar along its forward
 * direction, yellow while selected.
 */
using UnityEngine;

public class PlayerSpawnPoint : SmartObject 
{
	public PlayerSpawnPoint()
	{
	}
	
	public void OnDrawGizmos()
	{
		DrawGizmo(Color.red);
	}

	public void OnDrawGizmosSelected()
	{
		DrawGizmo(Color.yellow);
	}

	public void DrawGizmo(Color color)
	{
		Gizmos.color = color;
		Gizmos.DrawSphere(GetPosition(), LocationScalar);

		Gizmos.DrawLine(GetPosition(), GetPosition() + GetLookVector() * LookScalar);
	}
}
