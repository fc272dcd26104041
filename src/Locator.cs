/*
 * Marks a point with a sphere gizmo of radius LocationScalar, white normally and yellow while
 * selected.
 */
using UnityEngine;

public class Locator : SmartObject 
{
	public Locator()
	{
	}
	
	public void OnDrawGizmos()
    {
		DrawGizmo(Color.white);
    }
	
	public void OnDrawGizmosSelected()
    {
		DrawGizmo (Color.yellow);
	}
	
	public void DrawGizmo (Color color)
	{
		Gizmos.color = color;
		Gizmos.DrawSphere(GetPosition(), LocationScalar);
	}
}
