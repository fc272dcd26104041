using System.Collections.Generic;
using System.IO;
using MobsterShootout.UI;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class UiTests
	{
		private static string Run(params string[] lines)
		{
			StringWriter output = new StringWriter();
			foreach (string line in lines)
			{
				Player.Commands.Run(line, output);
			}
			return output.ToString();
		}

		private static void Boot()
		{
			PlayerLoop.Reset();
			Player.Boot.BuildBootScene();
			Run("wait 1");
		}

		[Fact]
		public void BootOpensTheLoadingScreenOntoTheStartMenu()
		{
			PlayerLoop.Reset();
			// With events off the start menu sends the player straight on to the map.
			DataBundleRuntime.Initialize();
			Singleton<CombatContextManager>.Instance.EventsDisabled = false;
			Player.Boot.BuildBootScene();
			Assert.StartsWith("screen LoadingScreen", Run("wait 0.1", "screen"));
			string shown = Run("wait 2", "screen");
			Assert.DoesNotContain("LoadingScreen", shown);
			Assert.Contains("screen Menu_Main(Clone)", shown);
			Assert.Contains("MenuItemText: Inventory", shown);
			Assert.True(SingletonMonoBehaviour<GlobalGamestateManager>.Instance.enabled);
		}

		[Fact]
		public void GenericPopupsQueueAndAnswer()
		{
			Boot();
			List<Popup.PopupResult> results = new List<Popup.PopupResult>();
			Popup.Show("First", "one", Popup.ButtonOptions.Ok, results.Add);
			Popup.Show("Second", "two", Popup.ButtonOptions.YesNo, results.Add);
			string shown = Run("wait 0.1", "screen");
			Assert.Contains("MessageText: one", shown);
			Assert.Contains("[OKButton]", shown);
			Assert.DoesNotContain("[YesButton]", shown);
			shown = Run("action OKButton", "screen");
			Assert.Equal(new[] { Popup.PopupResult.Ok }, results);
			Assert.Contains("MessageText: two", shown);
			Assert.Contains("[NoButton]", shown);
			shown = Run("action NoButton", "screen");
			Assert.Equal(new[] { Popup.PopupResult.Ok, Popup.PopupResult.No }, results);
			Assert.DoesNotContain("Popup_Generic", shown);
			Assert.False(Popup.IsShowingPopup);
		}
	}
}
