/// <summary>
/// Weapon categories; NonWeapon is zero, the default value when unset.
/// </summary>
public enum WeaponTypeEnum
{
    NonWeapon,
    Handgun,
    Shotgun,
    SubmachineGun,
    AssaultRifle,
    HeavyMachineGun,
    SniperRifle
}
