// Stand-in for the DataBundle data framework's table reference: the name of a table of one schema.
public class DataBundleRecordTable
{
	public string RecordTable { get; private set; }

	public DataBundleRecordTable(string recordTable)
	{
		RecordTable = recordTable ?? string.Empty;
	}

	public static bool IsNullOrEmpty(DataBundleRecordTable table)
	{
		return ReferenceEquals(table, null) || string.IsNullOrEmpty(table.RecordTable);
	}

	public T[] InitializeRecords<T>()
	{
		return DataBundleRuntime.Instance.InitializeRecords<T>(RecordTable);
	}

	public override string ToString()
	{
		return RecordTable;
	}

	public static implicit operator string(DataBundleRecordTable table)
	{
		return ReferenceEquals(table, null) ? null : table.RecordTable;
	}
}
