/// <summary>
/// A list of item UIDs, such as an event's chase items; each UID is finalized to a level by
/// LootManager.FinalizeUid.
/// </summary>
[DataBundleClass(Category = "Loot")]
public class UIDListSchema
{
	[DataBundleKey]							public int		Index;
	[DataBundleField(ColumnWidth = 200)]	public string	UID;
}
