using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class ServicesTests
	{
		private static string NewFolder()
		{
			string dir = Path.Combine(Path.GetTempPath(), "services-test-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			return dir;
		}

		private static void Restore(string dir)
		{
			Application.persistentDataPath = null;
			BundleLoader.UnloadAssetInfo();
			Directory.Delete(dir, true);
		}

		private static void RunUntil(Func<bool> done)
		{
			for (int i = 0; i < 200 && !done(); i++)
			{
				PlayerLoop.RunFrame();
				System.Threading.Thread.Sleep(1);
			}
			Assert.True(done());
		}

		[Fact]
		public void BootUpdatesBundlesFromTheServerFolderBeforeTheMenu()
		{
			PlayerLoop.Reset();
			string dir = NewFolder();
			Application.persistentDataPath = Path.Combine(dir, "device");
			PlayerPrefs.DeleteAll();
			BundleLoader.UnloadAssetInfo();
			string server = Path.Combine(dir, "server");
			Directory.CreateDirectory(server);
			File.WriteAllText(Path.Combine(server, "bundles.txt"), "Shootout.unity3d 2\n");
			File.WriteAllText(Path.Combine(server, "Shootout.unity3d"), "version 2");
			Environment.SetEnvironmentVariable("GAME_UPDATE_DIR", server);
			try
			{
				// The download shows its popup over the loading screen, and the newer bundle goes into the cache.
				Player.Boot.BuildBootScene();
				PlayerLoop.RunFrame();
				Assert.Equal("Downloading update... 0/100", Popup_DynamicUpdate.Instance.UpdateText.Text);
				RunUntil(() => Popup_DynamicUpdate.Instance == null);
				Assert.Equal("version 2", File.ReadAllText(Path.Combine(BundleLoader.CacheFolder, "Shootout.unity3d")));
				Assert.Equal(GeneralConfig.Version, PlayerPrefs.GetString("CachedVersion"));

				// With the server gone the update fails, and the boot still goes on to the data and the menu.
				PlayerLoop.Reset();
				Environment.SetEnvironmentVariable("GAME_UPDATE_DIR", Path.Combine(dir, "nowhere"));
				DataBundleRuntime.Clear();
				Player.Boot.BuildBootScene();
				RunUntil(() => DataBundleRuntime.Instance != null);
				Assert.Equal(UpdateSystem.ErrorType.ServerUnreachable, UnityEngine.Object.FindObjectOfType<UpdateHandler>().Error.type);
			}
			finally
			{
				Environment.SetEnvironmentVariable("GAME_UPDATE_DIR", null);
				Restore(dir);
			}
		}

		/// <summary>A start on another device, signed in as the same player: its new save is linked to the player (the
		/// boot's first question), then the given answers are tapped.</summary>
		private static void StartDevice(string dir, string device, params string[] answers)
		{
			Device.Start(Path.Combine(dir, device));
			PlayerLoop.RunFor(2f);
			Player.Commands.Run("action YesButton", Console.Out);
			foreach (string answer in answers)
			{
				PlayerLoop.RunFor(0.1f);
				Player.Commands.Run("action " + answer, Console.Out);
			}
			PlayerLoop.RunFor(0.1f);
		}

		private static string CloudSaveData(string dir)
		{
			GripSaveLoad.SaveLoadObject cloud = new GripSaveLoad.SaveLoadObject();
			cloud.Load(Path.Combine(dir, "cloud", "files", GripSaveLoad.CreateFilename("alice")));
			return cloud.GetString("SaveData", "Data");
		}

		[Fact]
		public void CloudSaveOfAnotherStartMeetsTheConflictChoiceAndTheChoiceWins()
		{
			string dir = NewFolder();
			Environment.SetEnvironmentVariable("GAME_CLOUD_DIR", Path.Combine(dir, "cloud"));
			Environment.SetEnvironmentVariable("GAME_SOCIAL_USER", "alice");
			try
			{
				// Device A's first boot goes into the first fight, where nothing asks; the next boot asks on the menus. A finds
				// no other save; its spending goes up with its next autosave.
				Device.Start(Path.Combine(dir, "deviceA"), true);
				Assert.DoesNotContain("Cloud save", Device.Run("wait 5", "screen"));
				StartDevice(dir, "deviceA");
				SaveData.Instance.ModifySoftCurrency(-300, "test", "test");
				SaveData.Instance.Push();
				PlayerLoop.RunFor(6f);
				int spent = SaveData.Instance.SoftCurrency;
				string aSave = CloudSaveData(dir);

				// Device B plays A's save instead of its own.
				StartDevice(dir, "deviceB", "YesButton");
				Assert.Equal(spent, SaveData.Instance.SoftCurrency);
				Assert.Equal(aSave, CloudSaveData(dir));

				// Device C keeps its own, which goes up over A's.
				StartDevice(dir, "deviceC", "NoButton");
				Assert.NotEqual(spent, SaveData.Instance.SoftCurrency);
				PlayerLoop.RunFor(6f);
				Assert.NotEqual(aSave, CloudSaveData(dir));
			}
			finally
			{
				Environment.SetEnvironmentVariable("GAME_CLOUD_DIR", null);
				Environment.SetEnvironmentVariable("GAME_SOCIAL_USER", null);
				Restore(dir);
			}
		}

		[Fact]
		public void FreeCurrencyAndMoreGamesReachTheAdStandInsFromTheStart()
		{
			Device.Start();
			ServiceReport.Requests.Clear();
			PlayerLoop.RunFor(1f);
			// The free-currency popup offers a video (it plays, unrewarded) and the offer wall; placements wait while
			// the wall is open, and its close shows the Tapjoy-closed placement.
			foreach (string command in new[] { "action Menu_MoreGames", "action Menu_OpenTapjoy", "action AdColonyButton", "action Menu_OpenTapjoy", "action TapJoyButton" })
			{
				Player.Commands.Run(command, Console.Out);
			}
			Singleton<GSPlayHavenManager>.Instance.InvokeEvent(PlayHavenPlacements.OnMissionCompleted);
			PlayerLoop.RunFor(0.2f);
			Assert.Equal(new[] { "Advertising.LaunchGetMoreGames", "AdColony.ShowV4VC False", "Advertising.LaunchGetFreeCredits", "Tapjoy.OpenOfferWall", "PlayHaven.Show tj_closed" },
				ServiceReport.Requests.FindAll(r => r != "Tapjoy.GetPoints"));
			Assert.Null(GameObject.Find("Popup_AdColony(Clone)"));
		}

		[Fact]
		public void OnceAllTutorialsAreDoneTheLaunchAndAResumeAskForTheLaunchPlacement()
		{
			string dir = NewFolder();
			try
			{
				ServiceReport.Requests.Clear();
				Device.Start(dir);
				PlayerLoop.RunFor(2f);
				Application.SetPaused(true);
				Application.SetPaused(false);
				Assert.DoesNotContain("PlayHaven.Show game_launch", ServiceReport.Requests);
				Device.Run("call TutorialManager CompleteAllBranches");
				Device.Start(dir);
				PlayerLoop.RunFor(2f);
				Assert.Single(ServiceReport.Requests, r => r == "PlayHaven.Show game_launch");
				Application.SetPaused(true);
				Application.SetPaused(false);
				Assert.Equal(2, ServiceReport.Requests.FindAll(r => r == "PlayHaven.Show game_launch").Count);
			}
			finally
			{
				Restore(dir);
			}
		}

		[Fact]
		public void LobbyOpensAndSetsThePlayerBusyUntilItCloses()
		{
			PlayerLoop.Reset();
			Player.Boot.BuildBootScene();
			PlayerLoop.RunFrame();
			Assert.Equal(MultiplayerStatus.PlayerStatus.Available, MultiplayerStatus.Status);
			Player.Commands.Run("message MultiplayerStartup StartMultiplayer", Console.Out);
			PlayerLoop.RunFrame();
			Assert.Equal(MultiplayerStatus.PlayerStatus.Busy, MultiplayerStatus.Status);
			UnityEngine.Object.Destroy(GameObject.Find("MultiplayerLobby(Clone)"));
			PlayerLoop.RunFrame();
			Assert.Equal(MultiplayerStatus.PlayerStatus.Available, MultiplayerStatus.Status);
		}
	}
}
