/// <summary>
/// Item-category row mapping an item type enum key to an integer UID.
/// </summary>
[DataBundleClass(Category = "Item")]
public class ItemTypeSchema
{
    [DataBundleKey]
    public ItemData.ItemTypeEnum Name;
    public int UID;
}
