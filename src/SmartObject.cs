/*
 * Base for placed markers that read their position, rotation and forward direction from the
 * transform; subclasses use the two constants to size gizmo spheres and look lines.
 */
using UnityEngine;

public class SmartObject : MonoBehaviour 
{
	public const float LocationScalar = 0.1f;
	public const float LookScalar = 1.0f;
	
	public SmartObject()
	{
	}

	public virtual Vector3 GetPosition()
	{
		return this.transform.position;
	}
	
	public virtual Quaternion GetRotation()
	{
		return this.transform.rotation;
	}

	public virtual Vector3 GetLookVector()
	{
		return this.transform.forward;
	}	
}
