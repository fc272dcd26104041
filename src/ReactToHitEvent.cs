using UnityEngine;

/// <summary>
/// A projectile hit: either what a ray struck, or a named object struck in a body region.
/// </summary>
public class ReactToHitEvent : GameEventData
{
	public RaycastHit HitInfo;
	public string SpecificObjectToAffect;
	public AvatarAnimationEnum HitRegion;
	public Projectile Projectile;

	public ReactToHitEvent(RaycastHit hitInfo, Projectile projectile)
	{
		HitInfo = hitInfo;
		Projectile = projectile;
	}

	public ReactToHitEvent(string specificObjectToAffect, AvatarAnimationEnum hitRegion, Projectile projectile)
	{
		SpecificObjectToAffect = specificObjectToAffect;
		HitRegion = hitRegion;
		Projectile = projectile;
	}
}
