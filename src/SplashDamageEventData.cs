using UnityEngine;

/// <summary>
/// Damage around a point: full at the centre, falling off evenly to nothing at the radius.
/// </summary>
public class SplashDamageEventData : GameEventData
{
	public Vector3 Position;
	public float Radius;
	public float Damage;
	public float DamageShakeIntensity;
	public float DamageShakeSeconds;
	public bool ExcludePlayer;
	public bool ExcludeAI;

	public float GetDamageOnObject(Vector3 objectPosition)
	{
		if (Radius <= 0.0f)
		{
			return 0.0f;
		}
		float falloff = 1.0f - Vector3.Distance(Position, objectPosition) / Radius;
		return Damage * Mathf.Max(falloff, 0.0f);
	}
}
