/*
 * Carries the data for one health change between methods: base and full damage, where and how the
 * hit landed, camera shake, the cause, and how much damage resistance blocked.
 */
using UnityEngine;

public class HealthModificationContext 
{
	public float BaseDamageAmount 	= 0f;
	public float FullDamageAmount	= 0f;
	public string HitLocation		= string.Empty;
	public string DamageType		= string.Empty;
	public float CameraShakeIntensity = 0f;
	public float CameraShakeDurationInSeconds = 0f;
	
	public Vector3 HitPosition;

	public object CauseObject;
	
	public bool UsedResistanceModifier	= false;
    public float DamageBlockedPercentage = 0f;

    public CollisionRegionSchema Region;
}
