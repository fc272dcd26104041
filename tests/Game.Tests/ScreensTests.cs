/*
 * Tests that drive the screens around the fights, as a player would, through the start's typed
 * commands. "action" taps a named button (a number picks the nth of that name), "wait" runs
 * seconds of frames, "screen" prints the open screens, and "call" invokes a method. Each test
 * boots a new player and checks the printed text for screen names, field values and locked
 * buttons. It also reads SaveData and the managers directly to see what the taps changed.
 * Currency, energy, losses and server time are set directly to reach a case quickly.
 */
using System;
using System.IO;
using MobsterShootout.UI;
using UnityEngine;
using Xunit;
using static Game.Tests.Device;

namespace Game.Tests
{
	/// <summary>The screens around the fights, driven by the start's commands on a new player.</summary>
	public class ScreensTests
	{
		/// <summary>A new player on a new device; with events off the boot ends on the region map, else on the start menu.</summary>
		private static void Boot(bool events = false)
		{
			Start();
			// The network is made reachable, which the bank purchase test depends on: with
			// NotReachable its purchase never starts.
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			// These three seconds let the boot finish. With events off, this leaves the region map
			// open.
			Run("wait 3");
			if (events)
			{
				// Events are turned on before the main menu is opened, so the start menu shows its
				// event and box buttons.
				Singleton<CombatContextManager>.Instance.EventsDisabled = false;
				Run("action Menu_Main");
			}
		}

		/// <summary>From the region map into the alley, past its boss intro, to the fight's mission preview.</summary>
		private static string Preview()
		{
			// The "wait 4" lets the alley's boss intro play out before the mission preview is
			// tapped.
			return Run("action RegionIcon", "wait 4", "action Menu_MissionPreview", "screen");
		}

		[Fact]
		public void RegionMapOpensARegionsFightsWithTheirLocksAndCompletion()
		{
			Boot();
			string map = Run("screen");
			Assert.Contains("RegionName: The Alley", map);
			Assert.Contains("RegionName: The Docks", map);
			Assert.Contains("[RegionIcon] locked", map);
			// Tapping the second RegionIcon, the locked one, opens nothing: the region map is
			// still on screen.
			Assert.Contains("screen Menu_RegionMap", Run("action RegionIcon 2", "screen"));
			string fights = Run("action RegionIcon", "wait 4", "screen");
			Assert.Contains("[Menu_MissionPreview] locked", fights);
			Assert.DoesNotContain("Menu_MissionPreview(Clone)", Run("action Menu_MissionPreview 2", "screen"));
			// Setting one win on the first fight and pushing the save unlocks the rest. On
			// re-entering the map, the first fight shows its complete marker and no fight is
			// locked.
			Singleton<CombatContextManager>.Instance.FightDataList[0].Wins = 1;
			SaveData.Instance.Push();
			fights = Run("action Menu_MissionPreview", "action Menu_EnterMap_Request", "screen");
			Assert.Contains("Marker: Normal_CompleteMarker", fights);
			Assert.DoesNotContain("locked", fights);
		}

		[Fact]
		public void BossIntroPlaysItsComicStripOnTheFirstVisitOnly()
		{
			Boot();
			// The comic strip is checked 1.5 seconds in, while it is still playing. After three
			// more seconds the intro has ended and its play count is 1. Entering the map again
			// plays no intro.
			Run("action RegionIcon", "wait 1.5");
			Assert.True(SingletonMonoBehaviour<ComicStripManager>.Instance.IsPlayingFromASet("BossMapIntro"));
			Run("wait 3");
			Assert.False(Singleton<MapStorySequencer>.Instance.IsPlayingAnIntro);
			Assert.Equal(1, SaveData.Instance.playerSave.MapStory.GetSequencePlayCount("AlleyBoss"));
			Run("action Menu_EnterMap_Request", "wait 0.1");
			Assert.False(Singleton<MapStorySequencer>.Instance.IsPlayingAnIntro);
		}

