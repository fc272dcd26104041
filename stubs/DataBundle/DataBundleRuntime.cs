// Stand-in for the DataBundle data framework's runtime: loads the data tables from the Resources folder of the output.
public class DataBundleRuntime
{
	public static DataBundleRuntime Instance { get; private set; }

	public bool Initialized { get; private set; }

	public static void Initialize()
	{
		Instance = new DataBundleRuntime { Initialized = true };
	}

	public static void Clear()
	{
		Instance = null;
	}
}
