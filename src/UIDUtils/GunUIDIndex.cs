namespace UIDUtils
{
	/// <summary>
	/// The components of a gun or armor UID in order: item type, category, level, rarity, skin, then one component
	/// for each modifier.
	/// </summary>
	public enum GunUIDIndex
	{
		Type,
		Category,
		Level,
		Rarity,
		Skin,
		Mods
	}
}
