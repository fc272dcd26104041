/// <summary>
/// Identifies special modifiers by name, with explicit integer values from 0 to 40. Because every
/// value is written out, reordering members leaves each name's integer unchanged, and a new member
/// needs an unused number.
/// </summary>
public enum SpecialModifierNamesEnum
{
    /// <summary>
    /// None is zero, so a field of this enum holds it before anything is assigned.
    /// </summary>
    None = 0,
    HandgunResistance = 1,
    ShotgunResistance = 2,
    SubmachineGunResistance = 3,
    AssaultRifleResistance = 4,
    SniperRifleResistance = 5,
    HeavyMachineGunResistance = 6,
    FlinchReduction = 7,
    HeadshotProtection = 8,
    BodyshotProtection = 9,
    CritProtection = 10,
    HealthRegen = 11,
    MovementSpeed = 12,
    HandgunDamagePercent = 13,
    ShotgunDamagePercent = 14,
    SubmachineGunDamagePercent = 15,
    AssaultRifleDamagePercent = 16,
    HandgunAmmoPercent = 17,
    ShotgunAmmoPercent = 18,
    SubmachineGunAmmoPercent = 19,
    AssaultRifleAmmoPercent = 20,
    LifeSteal = 21,
    BonusHeadshotDamage = 22,
    CriticalDuration = 23,
    CriticalDamageBoost = 24,
    EnemySlowdown = 25,
    LootDrop = 26,
    SCEarned = 27,
    XPEarned = 28,
    ChanceIgnoreFlinch = 29,
    HeavyRounds = 30,
    FreeRefill = 31,
    CriticalHitChance = 32,
    ProjectileCountSet = 33,
    ProjectileCountAdd = 34,
    MultiShot = 35,
    BurstFire = 36,
    ArmorPiercing = 37,
    InstantReload = 38,
    FreeCritRounds = 39,
    BonusBodyshotDamage = 40
}
