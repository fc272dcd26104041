/// <summary>
/// A combat item category's upgrade progression, keyed by upgrade count: the item levels an item
/// has gained over its base level after that many upgrades (inferred from the category's links).
/// </summary>
[DataBundleClass(Category = "Item")]
public class UpgradeProgressionSchema
{
	[DataBundleKey]			public int	UpgradeCount;
	[DataBundleField]		public int	LevelBonus;
}
