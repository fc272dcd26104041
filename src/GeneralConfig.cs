/// <summary>
/// Build settings: which servers the build uses (live or test), the app version that the update check compares with
/// the cached bundles' version, and SaveLoadVersion, stamped into the save's main table (a save of another version
/// is wiped on load).
/// </summary>
public static class GeneralConfig
{
	public const int SaveLoadVersion = 1;

	public static readonly bool IsLive = false;

	public static readonly string Version = "1.0.0";

	public static readonly bool isBatchModeBuild = false;
}
