/// <summary>
/// Pairs an integer key with a table of tutorial step records, filtered to TutorialStepSchema.
/// </summary>
[DataBundleClass(Category = "Tutorial")]
public class TutorialAnalyticsRequirementSchema
{
	[DataBundleKey] public int key;
	[DataBundleSchemaFilter(typeof(TutorialStepSchema), false)] public DataBundleRecordTable requiredTutorialBranch;
}
