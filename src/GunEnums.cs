/// <summary>
/// Gun animation categories, and the stats tracked for a gun.
/// </summary>
public enum GunAnimationCategory
{
    Pistol,
    MachinePistol,
    Shotgun,
    SMG,
    AR,
    NOT_A_GUN,
    HMG
}

public enum GunStat
{
    Damage,
    Accuracy,
    Fire_Rate,
    Recoil,
    Ammo
}
