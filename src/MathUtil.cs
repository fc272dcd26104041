using UnityEngine;

/// <summary>
/// Angles of directions, in degrees, as the camera controls use them: heading is the turn about the
/// up axis from forward (positive to the right), pitch the angle below the horizontal (positive
/// looking down).
/// </summary>
public static class MathUtil
{
	public static Vector3 TransformVector(Quaternion rotation, Vector3 vector)
	{
		return rotation * vector;
	}

	public static float Heading(Vector3 direction)
	{
		return Mathf.Atan2(direction.x, direction.z) * Mathf.Rad2Deg;
	}

	public static float Pitch(Vector3 direction)
	{
		return Mathf.Atan2(-direction.y, Mathf.Sqrt(direction.x * direction.x + direction.z * direction.z)) * Mathf.Rad2Deg;
	}

	/// <summary>
	/// The shortest signed turn from one heading to another, in [-180, 180].
	/// </summary>
	public static float RotationDir(float fromHeading, float toHeading)
	{
		return Mathf.DeltaAngle(fromHeading, toHeading);
	}
}
