/// <summary>
/// One entry in an integer-indexed list of tutorial branches. Each entry points to a table of step
/// records and can be switched off, with Enabled defaulting to true.
/// </summary>
[DataBundleClass(Category = "Tutorial")]
public class TutorialBranchOrderSchema
{
	[DataBundleKey]																	public int index;
	[DataBundleField(ColumnWidth = 200), DataBundleSchemaFilter(typeof(TutorialStepSchema), false)] public DataBundleRecordTable TutorialBranch;
	[DataBundleField(ColumnWidth = 200), DataBundleDefaultValue(true)]				public bool Enabled;
}
