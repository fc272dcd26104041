using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;
using static Game.Tests.Device;

namespace Game.Tests
{
	/// <summary>
	/// The shootout from the start: the alley's first fight entered from its mission preview's fight button, then what
	/// the player does on the device.
	/// </summary>
	public class ShootoutTests
	{
		private static AICharacter Enemy
		{
			get { return ShootoutManager.Instance.GameModeInst.GetAICharacter(); }
		}

		private static PlayerGun Gun
		{
			get { return ShootoutManager.Instance.GameModeInst.GetPlayerCharacter().GetGun(); }
		}

		/// <summary>
		/// A new device boots, equips the gun of the category (100 revolver, 101 shotgun, 102 tommy gun) and enters the
		/// first fight; the enemy has walked in and the fight is on.
		/// </summary>
		private static void EnterFight(int gunCategory = 100, int seed = 1)
		{
			Start();
			Run("wait 3", "action RegionIcon", "wait 4", "action Menu_MissionPreview", "wait 1");
			SaveData.Instance.playerSave.EquipItem(SaveData.Instance.playerSave.CombatItems.Find(i => i.UID.StartsWith("1." + gunCategory + ".")), LoadoutSlotEnum.Weapon);
			// The fights map reseeds Random from the device clock when it lays out, so the fight's seed comes after it.
			UnityEngine.Random.InitState(seed);
			Run("action Menu_Shootout", "wait 8");
		}

		[Fact]
		public void AShotAtTheEnemyTakesItsRegionsDamageOffItsHealth()
		{
			EnterFight();
			float health = Enemy.GetHealth();
			string hud = Run("touch 480 320", "release", "screen");
			Assert.True(Enemy.GetHealth() < health);
			Assert.Contains("BulletNumberText: 5", hud);
		}

		[Fact]
		public void AtTheCritLevelAHitCanStartCritModeAndItsShotsDealTwiceTheDamage()
		{
			// Seed 49: the first hit rolls under the base chance (CritBasePercentChance 0.02).
			EnterFight(100, 49);
			SaveData.Instance.playerSave.PlayerLevel.AddXP(60);
			Run("touch 480 320", "release", "wait 0.5");
			Assert.True(Gun.CriticalActive);
			float health = Enemy.GetHealth();
			Run("touch 480 320", "release");
			Assert.True(health - Enemy.GetHealth() > 20);
		}

		[Fact]
		public void TheTommyGunFiresWhileTheTriggerIsHeldAndStopsOnRelease()
		{
			EnterFight(102);
			Run("touch 480 320", "wait 0.5", "release");
			int ammo = Gun.GetAmmoCount();
			Assert.True(ammo < 18);
			Run("wait 0.5");
			Assert.Equal(ammo, Gun.GetAmmoCount());
		}

		[Fact]
		public void AShotAboveTheEnemyHitsTheWallAndLeavesItsHealth()
		{
			EnterFight();
			float health = Enemy.GetHealth();
			Run("tilt 30", "touch 480 320", "release");
			Assert.Equal(health, Enemy.GetHealth());
			Assert.Equal(5, Gun.GetAmmoCount());
		}

		[Fact]
		public void EachReloadScriptOfTheGunsRefillsTheGunWhilePointingDown()
		{
			// Chamber (revolver): a tap a round.
			EnterFight(100);
			Run("touch 480 320", "release", "tilt 70", "wait 1");
			Assert.True(Gun.IsReloading());
			Run("touch 480 320", "release");
			Assert.Equal(6, Gun.GetAmmoCount());
			Run("tilt 40", "wait 1");
			Assert.False(Gun.IsReloading());

			// Tube (shotgun): a tap loads a round when its animation ends.
			EnterFight(101);
			Run("touch 480 320", "release", "tilt 70", "wait 1", "touch 480 320", "release");
			Assert.Equal(4, Gun.GetAmmoCount());
			Run("wait 0.5");
			Assert.Equal(5, Gun.GetAmmoCount());

			// Magazine (tommy gun): a swipe down throws the magazine out, a swipe up puts a full one in.
			EnterFight(102);
			Run("touch 480 320", "release", "tilt 70", "wait 1", "swipe 480 500 480 100", "wait 0.5");
			Assert.Equal(19, Gun.GetAmmoCount());
			Run("swipe 480 100 480 500", "wait 0.5");
			Assert.Equal(20, Gun.GetAmmoCount());
		}

		[Fact]
		public void TheEnemyWalksItsRailShootsThePlayerAndReloadsWhenEmpty()
		{
			EnterFight();
			PlayerCharacter player = ShootoutManager.Instance.GameModeInst.GetPlayerCharacter();
			float health = player.GetHealth();
			float z = Enemy.GetPosition().z;
			List<int> ammo = new List<int>();
			for (int i = 0; i < 60; i++)
			{
				Run("wait 0.5");
				ammo.Add(Enemy.mGun.GetAmmoCount());
			}
			Assert.True(player.GetHealth() < health);
			Assert.NotEqual(z, Enemy.GetPosition().z);
			int empty = ammo.IndexOf(0);
			Assert.True(empty >= 0 && ammo.IndexOf(6, empty) > empty);
		}

