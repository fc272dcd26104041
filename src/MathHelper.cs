using UnityEngine;

/// <summary>
/// Geometry and easing helpers.
/// </summary>
public static class MathHelper
{
	/// <summary>
	/// The direction the rotation looks along (its forward axis).
	/// </summary>
	public static Vector3 GetLookVectorFromQuaternion(Quaternion rotation)
	{
		return rotation * Vector3.forward;
	}

	/// <summary>
	/// The point of the plane (through planePoint, with planeNormal) nearest to point.
	/// </summary>
	public static Vector3 ProjectPointOntoPlane(Vector3 planePoint, Vector3 planeNormal, Vector3 point)
	{
		Vector3 normal = planeNormal.normalized;
		return point - normal * Vector3.Dot(point - planePoint, normal);
	}

	/// <summary>
	/// The point a fraction t of the way from start to end.
	/// </summary>
	public static Vector3 GetPointOnLine(Vector3 start, Vector3 end, float t)
	{
		return start + (end - start) * t;
	}

	/// <summary>
	/// A quadratic curve from start to end that passes through middle at t = 0.5 (middle is a point
	/// on the curve, not a control point pulling it).
	/// </summary>
	public static Vector3 GetPointOnCurveWithoutInfluencePoint(Vector3 start, Vector3 middle, Vector3 end, float t)
	{
		Vector3 control = middle * 2.0f - (start + end) * 0.5f;
		float u = 1.0f - t;
		return start * (u * u) + control * (2.0f * u * t) + end * (t * t);
	}

	/// <summary>
	/// Eases from start to end as t goes from 0 to 1: slow at both ends, fastest in the middle.
	/// </summary>
	public static float EaseInOutQuad(float start, float end, float t)
	{
		float change = end - start;
		t *= 2.0f;
		if (t < 1.0f)
		{
			return change * 0.5f * t * t + start;
		}
		t -= 1.0f;
		return -change * 0.5f * (t * (t - 2.0f) - 1.0f) + start;
	}
}
