/// <summary>
/// Item-category row keyed by upgrade count, with an HC cost for each rarity from 1 to 5.
/// </summary>
[DataBundleClass(Category = "Item")]
public class ItemHurryUpgradeCostSchema {
    [DataBundleKey]
    public int UpgradeCount;

    public int Rarity_1_HC;
    public int Rarity_2_HC;
    public int Rarity_3_HC;
    public int Rarity_4_HC;
    public int Rarity_5_HC;


}
