// Stand-in for the DataBundle data framework's record handle: loads one record and hands it to a callback.
using System;

public class DataBundleRecordHandle<T>
{
	private readonly string table;
	private readonly string key;

	public T Record { get; private set; }

	public DataBundleRecordHandle(string table, string key)
	{
		this.table = table;
		this.key = key;
	}

	/// <summary>The tables are read at Initialize, so the record is ready at once and the callback runs before Load returns.</summary>
	public void Load(Action<T> callback)
	{
		Record = DataBundleRuntime.Instance.InitializeRecord<T>(table, key);
		if (callback != null)
		{
			callback(Record);
		}
	}
}
