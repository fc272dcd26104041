/// <summary>
/// The game's side of the content update: an update is active while its popups (checking, downloading) are up.
/// </summary>
public static class GameSpecificUpdateManager
{
	public static bool UpdateActive
	{
		get { return Popup_CheckingForUpdates.Instance != null || Popup_DynamicUpdate.Instance != null; }
	}
}
