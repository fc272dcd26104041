/// <summary>
/// What activates a tutorial step: the type names a TutorialTrigger class (TutorialManager maps
/// it); a UI message trigger waits for the action named in UIMessageListeningFor.
/// </summary>
[DataBundleClass(Category = "Tutorial")]
public class TutorialTriggerSchema
{
	[DataBundleKey]							public string				name;
	public									TutorialTriggerType		type;
	[DataBundleField(ColumnWidth = 200)]	public string				UIMessageListeningFor;
}
