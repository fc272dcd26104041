/// <summary>
/// Build settings. SaveLoadVersion is stamped into the save's main table; a save of another version is wiped on load.
/// </summary>
public static class GeneralConfig
{
	public const int SaveLoadVersion = 1;
}
