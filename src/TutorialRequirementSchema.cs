/// <summary>
/// Describes one tutorial requirement by name: a requirement type plus an optional object name,
/// string, integer, localized string, location and combat context.
/// </summary>
[DataBundleClass(Category = "Tutorial")]
public class TutorialRequirementSchema
{
	[DataBundleKey]										public string													name;
	public																					TutorialRequirementType			type;
	[DataBundleField(ColumnWidth = 120)]				public string													gameObjectToFind;
	[DataBundleField(ColumnWidth = 120)]				public string													stringRef;
	[DataBundleField(ColumnWidth = 120)]				public int														intRef;
	/// <summary>
	/// This reference is restricted both to TaggedString records and to the LocalizedStrings table,
	/// while the location reference below has only a schema filter.
	/// </summary>
	[DataBundleField(ColumnWidth = 200), DataBundleSchemaFilter(typeof(TaggedString), false), 
		DataBundleRecordTableFilter("LocalizedStrings")]					public DataBundleRecordKey						taggedStringRef;
	[DataBundleField(ColumnWidth = 200), DataBundleSchemaFilter(typeof(LocationSchema), false)]				public DataBundleRecordKey						LocationRef;
	[DataBundleField(ColumnWidth = 200)]				public CombatContextManager.CombatContext						CombatContext;
}
