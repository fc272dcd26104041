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
		}
	}
}
