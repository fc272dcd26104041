using System.Collections.Generic;
using System.IO;
using MobsterShootout.UI;
using UnityEngine;
using Xunit;
using static Game.Tests.Device;

namespace Game.Tests
{
	public class UiTests
	{
		[Fact]
		public void BootOpensTheLoadingScreenOntoTheStartMenu()
		{
			// A new device: no save from another test.
			Start();
			Assert.StartsWith("screen LoadingScreen", Run("wait 0.1", "screen"));
			// A new player has no events yet, so the start menu sends the player on to the map.
			string shown = Run("wait 2", "screen");
			Assert.DoesNotContain("LoadingScreen", shown);
			Assert.Contains("screen Menu_RegionMap(Clone)", shown);
			Assert.Contains("MenuItemText: Inventory", shown);
			Assert.NotEqual(System.DateTime.MaxValue, SaveData.Instance.LastEnergyRegenUpdateTime);
		}

		[Fact]
		public void StartMenuListsEventsAndAMysteryBox()
		{
			string folder = Start();
			Run("wait 1");
			// A player who has unlocked the events (by winning far enough into the campaign).
			Singleton<CombatContextManager>.Instance.EventsDisabled = false;
			string shown = Run("action Menu_Main", "screen");
			string menu = shown.Substring(shown.IndexOf("screen Menu_Main(Clone)"));
			Assert.Contains("[OpenButton]", menu);
			// The box card made its chase item's icon from its prefab.
			Assert.Equal("ChaseItemIconObject", UnityEngine.Object.FindObjectOfType<MysteryBoxItemController>().adaptor.ChaseItemIconController.name);
			Assert.Contains("SubHeaderText: Level 1 items inside", menu);
			Assert.Contains("TitleText: Daily Shootout", menu);
			Assert.Contains("TitleText: The Big Showdown", menu);
			Assert.StartsWith("screen Popup_NewEvents(Clone)\n  EventTypeText: Daily Event\n  TitleText: Daily Shootout", shown.Replace("\r", ""));
			Assert.DoesNotContain("Popup_NewEvents", Run("action CloseButton", "screen"));
			// The check is saved: the next boot tells of no new events.
			Run("wait 6");
			Start(folder);
			Run("wait 1");
			Singleton<CombatContextManager>.Instance.EventsDisabled = false;
			Assert.DoesNotContain("Popup_NewEvents", Run("action Menu_Main", "screen"));
		}

		[Fact]
		public void PersistentMenuSwitchesScreens()
		{
			Start();
			Run("wait 1");
			string shown = Run("action Menu_Inventory_Request", "screen");
			Assert.Contains("screen Menu_Inventory(Clone)", shown);
			shown = Run("action Menu_EnterMap_Request", "screen");
			Assert.Contains("screen Menu_RegionMap(Clone)", shown);
			Assert.DoesNotContain("Menu_Inventory(Clone)", shown);
		}

		[Fact]
		public void GenericPopupsQueueAndAnswer()
		{
			Start();
			Run("wait 1");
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
