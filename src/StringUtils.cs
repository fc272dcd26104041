/// <summary>
/// Localized text: a string reference "Table.Tag" names a TaggedString record, and the text is the
/// record's column for LocalizationSettings.Language (English where that column is blank). A
/// reference that names no record gives the reference itself.
/// </summary>
public static class StringUtils
{
	private const string DefaultTable = "LocalizedStrings";

	public static string GetStringFromStringRef(this string stringRef)
	{
		DataBundleRecordKey key = new DataBundleRecordKey(stringRef);
		return GetStringFromStringRef(key.Table, key.Key);
	}

	public static string GetStringFromStringRef(this DataBundleRecordKey stringRef)
	{
		return GetStringFromStringRef((string)stringRef);
	}

	public static string GetStringFromStringRef(string table, string tag)
	{
		TaggedString record = DataBundleRuntime.Instance == null || string.IsNullOrEmpty(tag) ? null : DataBundleRuntime.Instance.InitializeRecord<TaggedString>(table, tag);
		if (record == null)
		{
			return string.IsNullOrEmpty(table) ? tag : table + "." + tag;
		}
		return DataBundleRuntime.Instance.GetValue<string>(typeof(TaggedString), table, tag, LocalizationSettings.Language, false, record.English);
	}

	/// <summary>
	/// The text of a tag of the LocalizedStrings table.
	/// </summary>
	public static string GetStringFromStringTag(string tag)
	{
		return GetStringFromStringRef(DefaultTable, tag);
	}
}