		[Fact]
		public void ThreeLossesInARowSuggestAnUpgradeOnTheFightsMapAndANewStreakSuggestsItAgain()
		{
			Boot();
			// The tutorial is finished first, so that the suggestion popup is what appears on the
			// fights map.
			Run("call TutorialManager CompleteAllBranches");
			SaveData.Instance.playerSave.TotalLossesInARow = 3;
			Assert.Contains("HeaderText: Need more power?", Run("action RegionIcon", "wait 6", "screen"));
			// A win ends the streak; three losses after it make a new one.
			SaveData.Instance.playerSave.TotalLossesInARow = 0;
			Assert.DoesNotContain("Popup_Generic", Run("action Popup_Back", "action Menu_EnterMap_Request", "wait 2", "action RegionIcon", "wait 3", "screen"));
			SaveData.Instance.playerSave.TotalLossesInARow = 3;
			Assert.Contains("HeaderText: Need more power?", Run("action Menu_EnterMap_Request", "wait 2", "action RegionIcon", "wait 3", "screen"));
		}

		[Fact]
		public void FightButtonSpendsEnergyAndLoadsTheFightsScene()
		{
			Boot();
			int energy = SaveData.Instance.Energy;
			Assert.Contains("EnergyCostText: x1", Preview());
			// The fight button first brings up the loading screen. It takes one energy point, the
			// cost the preview shows, and stores the fight's environment under the loading
			// screen's key.
			Assert.StartsWith("screen LoadingScreen", Run("action Menu_Shootout", "screen"));
			Assert.Equal(energy - 1, SaveData.Instance.Energy);
			Assert.Equal("Alley", GluiPersistentDataCache.Instance.GetData(LoadingScreen.EnvironmentToLoadKey));
		}

		[Fact]
		public void NeedEnergyPopupRefillsForHardCurrency()
		{
			Boot();
			Preview();
			SaveData.Instance.Energy = 0;
			// Zero energy turns the fight button into the need-energy popup, which offers a refill
			// for 1 hard currency. Buying fills energy to MaxEnergy and takes exactly that 1.
			Assert.Contains("BuyEnergyHCCostText: <IMG=HC_Icon>1", Run("action Menu_Shootout", "screen"));
			int hardCurrency = SaveData.Instance.HardCurrency;
			Run("action BuyEnergyButton");
			Assert.Equal(SaveData.Instance.MaxEnergy, SaveData.Instance.Energy);
			Assert.Equal(hardCurrency - 1, SaveData.Instance.HardCurrency);
		}

		[Fact]
		public void NeedEnergyWithTooLittleHardCurrencyAsksForMore()
		{
			Boot();
			Preview();
			SaveData.Instance.Energy = 0;
			// Hard currency is changed by minus its own value, which leaves 0. The refill cannot
			// be paid, so a generic popup asks for more and the energy stays 0.
			SaveData.Instance.ModifyHardCurrency(-SaveData.Instance.HardCurrency, "TEST", "TEST");
			Assert.Contains("screen Popup_Generic", Run("action Menu_Shootout", "action BuyEnergyButton", "screen"));
			Assert.Equal(0, SaveData.Instance.Energy);
		}

		[Fact]
		public void InventoryChangesTheWeaponInItsSlot()
		{
			Boot();
			// The locked trinket button does nothing: the inventory menu itself is still what the
			// screen shows.
			Assert.Contains("[Trinket1Button] locked", Run("action Menu_Inventory_Request", "screen"));
			Assert.Contains("Menu_Inventory(Clone)", Run("action Trinket1Button", "screen"));
			string list = Run("action WeaponButton", "screen");
			Assert.Contains("ItemNameText: Shotgun", list);
			Assert.Contains("SortedByText: Sorted by power", list);
			// The weapon list is sorted by power, and its second entry is the shotgun that
			// EquipButton then puts in the weapon slot.
			list = Run("action SelectButton 2", "action EquipButton", "screen");
			Assert.Equal("Shotgun", SaveData.Instance.playerSave.GetEquippedItem(LoadoutSlotEnum.Weapon).ItemName);
			// Nothing is sold until the armor tutorial is done.
			int softCurrency = SaveData.Instance.SoftCurrency;
			Assert.Contains("[SellButton] locked", Run("action SelectButton 3", "action SellButton", "screen"));
			Assert.Equal(softCurrency, SaveData.Instance.SoftCurrency);
		}

