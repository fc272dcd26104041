/*
 * Holds one AI archetype's combat tuning, keyed by an integer uid. It covers ammo, reload and
 * damage, timing ranges for single shots and bursts, rounds per burst and projectiles per shot,
 * screen shake on damage, hit, headshot and bodyshot percentages, and HP, speed, luck and recoil
 * values. The class declares fields only and has no behavior.
 */
using UnityEngine;

[DataBundleClass(Category="AI")]
public class ArchetypeTableSchema
{
    [DataBundleKey()]
    [DataBundleField(ColumnWidth = 150)]
    public int uid;

    [DataBundleField(ColumnWidth = 100)]
    public int MaxAmmoCount;

    [DataBundleField(ColumnWidth = 100)]
    public float ReloadTime;

    [DataBundleField(ColumnWidth = 100)]
    public float Damage;

    /// <summary>
    /// Each Min and Max pair is stored as two separate columns. Nothing in this class checks that
    /// Min does not exceed Max.
    /// </summary>
    [DataBundleField(ColumnWidth = 100)]
    public float MinSecondsBetweenShooting;

    [DataBundleField(ColumnWidth = 100)]
    public float MaxSecondsBetweenShooting;

    [DataBundleField(ColumnWidth = 100)]
    public float MinSecondsBetweenBurst;

    [DataBundleField(ColumnWidth = 100)]
    public float MaxSecondsBetweenBurst;

    [DataBundleField(ColumnWidth = 100)]
    public int MinRoundsInBurst;

    [DataBundleField(ColumnWidth = 100)]
    public int MaxRoundsInBurst;

    [DataBundleField(ColumnWidth = 100)]
    public int NumberOfProjectiles;

    [DataBundleField(ColumnWidth = 100)]
    public float DamageShakeIntensity;

    [DataBundleField(ColumnWidth = 100)]
    public float DamageShakeSeconds;

    [DataBundleField(ColumnWidth = 100)]
    public float PercentageOfHits;

    [DataBundleField(ColumnWidth = 100)]
    public float PercentageOfHeadshots;

    [DataBundleField(ColumnWidth = 100)]
    public float PercentageOfBodyshots;

    [DataBundleField(ColumnWidth = 100)]
    public float TotalHPBonus;

    [DataBundleField(ColumnWidth=100)]
    public float TotalSpeed;

    [DataBundleField(ColumnWidth=100)]
    public float TotalLuckBonus;

    [DataBundleField(ColumnWidth=100)]
    public float RecoilResistance;

    [DataBundleField(ColumnWidth=100)]
    public bool MovesBetweenShots;
}
