/*
 * Builds the boot scene's GameObjects in a fixed order: the screens' state machine with its
 * loading screen, the global managers, and the named screens, each registered with its controller
 * types. Fight and MetaScreens then register their scenes and prefabs and build their own boot
 * objects. Several of those steps look up the state machine with FindObjectOfType, so it must be
 * created first. The multiplayer lobby is registered as a resource and then loaded into its
 * startup component.
 */
using System;
using System.Collections.Generic;
using MobsterShootout.UI;
using UnityEngine;

namespace Player
{
	/// <summary>The boot scene, as the device loads it: the objects that the game's code expects to find.</summary>
	public static class Boot
	{
		public static void BuildBootScene()
		{
			// Created first because MetaScreens.Register and Fight.BuildBootObjects find this
			// machine with FindObjectOfType and add to it.
			GameObject menus = new GameObject("MenuPanelsStateMachine", typeof(GluiStackMachine), typeof(CombatContextActionHandler));
			// These are the names of the two persistent menus registered further down.
			menus.GetComponent<GluiStackMachine>().persistentScreens.AddRange(new[] { "BottomPersistentMenu", "TopPersistentMenu" });
			// The loading screen is a state of the menus' machine; its panel's art is two half-second clips.
			GameObject loading = Screens.Build("LoadingScreen", new[] { typeof(LoadingScreen) });
			loading.transform.parent = menus.transform;
			// The Animation goes on the loading screen's panel object and holds one clip for the
			// panel coming in and one for it going out.
			Animation panel = loading.GetComponent<LoadingScreen>().LoadingPanel.gameObject.AddComponent<Animation>();
			panel.AddClip(new AnimationClip { length = 0.5f }, "LoadingPanelIn");
			panel.AddClip(new AnimationClip { length = 0.5f }, "LoadingPanelOut");
			new GameObject("GlobalGamestateManager", typeof(GlobalGamestateManager));
			// Each dictionary is keyed by a prefab field or path on the screen and gives the
			// component types that the item prefab is built with.
			Screens.Register("Menu_Main", new[] { typeof(Menu_StartController) }, new Dictionary<string, Type[]> { { "EventBannerItemControllerPrefab", new[] { typeof(EventDetailsController) } }, { "MysteryBoxPrefab", new[] { typeof(MysteryBoxItemController) } }, { "InventoryIconPrefab", new[] { typeof(InventoryIconController) } } });
			Screens.Register("BottomPersistentMenu", new[] { typeof(BottomPersistentMenuController), typeof(BottomPersistentMenuBankController) }, new Dictionary<string, Type[]> { { "ScrollList.itemTemplate", new[] { typeof(PersistentMenuItem) } } });
			Screens.Register("TopPersistentMenu", new Type[0]);
			Screens.Register("Popup_Generic", new[] { typeof(Popup_GenericController) });
			Screens.Register("Popup_NewEvents", new[] { typeof(Popup_NewEventsController) }, new Dictionary<string, Type[]> { { "EventPrefab", new[] { typeof(EventDetailsController) } } });
			new GameObject("GameEventBroker", typeof(GameEventBroker));
			// The time server's answer: the device clock stands in for it.
			ServerTime.SetServerTime(DateTime.UtcNow);
			// A tap anywhere on the tutorial's popup tells the tutorial so (a step that waits for TouchAnywhere).
			Screens.Build("Popup_Tutorial", new[] { typeof(Popup_TutorialController) }).AddComponent<GluiStandardButtonContainer>().onReleaseActions = new[] { "TUTORIAL_POPUP_PRESSED" };
			new GameObject("SandboxInit", typeof(SandboxInit));
			// Both registrations run before either set of boot objects is built.
			Fight.Register();
			MetaScreens.Register();
			Fight.BuildBootObjects();
			MetaScreens.BuildBootObjects();
			new GameObject("UpdateHandler", typeof(UpdateSystem), typeof(UpdateHandler));
			Screens.Register("Popup_CheckingForUpdates", new[] { typeof(Popup_CheckingForUpdates) });
			Screens.Register("Popup_DynamicUpdate", new[] { typeof(Popup_DynamicUpdate) });
			Screens.Register("Popup_AdColony", new[] { typeof(Popup_AdColonyController) });
			new GameObject("ApplicationUtilities", typeof(ApplicationUtilities), typeof(TapJoyManager));
			new GameObject("SocialSaveLoadStartup", typeof(SocialSaveLoadStartup));
			// Registered here so that the next line's Resources.Load finds a factory under this
			// name.
			Resources.Register("MultiplayerLobby", () => new GameObject("MultiplayerLobby", typeof(NetworkView), typeof(AlertScreenData), typeof(ShootoutEnemyData), typeof(PopupMultiplayerStatus)));
			new GameObject("MultiplayerStartup", typeof(MultiplayerStartup)).GetComponent<MultiplayerStartup>().multiplayerLobby = (GameObject)Resources.Load("MultiplayerLobby");
		}
	}
}
