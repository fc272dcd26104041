using System;
using System.IO;
using MobsterShootout.UI;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class TutorialTests
	{
		private static string Start(string folder = null)
		{
			folder = folder ?? Path.Combine(Path.GetTempPath(), "tutorial-tests", Guid.NewGuid().ToString("N"));
			PlayerLoop.Reset();
			Application.persistentDataPath = folder;
			Player.Boot.BuildBootScene();
			PlayerLoop.RunFor(2f);
			return folder;
		}

		/// <summary>The tutorial popup's title after the player taps the button that sends the action; null while hidden.</summary>
		private static string Action(string action)
		{
			Player.Screens.Action(action);
			PlayerLoop.RunFor(0.5f);
			return Popup();
		}

		private static string Popup()
		{
			Popup_TutorialController popup = UnityEngine.Object.FindObjectOfType<Popup_TutorialController>();
			return popup.FooterText.Visible ? popup.FooterText.Text : null;
		}

		[Fact]
		public void NewSaveRunsTheFirstBranchOncePaysAndSavesIt()
		{
			string folder = Start();
			TutorialManager tutorial = SingletonSpawningMonoBehaviour<TutorialManager>.Instance;
			Assert.Equal("FirstSteps", tutorial.CurrentActiveBranchName);
			int sc = SaveData.Instance.SoftCurrency;
			Assert.Equal("Your first job", Action("Menu_Inventory_Request"));
			Assert.True(tutorial.IsRunningATutorial);
			Assert.Null(Action("Menu_EnterMap_Request"));
			Assert.True(tutorial.IsTutorialBranchComplete("FirstSteps"));
			Assert.Equal(sc + 200, SaveData.Instance.SoftCurrency);
			Assert.NotNull(SaveData.Instance.playerSave.Consumables.GetItem(ConsumableItemData.ConsumableTypeEnum.UpgradeToken, 1));

			Start(folder);
			tutorial = SingletonSpawningMonoBehaviour<TutorialManager>.Instance;
			Assert.True(tutorial.IsTutorialBranchComplete("FirstSteps"));
			Assert.Null(tutorial.CurrentActiveBranchName);
			Assert.Null(Action("Menu_Inventory_Request"));
			Assert.Equal(sc + 200, SaveData.Instance.SoftCurrency);
		}

		[Fact]
		public void FirstStepWaitsForTheMapAndItsOwnButton()
		{
			PlayerLoop.Reset();
			Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "tutorial-tests", Guid.NewGuid().ToString("N"));
			Player.Boot.BuildBootScene();
			for (int frame = 0; frame < 300 && GameObject.Find("Menu_Main(Clone)") == null; frame++)
			{
				PlayerLoop.RunFrame();
			}
			Assert.NotNull(GameObject.Find("Menu_Main(Clone)"));
			// The start menu's action came while the player was not on the map: the first step is held back.
			Assert.Null(Popup());
			PlayerLoop.RunFor(2f);
			Assert.Equal("Welcome to the family", Popup());
			Assert.Equal("Welcome to the family", Action("Menu_EnterMap_Request"));
			Assert.False(SingletonSpawningMonoBehaviour<TutorialManager>.Instance.IsRunningATutorial);
		}
	}
}
