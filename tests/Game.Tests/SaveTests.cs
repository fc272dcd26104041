/*
 * Tests of a booted player's save and item rules. Each test starts a device through Device.Start,
 * with the first tutorial branches already done, and runs one more second of frames. It then
 * changes SaveData directly and lets the frame loop carry timers, energy checks and save writes
 * forward. Tests that start again on the same folder first run six seconds after Push, so the next
 * start reads what the first one wrote.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class SaveTests
	{
		/// <summary>
		/// This wrapper adds one second of frames to Device.Start and returns the folder, so a test
		/// can start again on the same device.
		/// </summary>
		private static string Start(string folder = null)
		{
			folder = Device.Start(folder);
			PlayerLoop.RunFor(1f);
			return folder;
		}

		[Fact]
		public void SaveWrittenByOneStartIsReadByTheNext()
		{
			string folder = Start();
			// A new save begins with 1000 soft currency and three equipped items. The later
			// asserts build on these numbers.
			Assert.Equal(1000, SaveData.Instance.SoftCurrency);
			Assert.Equal(3, SaveData.Instance.playerSave.GetAllEquippedItems().Count);
			string gun = SaveData.Instance.playerSave.GetEquippedItem(LoadoutSlotEnum.Weapon).UID;
			// After spending 250 and pushing, the test waits six seconds of frames before starting
			// again. The next start must then read 1000 - 250 = 750 and the same equipped gun.
			SaveData.Instance.ModifySoftCurrency(-250, "TEST");
			SaveData.Instance.Push();
			PlayerLoop.RunFor(6f);

			Start(folder);
			Assert.Equal(750, SaveData.Instance.SoftCurrency);
			Assert.Equal(gun, SaveData.Instance.playerSave.GetEquippedItem(LoadoutSlotEnum.Weapon).UID);
		}

		[Fact]
		public void SaveOfAnotherDeviceIsWiped()
		{
			string folder = Start();
			SaveData.Instance.ModifySoftCurrency(-250, "TEST");
			SaveData.Instance.Push();
			PlayerLoop.RunFor(6f);

			// The save file is copied into a new folder, which acts as another device. That start
			// shows the fresh 1000 rather than the copied 750, so a save written on one device is
			// not kept on another.
			string other = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(other);
			File.Copy(Path.Combine(folder, "save_.sav"), Path.Combine(other, "save_.sav"));
			Start(other);
			Assert.Equal(1000, SaveData.Instance.SoftCurrency);
		}

		[Fact]
		public void UpgradeCostsAndTimers()
		{
			Start();
			// The server time is fixed so the upgrade timers below count from a known instant.
			ServerTime.SetServerTime(new DateTime(2026, 1, 1, 0, 0, 0, DateTimeKind.Utc));
			CombatItemData gun = SaveData.Instance.playerSave.GetEquippedItem(LoadoutSlotEnum.Weapon);
			// The assert after the first upgrade expects this added consumable to be gone. So
			// besides taking 100 soft currency (1000 - 100 = 900), the upgrade uses it up.
			ItemFactory.Create("3.1.1.1").AddToInventory();
			Assert.Equal(100, gun.UpgradeCostSC);
			gun.UpgradeOnce();
			Assert.Equal(900, SaveData.Instance.SoftCurrency);
			Assert.Null(SaveData.Instance.playerSave.Consumables.GetItem(ConsumableItemData.ConsumableTypeEnum.UpgradeToken, 1));
			// The first upgrade takes 60 seconds, so 61 seconds of frames carry it past its end to
			// level 2.
			Assert.Equal(TimeSpan.FromSeconds(60), gun.TimeUntilUpgradeDone);
			PlayerLoop.RunFor(61f);
			Assert.True(gun.DoneUpgrading);
			Assert.Equal(2, gun.EffectiveItemLevel);

			// The second upgrade unlocks the first modifier: its cost, token and timer are the modifier's.
			Assert.Equal(500, gun.UpgradeCostSC);
			Assert.Equal("3.2.1.1", gun.UpgradeCostToken.UID);
			gun.UpgradeOnce();
			Assert.True(gun.IsModifying);
			// The 301 seconds pass the modifier's timer. DoneUpgrading is true on its first read
			// after completion and false on the next, so callers see the completion only once.
			PlayerLoop.RunFor(301f);
			Assert.True(gun.DoneUpgrading);
			Assert.False(gun.DoneUpgrading);
			Assert.Equal(1, gun.UnlockedModifierCount);
		}

		[Fact]
		public void SellingAnItemPaysItsValue()
		{
			Start();
			// Selling adds the hat's 150 to the 1000 the player started with, giving 1150, and
			// removes the hat from CombatItems.
			var hat = (CombatItemData)SaveData.Instance.playerSave.AddItemToInventory("2.200.3");
			Assert.Equal(150, hat.ItemValueSC);
			hat.Sell();
			Assert.Equal(1150, SaveData.Instance.SoftCurrency);
			Assert.DoesNotContain(hat, SaveData.Instance.playerSave.CombatItems);
		}

		[Fact]
		public void ForceEquipItemPutsTheItemInItsSlot()
		{
			Start();
			// These tutorial commands take the item UID in ParamA and the slot name in ParamB.
			// Equipping replaces the weapon rather than adding one, so the count of equipped items
			// stays 3.
			new AddItemToInventory(new TutorialCommandSchema { ParamA = "1.100.4" }).Invoke();
			new ForceEquipItem(new TutorialCommandSchema { ParamA = "1.100.4", ParamB = "Weapon" }).Invoke();
			Assert.Equal(4, SaveData.Instance.playerSave.GetEquippedItem(LoadoutSlotEnum.Weapon).BaseItemLevel);
			Assert.Equal(3, SaveData.Instance.playerSave.GetAllEquippedItems().Count);
			// The stats are built again: the level 4 gun's 40 power and the two level 1 armors' 5 each.
			Assert.Equal(50f, SaveData.Instance.playerSave.PlayerStats.PowerSum);
		}

		[Fact]
		public void EnergySpentRegeneratesOverServerTime()
		{
			Start();
			// By the rate in the comment below, 610 seconds brings back two points. The assert of
			// 9 therefore starts from 10 less the 3 spent.
			SaveData.Instance.Energy -= 3;
			// 12 an hour is one each 300 s; EnergyManager looks every 10 s.
			PlayerLoop.RunFor(610f);
			Assert.Equal(9, SaveData.Instance.Energy);
		}

		[Fact]
		public void UnlockedModifierOfTheEquippedGunAddsFightXP()
		{
			Start();
			// Modifier 3 (+10% XP) is the gun's first, unlocked by its second upgrade.
			var gun = (CombatItemData)SaveData.Instance.playerSave.AddItemToInventory("1.100.1.1.0.3.1");
			// DeliverUpgradeNow ends each upgrade at once, so the two upgrades need no frames. The
			// second one unlocks the gun's first modifier.
			for (int i = 0; i < 2; i++)
			{
				gun.UpgradeOnce();
				gun.DeliverUpgradeNow();
			}
			// The gun is equipped only after the unlock. The fight reward is then measured with
			// the modifier active on the equipped weapon.
			gun.Equip(LoadoutSlotEnum.Weapon);
			XPRewardManager.GivePlayerFightReward(1, 1, true);
			Assert.Equal(66, XPRewardManager.GetXPGivenLastMatch());
		}
	}
}
