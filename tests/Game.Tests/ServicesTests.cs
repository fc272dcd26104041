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
			SystemInfo.deviceUniqueIdentifier = "0000000000000000";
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
				// The download shows its popup over the loading screen; the scene bundles load from the cache after it.
				Player.Boot.BuildBootScene();
				PlayerLoop.RunFrame();
				Assert.Equal("Downloading update... 0/100", Popup_DynamicUpdate.Instance.UpdateText.Text);
				RunUntil(() => BundleLoader.IsLoaded("Shootout.unity3d"));
				Assert.Null(Popup_DynamicUpdate.Instance);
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

		/// <summary>One device links its save to the player and pushes it; another device's new save then meets it.</summary>
		private static SaveLoadConflictManager LinkDeviceSave(string dir, string device, string progress)
		{
			PlayerLoop.Reset();
			SystemInfo.deviceUniqueIdentifier = device;
			Application.persistentDataPath = Path.Combine(dir, device);
			GripSaveLoad.SaveLoadObject save = SaveLoadHelper.LoadAndValidateLocalSaveDataFromSocialUserID("alice");
			save.SetString("SaveData", "Data", progress);
			SaveLoadHelper.DoDynamicLogin(save);
			SaveLoadConflictManager manager = SaveLoadConflictManager.Instance;
			manager.DoSocialBasedSaveLoadInitialization(new SaveLoadConflictManager.Init { socialUserID = "alice", saveLoadObject = save });
			RunUntil(() => manager.ShouldAskOneTimeLinkToSocialAccountQuestion);
			manager.Set_LinkToSocialAccount(true);
			RunUntil(() => manager.IsDone || manager.OtherMainTableRecord != null);
			if (manager.IsDone)
			{
				ConnectionManager.Instance.DoCloudPush(save, true);
				RunUntil(() => !ConnectionManager.Instance.IsDoingCloudPush);
			}
			return manager;
		}

		[Fact]
		public void CloudSaveOfAnotherDeviceMeetsTheConflictChoiceAndTheChoiceWins()
		{
			string dir = NewFolder();
			Environment.SetEnvironmentVariable("GAME_CLOUD_DIR", Path.Combine(dir, "cloud"));
			try
			{
				Assert.True(LinkDeviceSave(dir, "deviceA", "A's progress").IsDone);

				SaveLoadConflictManager manager = LinkDeviceSave(dir, "deviceB", "B's progress");
				Assert.Equal("deviceA", manager.OtherMainTableRecord.DeviceID);
				manager.ChooseSaveGame(ConnectionManager.EChoice.Other);
				RunUntil(() => manager.IsDone);
				Assert.Equal("A's progress", manager.OtherSaveLoadObject.GetString("SaveData", "Data"));

				// Keeping this device's save instead sends it up over the other one.
				manager = LinkDeviceSave(dir, "deviceC", "C's progress");
				manager.ChooseSaveGame(ConnectionManager.EChoice.Ours);
				RunUntil(() => manager.IsDone);
				Assert.Null(manager.OtherSaveLoadObject);
				ConnectionManager.Instance.DoCloudPush(SaveLoadHelper.LoadAndValidateLocalSaveDataFromSocialUserID("alice"), true);
				RunUntil(() => !ConnectionManager.Instance.IsDoingCloudPush);
				Assert.True(LinkDeviceSave(dir, "deviceD", "D's progress").OtherMainTableRecord.DeviceID == "deviceC");
			}
			finally
			{
				Environment.SetEnvironmentVariable("GAME_CLOUD_DIR", null);
				Restore(dir);
			}
		}

		[Fact]
		public void FreeCurrencyAndMoreGamesReachTheAdStandInsFromTheStart()
		{
			PlayerLoop.Reset();
			ServiceReport.Requests.Clear();
			Player.Boot.BuildBootScene();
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