		[Fact]
		public void UpgradePopupFinishesAnUpgradeForHardCurrency()
		{
			Boot();
			CombatItemData gun = SaveData.Instance.playerSave.GetEquippedItem(LoadoutSlotEnum.Weapon);
			gun.UpgradeOnce();
			Assert.Contains("[FinishNowButton]", Run("action Menu_Inventory_Request", "action WeaponButton", "action DetailsButton", "screen"));
			int cost = gun.HurryUpgradeCostHC;
			// Hard currency is set to the hurry cost less one: a change of cost - 1 - current
			// leaves cost - 1. FinishNow then fails with a popup and the upgrade continues. Adding
			// 1 makes the balance exactly the cost, so finishing succeeds and leaves 0.
			SaveData.Instance.ModifyHardCurrency(cost - 1 - SaveData.Instance.HardCurrency, "TEST", "TEST");
			Assert.Contains("screen Popup_Generic", Run("action FinishNowButton", "screen"));
			Assert.True(gun.IsUpgrading);
			SaveData.Instance.ModifyHardCurrency(1, "TEST", "TEST");
			Run("action Popup_Back", "action FinishNowButton");
			Assert.False(gun.IsUpgrading);
			Assert.Equal(1, gun.UpgradeCount);
			Assert.Equal(0, SaveData.Instance.HardCurrency);
		}

		[Fact]
		public void FinishedUpgradeShowsItsItemsPopupOnTheInventoryAndAfterFinishNow()
		{
			Boot();
			CombatItemData gun = SaveData.Instance.playerSave.GetEquippedItem(LoadoutSlotEnum.Weapon);
			gun.UpgradeOnce();
			// While the inventory is open, the 61 seconds carry the first upgrade past its end.
			// The inventory then shows the finished-upgrade popup and no timer.
			string inventory = Run("action Menu_Inventory_Request", "wait 61", "screen");
			Assert.Contains("BodyText: Your Revolver upgrade is finished.", inventory);
			Assert.Contains("[Trinket1Button] locked", inventory);
			Assert.DoesNotContain("TimerText", inventory);
			gun.UpgradeOnce();
			// FinishNow on the second upgrade opens the upgrade-complete popup at once and brings
			// the count to 2.
			Assert.Contains("screen Popup_UpgradeComplete", Run("action Popup_Back", "action WeaponButton", "action FinishNowButton", "screen"));
			Assert.Equal(2, gun.UpgradeCount);
			// One that ends under its popup over the list redraws it, and is told once; closed, the bottom bar is back.
			gun.UpgradeOnce();
			// Splitting on the screen name yields one more piece than there are occurrences. A
			// length of 2 means the upgrade-complete popup appeared exactly once in those 181
			// seconds.
			string popup = Run("action Popup_Back", "action DetailsButton", "wait 181", "screen");
			Assert.Contains("CurrentLevelText: 3", popup);
			Assert.Equal(2, popup.Split("screen Popup_UpgradeComplete").Length);
			Assert.Contains("screen BottomPersistentMenu", Run("action Popup_Back", "action CloseButton", "screen"));
		}

		[Fact]
		public void BoxBoughtFromTheListShowsItsPrizeThereWhenClosedAndIsSaved()
		{
			Boot();
			// A player past the tutorial, to whom the list offers boxes.
			SaveData.Instance.playerSave.Tutorial.branches.list.ForEach(branch => branch.CompleteBranch());
			string folder = Application.persistentDataPath;
			int items = SaveData.Instance.playerSave.CombatItems.Count;
			string list = Run("action Menu_Inventory_Request", "action HelmetButton", "screen");
			// After the box is bought and both popups are closed, the list has one more
			// SelectButton than before, and two helmets are named in it: a split length of 3 means
			// two occurrences.
			string after = Run("action OpenButton", "action BuyBoxButton", "action Popup_Back", "action Popup_Back", "screen");
			Assert.Equal(list.Split("[SelectButton]").Length + 1, after.Split("[SelectButton]").Length);
			Assert.Equal(3, after.Split("ItemNameText: Helmet").Length);
			int hardCurrency = SaveData.Instance.HardCurrency;
			// Six seconds of frames come before the restart on the same folder, as in the save
			// tests. The restart must show the extra item and the hard currency as it was after
			// the purchase.
			Run("wait 6");
			Start(folder);
			Run("wait 1");
			Assert.Equal(items + 1, SaveData.Instance.playerSave.CombatItems.Count);
			Assert.Equal(hardCurrency, SaveData.Instance.HardCurrency);
		}

