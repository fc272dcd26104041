/// <summary>
/// Item-category row keyed by effective item level, giving an upgrade cost and five modifier costs.
/// </summary>
[DataBundleClass(Category = "Item")]
public class ItemUpgradeAndModifierCostSchema {
    [DataBundleKey]
    public int EffectiveItemLevel;

    public int Upgrade_Cost;
    public int Modifier_1_Cost;
    public int Modifier_2_Cost;
    public int Modifier_3_Cost;
    public int Modifier_4_Cost;
    public int Modifier_5_Cost;

}
