/// <summary>
/// Describes one tutorial completion check by name: a criteria type plus an optional object name,
/// number, two strings and a menu. The type and numRef fields carry no DataBundleField attribute,
/// unlike the others.
/// </summary>
[DataBundleClass(Category = "Tutorial")]
public class TutorialCompletionCriteriaSchema
{
	[DataBundleKey]										public string													name;
	public																					TutorialCompletionCriteriaType	type;
	[DataBundleField(ColumnWidth = 120)]				public string													gameObjectToFind;
	public																					float							numRef;
	[DataBundleField(ColumnWidth = 200)]				public string													stringRef;
	[DataBundleField(ColumnWidth = 200)]				public string													stringRef2;
	[DataBundleField(ColumnWidth = 200)]				public OnMenuLoadedEventData.Menu								menu;
}
