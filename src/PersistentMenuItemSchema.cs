/// <summary>
/// Describes one menu entry: a localized name, an action string, normal and selected icons taken
/// from atlased texture records, and a Disabled flag, all under a string key.
/// </summary>
[DataBundleClass(Category = "UI")]
public class PersistentMenuItemSchema
{
	[DataBundleKey(ColumnWidth = 150)]							public string Key;
	[DataBundleField(ColumnWidth = 250),
		DataBundleSchemaFilter(typeof(TaggedString), false)]				public DataBundleRecordKey Name;
	[DataBundleField(ColumnWidth = 250)]						public string ButtonAction;
	[DataBundleField(ColumnWidth = 250),
		DataBundleSchemaFilter(typeof(GluiAtlasedTextureSchema), false)]	public DataBundleRecordKey Icon;
	[DataBundleField(ColumnWidth = 250),
		DataBundleSchemaFilter(typeof(GluiAtlasedTextureSchema), false)]	public DataBundleRecordKey SelectedIcon;
	[DataBundleField(ColumnWidth = 150)]						public bool Disabled;
}
