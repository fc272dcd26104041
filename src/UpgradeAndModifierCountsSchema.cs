/// <summary>
/// How far a combat item category's items upgrade: the most upgrades, and the upgrade count at
/// which each of the five modifier slots unlocks.
/// </summary>
[DataBundleClass(Category = "Item")]
public class UpgradeAndModifierCountsSchema
{
	[DataBundleKey]			public string	Name;
	[DataBundleField]		public int		MaxUpgrades;
	[DataBundleField]		public int		Modifier_1_Upgrades;
	[DataBundleField]		public int		Modifier_2_Upgrades;
	[DataBundleField]		public int		Modifier_3_Upgrades;
	[DataBundleField]		public int		Modifier_4_Upgrades;
	[DataBundleField]		public int		Modifier_5_Upgrades;
}
