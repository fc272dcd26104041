/*
 * Data bundle row keyed by an avatar animation value, holding damage and shake multipliers that
 * both default to 1.
 */
using UnityEngine;

[DataBundleClass( Category = "Avatar")]
public class CollisionRegionSchema
{
    [DataBundleKey]
    [DataBundleField( ColumnWidth = 150 )]
    public AvatarAnimationEnum name;
    public float damageMultiplier = 1.0f;
    public float shakeMultiplier = 1.0f;
}
