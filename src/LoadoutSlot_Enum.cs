/// <summary>
/// Loadout slot positions, plus a separate enum of equippable item kinds.
/// </summary>
public enum LoadoutSlotEnum
{
    Weapon,
    Head,
    Chest,
    Trinket1,
    Trinket2,
    Consumable
}
public enum LoadoutSlotTypeEnum
{
    Weapon,
    HeadArmor,
    BodyArmor,
    DamageTrinket,
    HealthTrinket,
    Unknown
}
