// Stand-in for the Glui audio's sound theme record: a named theme and the table of its sound events.
[DataBundleClass(Category = "Audio")]
public class USoundThemeSetSchema
{
	[DataBundleKey]																	public string					Name;
	[DataBundleField, DataBundleSchemaFilter(typeof(USoundThemeEventSetSchema))]	public DataBundleRecordTable	Events;
}
