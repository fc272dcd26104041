using UnityEngine;

/// <summary>
/// Where an effect appears: a position, the surface normal it faces along and the object it sticks to.
/// </summary>
public class SpawnFxParams
{
	public Vector3 Position;
	public Vector3 Normal;
	public GameObject ParentObject;

	public SpawnFxParams()
	{
		Reset(this);
	}

	public SpawnFxParams(Vector3 position) : this()
	{
		Position = position;
	}

	public SpawnFxParams(Vector3 position, Vector3 normal) : this(position)
	{
		Normal = normal;
	}

	public static void Reset(SpawnFxParams fxParams)
	{
		fxParams.Position = Vector3.zero;
		fxParams.Normal = Vector3.zero;
		fxParams.ParentObject = null;
	}
}
