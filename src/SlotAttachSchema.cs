/// <summary>
/// Maps an integer key to the bone that a slot's item attaches to.
/// </summary>
[DataBundleClass(Category = "Avatar")]
public class SlotAttachSchema
{
	[DataBundleKey, DataBundleField(ColumnWidth = 50)]	public int 			key;
	[DataBundleField(ColumnWidth = 200)]				public string  		boneName;  // no link for boneName since that doesn't exist as a table in runtime yet.
	[DataBundleField(ColumnWidth = 150)]				public AvatarSlot	slot; // the name of the slot that an item should be equipped to.
}
