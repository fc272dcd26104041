/// <summary>
/// Item-category row keyed by effective item level, with a base value and five modifier values.
/// </summary>
[DataBundleClass(Category = "Item")]
public class ItemSaleValueSchema
{
    [DataBundleKey]
    public int EffectiveItemLevel;

    public int BaseValue;
    public int Modifier_1;
    public int Modifier_2;
    public int Modifier_3;
    public int Modifier_4;
    public int Modifier_5;
}