		[Fact]
		public void WinningPaysLootAndXpThenTheMapComesBack()
		{
			EnterFight();
			int cash = SaveData.Instance.SoftCurrency;
			for (int i = 0; i < 6 && Enemy.IsAlive(); i++)
			{
				Run("touch 480 320", "release", "wait 0.5");
			}
			string shown = Run("wait 5", "screen");
			Assert.Equal(ShootoutManager.MatchResult.PlayerWon, ShootoutManager.Instance.LastMatchResult);
			Assert.Contains("screen Popup_LevelUp(Clone)", shown);
			Assert.Equal(2, SaveData.Instance.playerSave.PlayerLevel.Level);
			// The level-up, then up to five awards: cash, gold, tokens of two rarities and an item.
			for (int i = 0; i < 6 && shown.Contains("Popup_"); i++)
			{
				shown = Run("action Popup_Back", "wait 0.5", "screen");
			}
			shown = Run("wait 5", "screen");
			Assert.Contains("screen Menu_LocalFightsMap(Clone)", shown);
			// The boss fight after it is open.
			Assert.DoesNotContain("locked", shown);
			Assert.False(ShootoutManager.Instance.InShootout);
			Assert.True(SaveData.Instance.SoftCurrency > cash);
			Assert.Equal(1, CombatContextManager.Instance.CurrentFightData.Wins);
		}

		[Fact]
		public void TheBossFightFliesItsIntroCameraAlongItsRailThenTheFightStartsAndItsWinOpensTheNextRegion()
		{
			Start();
			// The first fight is taken as won.
			Run("wait 3", "action RegionIcon", "wait 4");
			CombatContextManager.Instance.FightDataList[0].Wins = 1;
			SaveData.Instance.Push();
			Run("action Menu_EnterMap_Request", "action Menu_MissionPreview 2", "action Menu_Shootout", "wait 4");
			CameraSequence intro = UnityEngine.Object.FindObjectOfType<CameraSequence>();
			Assert.True(intro.mCamera.enabled);
			Assert.True(Enemy.IsPlayingFancyIntroAnimation());
			Vector3 at = intro.mCamera.transform.position;
			Run("wait 0.2");
			Assert.NotEqual(at, intro.mCamera.transform.position);
			Run("wait 4");
			Assert.False(intro.mCamera.enabled);
			Assert.False(Enemy.IsPlayingFancyIntroAnimation());
			// Won (a shot a tap, pointing down to reload when empty), the region map after it shows the Docks open.
			for (int i = 0; i < 99 && Enemy.IsAlive(); i++)
			{
				Run(Gun.GetAmmoCount() == 0 ? "tilt 70" : Gun.GetAmmoCount() == 6 ? "tilt 40" : "wait 0", "wait 1", "touch 480 320", "release");
			}
			Run("wait 5");
			for (int i = 0; i < 6; i++)
			{
				Run("action Popup_Back", "wait 0.5");
			}
			string shown = Run("wait 6", "screen");
			Assert.Contains("screen Menu_RegionMap(Clone)", shown);
			Assert.DoesNotContain("locked", shown);
		}

		[Fact]
		public void DyingLosesTheFight()
		{
			EnterFight();
			Run("wait 240");
			Assert.Equal(ShootoutManager.MatchResult.PlayerLost, ShootoutManager.Instance.LastMatchResult);
			Assert.Equal(1, SaveData.Instance.playerSave.TotalLossesInARow);
		}

		[Fact]
		public void PausingHoldsTheFightAndQuittingFromThePauseEndsItWithoutLoot()
		{
			EnterFight();
			int cash = SaveData.Instance.SoftCurrency;
			Assert.Contains("screen Popup_Pause(Clone)", Run("action PAUSE_GAME", "screen"));
			Vector3 at = Enemy.GetPosition();
			int ammo = Enemy.mGun.GetAmmoCount();
			Run("wait 10");
			Assert.Equal(at, Enemy.GetPosition());
			Assert.Equal(ammo, Enemy.mGun.GetAmmoCount());
			Run("action UNPAUSE_GAME", "wait 5");
			Assert.NotEqual(at, Enemy.GetPosition());

			Run("action PAUSE_GAME", "action " + GameMode.QuitAction, "wait 8");
			Assert.Equal(ShootoutManager.MatchResult.PlayerQuit, ShootoutManager.Instance.LastMatchResult);
			Assert.False(ShootoutManager.Instance.InShootout);
			Assert.Equal(cash, SaveData.Instance.SoftCurrency);
		}
	}
}
