/// <summary>
/// Supplies GameSpy name, keys and numeric identifiers, each property choosing its live or test
/// value from GeneralConfig.IsLive on every read, so changing that flag affects the next access.
/// ID, partner code and namespace ID give the same number in both modes, and MaxLoginNameLength is
/// fixed at 20.
/// </summary>
public static class GamespyConfig
{
	public static string GameSpyName { get {return GeneralConfig.IsLive ? "YOUR_LIVE_GAME_NAME" : "YOUR_TEST_GAME_NAME";}}
	public static int GameSpyID { get { return GeneralConfig.IsLive ? 0 : 0;}}
	public static string GameSpySecretKey { get { return GeneralConfig.IsLive ? "YOUR_LIVE_SECRET_KEY" : "YOUR_TEST_SECRET_KEY";}}	
	
	public static string GameSpyAccessKey { get { return GeneralConfig.IsLive ? "YOUR_LIVE_ACCESS_KEY" : "YOUR_TEST_ACCESS_KEY";}}
	public static int GameSpyPartnerCode { get { return GeneralConfig.IsLive ? 0 : 0;}}
	public static int GameSpyNamespaceID { get { return GeneralConfig.IsLive ? 1 : 1;}}
	
	
	// The maximum number of chars in login names as defined by Gamespy
	public static int MaxLoginNameLength {get { return 20;}}
}
