/// <summary>
/// Categories of mystery box; General is zero, the default when unset.
/// </summary>
public enum MysteryBoxTypeEnum
{
    General,
    Weapon,
    Armor,
    Helmet,
    Accessory
}
