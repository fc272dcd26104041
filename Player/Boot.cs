using UnityEngine;

namespace Player
{
	/// <summary>The boot scene, as the device loads it: the objects that the game's code expects to find.</summary>
	public static class Boot
	{
		public static void BuildBootScene()
		{
			new GameObject("SandboxInit", typeof(SandboxInit));
			new GameObject("UpdateHandler", typeof(UpdateSystem), typeof(UpdateHandler));
			new GameObject("ApplicationUtilities", typeof(ApplicationUtilities), typeof(TapJoyManager));
			Resources.Register("MultiplayerLobby", () => new GameObject("MultiplayerLobby", typeof(NetworkView), typeof(AlertScreenData), typeof(ShootoutEnemyData), typeof(PopupMultiplayerStatus)));
			new GameObject("MultiplayerStartup", typeof(MultiplayerStartup)).GetComponent<MultiplayerStartup>().multiplayerLobby = (GameObject)Resources.Load("MultiplayerLobby");
		}
	}
}
