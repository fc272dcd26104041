// Stand-in for the DataBundle data framework's record reference: "Table.Record", split at the first dot.
public class DataBundleRecordKey
{
	private readonly string fullKey;

	public string Table { get; private set; }
	public string Key { get; private set; }

	public DataBundleRecordKey(string fullKey)
	{
		this.fullKey = fullKey ?? string.Empty;
		int dot = this.fullKey.IndexOf('.');
		Table = dot < 0 ? string.Empty : this.fullKey.Substring(0, dot);
		Key = dot < 0 ? this.fullKey : this.fullKey.Substring(dot + 1);
	}

	public static bool IsNullOrEmpty(DataBundleRecordKey key)
	{
		return ReferenceEquals(key, null) || string.IsNullOrEmpty(key.Key);
	}

	public T InitializeRecord<T>()
	{
		return DataBundleRuntime.Instance.InitializeRecord<T>(Table, Key);
	}

	public override string ToString()
	{
		return fullKey;
	}

	public static implicit operator string(DataBundleRecordKey key)
	{
		return ReferenceEquals(key, null) ? null : key.fullKey;
	}

	public static explicit operator DataBundleRecordKey(string fullKey)
	{
		return fullKey == null ? null : new DataBundleRecordKey(fullKey);
	}
}
