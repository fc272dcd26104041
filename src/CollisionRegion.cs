using UnityEngine;


/// <summary>
/// Attach this script to a gameobject with the collider you wish to test shots against.
/// </summary>
public class CollisionRegion : MonoBehaviour
{
	public AvatarAnimationEnum region;
	/// <summary>
	/// Both multipliers default to 1, which leaves damage and shake unscaled.
	/// </summary>
	public float damageMultiplier = 1.0f;
	public float shakeMultiplier = 1.0f;
}
