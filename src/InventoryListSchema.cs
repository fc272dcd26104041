/// <summary>
/// Item-category data bundle row: an integer index key with one UID string.
/// </summary>
[DataBundleClass(Category = "Item")]
public class InventoryListSchema
{
	[DataBundleKey]					public int index;
	public string UID;
}
