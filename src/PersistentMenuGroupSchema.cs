/// <summary>
/// Defines a menu group record, keyed by a string, that holds up to five references to menu item
/// records, each restricted by its filter to PersistentMenuItemSchema entries.
/// </summary>
[DataBundleClass(Category = "UI")]
public class PersistentMenuGroupSchema
{
	[DataBundleKey(ColumnWidth = 150)]							public string			Key;
	/// <summary>
	/// The slots are five separate fields rather than a list, so a group cannot reference more than
	/// five items without adding a field.
	/// </summary>
	[DataBundleField(ColumnWidth = 200),
		DataBundleSchemaFilter(typeof(PersistentMenuItemSchema), false)]		
																public DataBundleRecordKey Item1;
	[DataBundleField(ColumnWidth = 200),
		DataBundleSchemaFilter(typeof(PersistentMenuItemSchema), false)]
																public DataBundleRecordKey Item2;
	[DataBundleField(ColumnWidth = 200),
		DataBundleSchemaFilter(typeof(PersistentMenuItemSchema), false)]
																public DataBundleRecordKey Item3;
	[DataBundleField(ColumnWidth = 200),
		DataBundleSchemaFilter(typeof(PersistentMenuItemSchema), false)]
																public DataBundleRecordKey Item4;
	[DataBundleField(ColumnWidth = 200),
		DataBundleSchemaFilter(typeof(PersistentMenuItemSchema), false)]
																public DataBundleRecordKey Item5;
}
