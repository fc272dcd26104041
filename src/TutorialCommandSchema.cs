/// <summary>
/// Names a tutorial command by a string key and gives it a command type, an optional comic strip
/// set or single comic strip event, a combat context, and four generic string parameters.
/// </summary>
[DataBundleClass(Category = "Tutorial")]
public class TutorialCommandSchema
{
	[DataBundleKey, DataBundleField(ColumnWidth = 250)]									public string					name;
	[DataBundleField(ColumnWidth = 200)]												public TutorialCommandType		command;
	[DataBundleField(ColumnWidth = 200), DataBundleSchemaFilter(typeof(ComicStripSchema), false)]			public DataBundleRecordTable	comicStripSet;
	[DataBundleField(ColumnWidth = 200), DataBundleSchemaFilter(typeof(ComicStripSchema), false)]			public DataBundleRecordKey		comicStripEvent;
	[DataBundleField(ColumnWidth = 200)]												public CombatContextManager.CombatContext combatContext;
	/// <summary>
	/// ParamA to ParamD are free-form strings, and this schema places no rules on their content.
	/// </summary>
	[DataBundleField(ColumnWidth = 200)]												public string						ParamA;
	[DataBundleField(ColumnWidth = 200)]												public string						ParamB;
	[DataBundleField(ColumnWidth = 200)]												public string						ParamC;
	[DataBundleField(ColumnWidth = 200)]												public string						ParamD;
}
