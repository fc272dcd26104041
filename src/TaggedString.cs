/// <summary>
/// A localized string of the LocalizedStrings table, keyed by its tag, with one column a language
/// (LocalizationSettings.Language names the column read).
/// </summary>
[DataBundleClass(Category = "Localization")]
public class TaggedString
{
	[DataBundleKey(ColumnWidth = 250)]		public string	Tag;
	[DataBundleField(ColumnWidth = 400)]	public string	English;
}
