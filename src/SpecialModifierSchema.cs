/// <summary>
/// A record type whose only field, its name, is also its key.
/// </summary>
[DataBundleClass(Category = "Item")]
public class SpecialModifierSchema
{
	[DataBundleKey]		public string Name;
}
