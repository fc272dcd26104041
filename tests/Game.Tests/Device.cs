using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>The start as a player uses it: a device that boots, and the commands a player types.</summary>
	public static class Device
	{
		/// <summary>Boots the start's scene on a device whose persistent data is in the folder (a new one when null). A new
		/// save's first boot goes into the first fight (the tutorial's WelcomeToTheGame): with firstFight no frame runs yet;
		/// else the player has been through that fight and the map intro after it, whose branches are completed at the boot's
		/// frame that loads the save, before the fight's forced load. Returns the folder, for a later start on the same
		/// device.</summary>
		public static string Start(string folder = null, bool firstFight = false)
		{
			folder = folder ?? Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
			PlayerLoop.Reset();
			// A start is a new process: the game's singletons are made anew once asked for.
			foreach (Type type in typeof(SaveData).Assembly.GetTypes())
			{
				for (Type b = type.BaseType; b != null && !b.ContainsGenericParameters; b = b.BaseType)
				{
					if (b.IsGenericType && b.GetGenericTypeDefinition() == typeof(Singleton<>))
					{
						b.GetField("sInstance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
					}
				}
			}
			Application.persistentDataPath = folder;
			Player.Boot.BuildBootScene();
			if (!firstFight)
			{
				// The boot's frame that loads the save starts the tutorial, whose first step loads the fight at its next update.
				TutorialManager tutorial = SingletonSpawningMonoBehaviour<TutorialManager>.Instance;
				tutorial.Enabled = false;
				for (int i = 0; i < 1000 && tutorial.TriggerTypes.Count == 0; i++)
				{
					PlayerLoop.RunFrame();
				}
				foreach (string branch in new[] { "WelcomeToTheGame", "MapIntro" })
				{
					if (!tutorial.IsTutorialBranchComplete(branch))
					{
						tutorial.GetBranch(branch).CompleteBranch();
					}
				}
				tutorial.FixInventoryButtonState();
				tutorial.Enabled = true;
			}
			return folder;
		}

		public static string Run(params string[] lines)
		{
			StringWriter output = new StringWriter();
			foreach (string line in lines)
			{
				Player.Commands.Run(line, output);
			}
			return output.ToString();
		}
	}
}
