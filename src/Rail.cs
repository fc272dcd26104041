/*
 * Base for rail paths, where t from 0 to 1 maps to a pose. These defaults return the origin, the
 * identity rotation and a starting t of 0.5. GetStartingPosition combines whichever overrides a
 * subclass supplies.
 */
using UnityEngine;

public class Rail : MonoBehaviour {

	public Rail()
	{
	}

	public virtual void Initialize()
	{
	}

	public virtual float GetStartingTValue()
	{
		return 0.5f;
	}

	public virtual Vector3 GetPositionAtT(float t)
	{
		return Vector3.zero;
	}
	
	public virtual Vector3 GetStartingPosition()
	{
		return GetPositionAtT(GetStartingTValue());
	}
	
	public virtual Quaternion GetRotationAtT(float t)
	{
		return Quaternion.identity;
	}
}
