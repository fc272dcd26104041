/*
 * Drives the tutorial through the game's own screens on a simulated device, checking which
 * tutorial popup title shows after each tap and what the save holds afterwards. Each test boots
 * with Start and then sends actions through Player.Screens, or touches and tilts through
 * Device.Run, reading the popup title back from the scene. Passing a returned folder back to Start
 * reboots onto that save, so a test can check what a branch stored. The helpers expect a
 * Popup_TutorialController in the scene.
 */
using System;
using System.IO;
using MobsterShootout.UI;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class TutorialTests
	{
		/// <summary>
		/// Boots the device with the given folder and first-fight flag, then runs two seconds of
		/// frames so the boot settles; the folder Device.Start returns lets a later call reboot
		/// onto the same save.
		/// </summary>
		private static string Start(string folder = null, bool firstFight = false)
		{
			folder = Device.Start(folder, firstFight);
			PlayerLoop.RunFor(2f);
			return folder;
		}

		/// <summary>The actions in turn, as the player taps them; the tutorial popup's title after the last.</summary>
		private static string Actions(params string[] actions)
		{
			// Each action already waits half a second in Action, so only the title after the last
			// one is kept.
			foreach (string action in actions)
			{
				Action(action);
			}
			return Popup();
		}

		/// <summary>Into the alley, past its boss intro (FirstSteps' step shows then).</summary>
		private static void Alley()
		{
			Action("RegionIcon");
			// Four seconds lets the boss intro play out before a test reads the popup.
			PlayerLoop.RunFor(4f);
		}

		/// <summary>The tutorial popup's title after the player taps the button that sends the action; null while hidden.</summary>
		private static string Action(string action)
		{
			Player.Screens.Action(action);
			// Half a second of frames lets the tutorial react to the tap before the title is read.
			PlayerLoop.RunFor(0.5f);
			return Popup();
		}

		/// <summary>
		/// Prints the screens as text, which tests search for markers such as "screen
		/// Menu_Shootout" or "[Menu_Inventory_Request] locked".
		/// </summary>
		private static string Screen()
		{
			StringWriter shown = new StringWriter();
			Player.Screens.Print(shown);
			return shown.ToString();
		}

		private static string Popup()
		{
			Popup_TutorialController popup = UnityEngine.Object.FindObjectOfType<Popup_TutorialController>();
			// A hidden footer counts as no tutorial step showing, so tests can assert null.
			return popup.FooterText.Visible ? popup.FooterText.Text : null;
		}

		[Fact]
		public void NewSaveRunsTheFirstStepsOncePaysAndSavesThem()
		{
			string folder = Start();
			TutorialManager tutorial = SingletonSpawningMonoBehaviour<TutorialManager>.Instance;
			Alley();
			Assert.Equal("Welcome to the family", Popup());
			// Reading the currency after the welcome step lets the check below see exactly the 200
			// that FirstSteps pays.
			int sc = SaveData.Instance.SoftCurrency;
			Assert.Equal("Your first job", Action("Menu_Inventory_Request"));
			Assert.True(tutorial.IsRunningATutorial);
			// Going back to the map ends FirstSteps: the popup hides and the branch is complete.
			Assert.Null(Action("Menu_EnterMap_Request"));
			Assert.True(tutorial.IsTutorialBranchComplete("FirstSteps"));
			Assert.Equal(sc + 200, SaveData.Instance.SoftCurrency);
			Assert.NotNull(SaveData.Instance.playerSave.Consumables.GetItem(ConsumableItemData.ConsumableTypeEnum.UpgradeToken, 1));

			// Rebooting on the same folder shows the branch and the pay were saved: FirstSteps
			// stays complete, InventoryIntro comes next, and the currency is not paid twice.
			Start(folder);
			tutorial = SingletonSpawningMonoBehaviour<TutorialManager>.Instance;
			Assert.True(tutorial.IsTutorialBranchComplete("FirstSteps"));
			Assert.Equal("InventoryIntro", tutorial.CurrentActiveBranchName);
			Assert.Equal("Your guns", Action("Menu_Inventory_Request"));
			Assert.Equal(sc + 200, SaveData.Instance.SoftCurrency);
		}

		[Fact]
		public void NewSavesFirstFightRunsWelcomeToTheGameStepByStepAndSavesIt()
		{
			// The first boot goes into the first fight.
			string folder = Start(null, true);
			Device.Run("wait 3");
			Assert.Contains("screen Menu_Shootout", Screen());
			Assert.Equal("Welcome to the game", Popup());
			Assert.Equal("Aim", Action("TUTORIAL_POPUP_PRESSED"));
			// Tilting and tapping the screen point aims; the taps that follow fire rounds until
			// "Last round", and the empty gun then asks for a reload.
			Device.Run("tilt 50", "tilt 40", "touch 480 320", "release");
			Assert.Equal("Shoot", Popup());
			Device.Run("wait 0.5", "touch 480 320", "release", "wait 0.5", "touch 480 320", "release", "wait 0.5");
			Assert.Equal("Last round", Popup());
			Device.Run("touch 480 320", "release", "wait 0.5");
			Assert.Equal("Reload", Popup());
			Device.Run("tilt 70", "wait 1");
			Assert.Equal("Load", Popup());
			// Six taps load the gun, and tilting back returns to the fight.
			for (int i = 0; i < 6; i++)
			{
				Device.Run("touch 480 320", "release");
			}
			Assert.Equal("Back to the fight", Popup());
			Device.Run("tilt 40", "wait 1");
			Assert.Equal("Finish him", Popup());
			AICharacter enemy = ShootoutManager.Instance.GameModeInst.GetAICharacter();
			// At most eight shots, stopping once the enemy is dead.
			for (int i = 0; i < 8 && enemy.IsAlive(); i++)
			{
				Device.Run("touch 480 320", "release", "wait 0.5");
			}
			Device.Run("wait 5");
			// Closes WelcomeToTheGame's popups one at a time, at most six, until the branch moves
			// on.
			for (int i = 0; i < 6 && SingletonSpawningMonoBehaviour<TutorialManager>.Instance.CurrentActiveBranchName == "WelcomeToTheGame"; i++)
			{
				Device.Run("action Popup_Back", "wait 0.5");
			}
			Device.Run("wait 6");

			// Back on the alley's map, MapIntro waits out the boss intro, then only the next fight (the boss's) takes a tap,
			// which turns the input back on.
			Assert.Contains("screen Menu_LocalFightsMap", Screen());
			Assert.False(Singleton<MapStorySequencer>.Instance.IsPlayingAnIntro);
			Assert.Equal("The boss is waiting", Popup());
			Assert.Contains("[Menu_Inventory_Request] locked", Screen());
			// Restarted before the boss's tap, MapIntro waits for the alley's fights map.
			Start(folder, true);
			Assert.Null(Popup());
			Alley();
			Assert.Equal("The boss is waiting", Popup());
			// While the step waits, a fight touch doesn't reach input: GetFinger stays false until
			// the second mission preview is tapped.
			Player.Fight.Touch(new Vector2(480f, 320f));
			Assert.False(InputManager.Instance.GetFinger());
			Assert.Equal("The boss is waiting", Action("Menu_MissionPreview"));
			Assert.Null(Action("Menu_MissionPreview 2"));
			Assert.Equal("FirstSteps", SingletonSpawningMonoBehaviour<TutorialManager>.Instance.CurrentActiveBranchName);
			Assert.True(InputManager.Instance.GetFinger());

			// A third boot checks that WelcomeToTheGame was saved complete.
			Start(folder, true);
			Assert.True(SingletonSpawningMonoBehaviour<TutorialManager>.Instance.IsTutorialBranchComplete("WelcomeToTheGame"));
		}

		[Fact]
		public void ATouchObjectCriterionDeactivatedBeforeItsTapGivesTheInputBack()
		{
			Start();
			// The criterion is given this object's name to find.
			new GameObject("TouchTarget");
			TutorialCompletionCriteria_TouchObject criteria = new TutorialCompletionCriteria_TouchObject();
			criteria.Init(new TutorialCompletionCriteriaSchema { name = "Touch", type = TutorialCompletionCriteriaType.TouchObject, gameObjectToFind = "TouchTarget" });
			criteria.Activate();
			// While active, the criterion holds the input; deactivating it without the tap must
			// give the input back and leave it incomplete.
			Assert.False(InputManager.Instance.Reaches(null));
			criteria.Deactivate();
			Assert.True(InputManager.Instance.Reaches(null));
			Assert.False(criteria.Complete);
		}

		[Fact]
		public void TheEventsStepWaitsForTheEventsTab()
		{
			Start();
			Alley();
			Actions("Menu_Inventory_Request", "Menu_EnterMap_Request", "Menu_Inventory_Request", "WeaponButton", "DetailsButton", "UpgradeButton", "CloseButton", "Menu_Back", "ArmorButton", "SelectButton 2", "EquipButton");
			Assert.Equal("EventsTutorial", SingletonSpawningMonoBehaviour<TutorialManager>.Instance.CurrentActiveBranchName);
			// With events disabled, the events tab brings up no step; enabling them makes the same
			// tap show the Events step.
			Assert.Null(Actions("Menu_EnterMap_Request", "CombatContextCampaign"));
			Singleton<CombatContextManager>.Instance.EventsDisabled = false;
			Assert.Equal("Events", Action("CombatContextCampaign"));
		}

		[Fact]
		public void TheUpgradeButtonOpensWithTheUpgradeTutorial()
		{
			Start();
			Alley();
			Actions("Menu_Inventory_Request", "Menu_EnterMap_Request", "Menu_Inventory_Request", "WeaponButton");
			// The inventory intro is done: weapon boxes are offered.
			Assert.Contains("HeaderText: Weapon Box", Screen());
			Assert.Equal("Upgrade", Action("DetailsButton"));
			// The newline right after the brackets rules out a "locked" marker on the button.
			Assert.Contains("[UpgradeButton]" + Environment.NewLine, Screen());
			Action("UpgradeButton");
			Assert.True(SaveData.Instance.playerSave.GetEquippedItem(LoadoutSlotEnum.Weapon).IsUpgrading);
			Assert.True(SingletonSpawningMonoBehaviour<TutorialManager>.Instance.IsTutorialBranchComplete("UpgradeTutorial"));
			// Another gun's upgrade is open from now on.
			Actions("CloseButton", "SelectButton 2", "DetailsButton");
			Assert.Contains("[UpgradeButton]" + Environment.NewLine, Screen());
		}
	}
}