		[Fact]
		public void MysteryBoxIsBoughtForHardCurrency()
		{
			Boot(true);
			int items = SaveData.Instance.playerSave.CombatItems.Count;
			string prizes = Run("action OpenButton", "screen");
			// The box costs 10, and buying it leaves 10 hard currency, so a new player begins with
			// 20. With 9 left after taking 1 more, a second purchase shows a generic popup and
			// adds no item.
			Assert.Contains("BoxCostText: 10<IMG=HC_Icon>", prizes);
			Run("action BuyBoxButton");
			Assert.Equal(10, SaveData.Instance.HardCurrency);
			Assert.Equal(items + 1, SaveData.Instance.playerSave.CombatItems.Count);
			SaveData.Instance.ModifyHardCurrency(-1, "TEST", "TEST");
			Assert.Contains("screen Popup_Generic", Run("action BuyBoxButton", "screen"));
			Assert.Equal(items + 1, SaveData.Instance.playerSave.CombatItems.Count);
		}

		[Fact]
		public void BankPurchaseEndsUnpaid()
		{
			Boot();
			Assert.Contains("CurrencyTitle: Pile of Gold", Run("action Menu_ChooseCurrency", "action Bank_GetGold", "screen"));
			ICInAppPurchase store = SingletonSpawningMonoBehaviour<GluIap>.Instance.Plugin;
			// With no network the purchase never starts, so the store's status stays NONE. With
			// the network back, it ends as FAILED, and the player's 20 hard currency is unchanged
			// either way.
			Application.internetReachability = NetworkReachability.NotReachable;
			Run("action PurchaseButton");
			Assert.Equal(ICInAppPurchase.TRANSACTION_STATE.NONE, store.GetPurchaseTransactionStatus());
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			Run("action PurchaseButton");
			Assert.Equal(ICInAppPurchase.TRANSACTION_STATE.FAILED, store.GetPurchaseTransactionStatus());
			Assert.Equal(20, SaveData.Instance.HardCurrency);
		}

		[Fact]
		public void EventFightsOpenFromTheEventsMapAndAnExpiredEventGoesBackToTheList()
		{
			Boot(true);
			// The difficulty popup and the box popup opened from the start menu hide its bars; closed, the start menu has them again.
			string start = Run("action GoToEventButton", "action Difficulty_Cancel", "action OpenButton", "action Popup_Back", "screen");
			Assert.Contains("screen BottomPersistentMenu", start);
			Assert.Contains("screen Menu_Main", start);
			Assert.Contains("RegionTitle: Daily Shootout", Run("action Menu_EnterMap_Request", "action CombatContextEvent", "screen"));
			// Cancelling the difficulty popup returns to the events map. Tapping the icon again
			// offers the Veteran choice, and Standard opens the prizes popup before the local
			// events map.
			Assert.Contains("screen Menu_EventsMap", Run("action RegionIcon", "action Difficulty_Cancel", "screen"));
			Assert.Contains("[Difficulty_Veteran]", Run("action RegionIcon", "screen"));
			string prizes = Run("action Difficulty_Standard", "screen");
			Assert.Contains("screen Popup_EventPrizes", prizes);
			Assert.Contains("screen Menu_LocalEventsMap", Run("action Menu_EnterMap", "screen"));
			// The next day's run: the events map tells once of the end and shows the new run, whose icon works.
			ServerTime.SetServerTime(DateTime.UtcNow.AddDays(1));
			string map = Run("wait 0.1", "screen");
			Assert.Contains("screen Menu_EventsMap", map);
			Assert.Contains("HeaderText: Event over", map);
			Assert.DoesNotContain("RegionProgress: 00:00:00", map);
			Assert.DoesNotContain("Event over", Run("action Popup_Back", "action CombatContextEvent", "screen"));
			Assert.Contains("screen Popup_EventDifficulty", Run("action RegionIcon", "screen"));
			// An icon tapped on a map left open past its run's end leaves no region selected.
			Run("action Difficulty_Cancel");
			// Two days on, with the map left open, tapping the old run's icon selects no region.
			ServerTime.SetServerTime(DateTime.UtcNow.AddDays(2));
			Run("action RegionIcon");
			Assert.Null(Singleton<CombatContextManager>.Instance.CurrentRegion);
		}
	}
}
