// Stand-in for the update server's settings: the server is the folder that the GAME_UPDATE_DIR setting names (default:
// Resources/UpdateServer beside the program), reached by a file:// URL on this machine.
using System;

public static class AWSServerConfig
{
	public static bool CheckForUpdates = true;

	public static string DownloadUrl
	{
		get { return new Uri(ServiceSettings.Folder("GAME_UPDATE_DIR", "Resources/UpdateServer") + "/").AbsoluteUri; }
	}
}
