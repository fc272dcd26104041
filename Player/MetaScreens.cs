using System;
using System.Collections.Generic;
using MobsterShootout.UI;
using UnityEngine;

namespace Player
{
	/// <summary>
	/// The editor's part for the screens around the fights: the maps, the mission preview, inventory, upgrade, mystery
	/// box, bank, energy and event screens, each under the name the code opens it by, with its real controller. Where
	/// the code looks for a child by path or reads a component off an object, the prefab has it; a marker's art is a
	/// label naming the marker.
	/// </summary>
	public static class MetaScreens
	{
		public static void Register()
		{
			Resources.Register("Menu_RegionMap", () => Tabs(Map<CampaignMap>("Menu_RegionMap", RegionIcon())));
			Resources.Register("Menu_EventsMap", () => Tabs(Map<CampaignMap>("Menu_EventsMap", RegionIcon())));
			Resources.Register("Menu_LocalFightsMap", () => Map<LocalFightsMap>("Menu_LocalFightsMap", FightIcon()));
			Resources.Register("Menu_LocalEventsMap", () => Map<LocalFightsMap>("Menu_LocalEventsMap", FightIcon()));
			Resources.Register("Menu_MissionPreview", () =>
			{
				GameObject go = Screens.Build("Menu_MissionPreview", new[] { typeof(Menu_MissionPreviewController) }, new Dictionary<string, Type[]> { { "ChanceToEarnIconPrefab", new[] { typeof(InventoryIconController) } }, { "EventBannerPrefab", new[] { typeof(EventBannerItemController) } } });
				// The fight button's action is the shootout's menu, which the loading screen opens once the fight is loaded.
				go.GetComponent<Menu_MissionPreviewController>().FightButton.onReleaseActions = new[] { "Menu_Shootout" };
				return go;
			});
			Screens.Register("Popup_NeedEnergy", new[] { typeof(Popup_NeedMoreEnergyController) });
			Resources.Register("Menu_ChooseCurrency", () =>
			{
				GameObject go = Screens.Build("Menu_ChooseCurrency", new[] { typeof(Menu_ChooseCurrencyController) });
				Button(go, "Bank_GetCash");
				Button(go, "Bank_GetGold");
				return go;
			});
			Screens.Register("Bank_IAP", new[] { typeof(Menu_BankController) }, new Dictionary<string, Type[]> { { "ItemList.itemTemplate", new[] { typeof(BankItemController) } } });
			Resources.Register("ComicStrips/AlleyBoss", () => ComicStrip("AlleyBossIntro", 2f));
			Dictionary<string, Type[]> icons = new Dictionary<string, Type[]> { { "InventoryIconPrefab", new[] { typeof(InventoryIconController) } } };
			Screens.Register("Menu_Inventory", new[] { typeof(Menu_InventoryController) }, icons);
			Resources.Register("Menu_ChangeItem", () =>
			{
				GameObject go = Screens.Build("Menu_ChangeItem", new[] { typeof(Menu_ChangeItemController) }, new Dictionary<string, Type[]> { { "MysteryBoxPrefab", new[] { typeof(MysteryBoxItemController) } }, { "CombatItemPrefab", new[] { typeof(InventoryItemController) } }, { "InventoryIconPrefab", new[] { typeof(InventoryIconController) } } });
				DataAdaptor_InventoryItemController item = go.GetComponent<Menu_ChangeItemController>().CombatItemPrefab.GetComponent<InventoryItemController>().adaptor;
				HidePlaceholder(item.InventoryIconController);
				item.EquippedText.Text = "Equipped";
				return go;
			});
			Resources.Register("Popup_ItemUpgrade", () =>
			{
				GameObject go = Screens.Build("Popup_ItemUpgrade", new[] { typeof(Popup_ItemUpgradeController) }, new Dictionary<string, Type[]> { { "InventoryIconPrefab", new[] { typeof(InventoryIconController) } }, { "ModifierScrollList.itemTemplate", new[] { typeof(ModifierInfoController) } } });
				Popup_ItemUpgradeController popup = go.GetComponent<Popup_ItemUpgradeController>();
				popup.UpgradeButtonBreathAnim = popup.UpgradeButton.gameObject.AddComponent<Animation>();
				popup.TokenTypeRarityAbbreviation.gameObject.AddComponent<ColorByRarity>();
				return go;
			});
			Resources.Register("Popup_EventDifficulty", EventDifficulty);
			// A menu of the machine: it closes itself with Menu_Back, back to the menu it was opened from.
			UnityEngine.Object.FindObjectOfType<GluiStackMachine>().menuScreens.Add("Popup_EventDifficulty");
			Resources.Register("Popup_EventPrizes", () =>
			{
				GameObject go = Screens.Build("Popup_EventPrizes", new[] { typeof(Popup_EventPrizesController) }, new Dictionary<string, Type[]> { { "ScrollItemPrefab", new[] { typeof(InventoryIconController) } } });
				// Goes on to the event's fights.
				Button(go, "Menu_EnterMap");
				return go;
			});
			Resources.Register("Prefabs/EventDetails", () => Screens.Build("EventDetails", new[] { typeof(EventDetailsController) }));
			Resources.Register("Popup_MysteryBoxPrizes", () =>
			{
				GameObject go = Screens.Build("Popup_MysteryBoxPrizes", new[] { typeof(Popup_MysteryBoxPrizesController) }, new Dictionary<string, Type[]> { { "ScrollItemPrefab", new[] { typeof(InventoryIconController) } } });
				// Closing tells the screen under it that a box may have been opened, so its lists show the prizes.
				Button(go, "Popup_Back").onReleaseActions = new[] { MysteryBoxItemController.MysteryBoxOpenedAction, "Popup_Back" };
				return go;
			});
			Resources.Register("Popup_UpgradeComplete", () =>
			{
				GameObject go = Screens.Build("Popup_UpgradeComplete", new[] { typeof(Popup_UpgradeCompleteController) });
				Button(go, "Popup_Back");
				return go;
			});
		}

		/// <summary>The boot scene's objects for these screens: the comic strips' manager, and the upgrade-complete
		/// popup's controller for finished upgrades to queue on (the first one opens the popup).</summary>
		public static void BuildBootObjects()
		{
			new GameObject("ComicStripManager", typeof(ComicStripManager));
			GameObject upgrades = new GameObject("Popup_UpgradeCompleteQueue");
			upgrades.SetActive(false);
			upgrades.AddComponent<Popup_UpgradeCompleteController>().enabled = false;
			upgrades.SetActive(true);
		}

		/// <summary>A comic strip: its scene plays one clip of the given length, and shows the boss's prize in an
		/// inventory icon.</summary>
		private static GameObject ComicStrip(string clip, float seconds)
		{
			GameObject go = new GameObject(clip);
			GameObject scene = new GameObject("Scene", typeof(TaggedAnimPlayer));
			scene.transform.parent = go.transform;
			AnimationClip animationClip = new AnimationClip { name = clip, length = seconds };
			scene.AddComponent<Animation>().AddClip(animationClip, clip);
			Screens.Build("PrizeIcon", new[] { typeof(InventoryIconController) }).transform.parent = scene.transform;
			return go;
		}

		/// <summary>A map of the given class over 640x960, its location icons made from the icon prefab.</summary>
		private static GameObject Map<T>(string name, GameObject icon) where T : BaseMap
		{
			GameObject go = Screens.Build(name, new[] { typeof(T) });
			BaseMap map = go.GetComponent<BaseMap>();
			map.Size = new Vector2(640f, 960f);
			map.TileSize = new Vector2(320f, 320f);
			map.LocationIconSize = new Vector2(160f, 160f);
			map.LocationIconPrefab = icon;
			return go;
		}

		/// <summary>The campaign and events tabs over a region map; the events tab shows only while events are on.</summary>
		private static GameObject Tabs(GameObject map)
		{
			Button(map, "CombatContextCampaign");
			map.AddComponent<DisabledWithEvents>().objectsToDisable = new[] { Button(map, "CombatContextEvent").gameObject };
			return map;
		}

		/// <summary>The difficulty popup: a button, a prize anchor, a cash marker and the cash and loot texts for each
		/// tier, and a cancel button.</summary>
		private static GameObject EventDifficulty()
		{
			GameObject go = Screens.Build("Popup_EventDifficulty", new[] { typeof(Popup_EventDifficultyController) }, new Dictionary<string, Type[]> { { "itemControllerPrefab", new[] { typeof(InventoryIconController) } } });
			Popup_EventDifficultyController popup = go.GetComponent<Popup_EventDifficultyController>();
			string[] tiers = Enum.GetNames(typeof(CombatContextType));
			popup.DifficultyButtons = new GluiStandardButtonContainer[tiers.Length];
			popup.itemControllerLocators = new Transform[tiers.Length];
			popup.CashMarkers = new GameObject[tiers.Length];
			popup.CashStrings = new GameObject[tiers.Length];
			popup.LootStrings = new GameObject[tiers.Length];
			for (int i = 0; i < tiers.Length; i++)
			{
				GluiStandardButtonContainer button = Button(go, "Difficulty_" + tiers[i]);
				popup.DifficultyButtons[i] = button;
				popup.itemControllerLocators[i] = new GameObject("Prize").transform;
				popup.itemControllerLocators[i].parent = button.transform;
				popup.CashMarkers[i] = Label(button.gameObject, "CashMarker", "cash").gameObject;
				popup.CashStrings[i] = Label(button.gameObject, "CashString", "cash prizes").gameObject;
				popup.LootStrings[i] = Label(button.gameObject, "LootString", "item prize").gameObject;
			}
			Button(go, "Difficulty_Cancel");
			return go;
		}

		/// <summary>A region's icon: its button on the region's root, the three markers under it, name and progress.</summary>
		private static GameObject RegionIcon()
		{
			GameObject go = Screens.Build("RegionIcon", new[] { typeof(RegionIconItem) });
			DataAdaptor_RegionIconItem icon = go.GetComponent<RegionIconItem>().adaptor;
			HidePlaceholder(icon.ItemButton);
			GameObject root = icon.NormalRegionRootObject;
			root.AddComponent<GluiStandardButtonContainer>().onReleaseActions = new[] { "RegionIcon" };
			Markers(root, icon.Normal_CompleteMarker, icon.Normal_AvailableMarker, icon.Normal_LockedMarker);
			icon.regionText1 = new[] { Label(root, "RegionName", string.Empty) };
			icon.regionText2 = new[] { Label(root, "RegionTitle", string.Empty) };
			icon.progressText = new[] { Label(root, "RegionProgress", string.Empty) };
			icon.TextHook = new[] { new GameObject("TextHook") };
			icon.TextHook[0].transform.parent = root.transform;
			return go;
		}

		/// <summary>A fight's icon: a main-branch and a sub-branch root, each a button over its three markers, each
		/// marker with the spline's attach point.</summary>
		private static GameObject FightIcon()
		{
			GameObject go = Screens.Build("FightIcon", new[] { typeof(LocalFightIconItem) });
			DataAdaptor_LocalFightIconItem icon = go.GetComponent<LocalFightIconItem>().adaptor;
			HidePlaceholder(icon.ItemButton);
			icon.NormalFightRootObject.AddComponent<GluiStandardButtonContainer>();
			icon.SubFightRootObject.AddComponent<GluiStandardButtonContainer>();
			Markers(icon.NormalFightRootObject, icon.Normal_CompleteMarker, icon.Normal_LocationMarker, icon.Normal_LockedMarker);
			Markers(icon.SubFightRootObject, icon.Sub_CompleteMarker, icon.Sub_LocationMarker, icon.Sub_LockedMarker);
			return go;
		}

		/// <summary>Puts the markers under the root, each with a "splineMarker" child and a label of its name.</summary>
		private static void Markers(GameObject root, params GameObject[] markers)
		{
			foreach (GameObject marker in markers)
			{
				marker.transform.parent = root.transform;
				new GameObject("splineMarker").transform.parent = marker.transform;
				Label(marker, "Marker", marker.name);
			}
		}

		/// <summary>A field the code fills itself at run time: its placeholder is hidden.</summary>
		private static void HidePlaceholder(Component placeholder)
		{
			placeholder.gameObject.SetActive(false);
		}

		private static GluiText Label(GameObject parent, string name, string text)
		{
			GluiText label = new GameObject(name).AddComponent<GluiText>();
			label.transform.parent = parent.transform;
			label.Text = text;
			return label;
		}

		private static GluiStandardButtonContainer Button(GameObject parent, string action)
		{
			GluiStandardButtonContainer button = new GameObject(action).AddComponent<GluiStandardButtonContainer>();
			button.transform.parent = parent.transform;
			button.onReleaseActions = new[] { action };
			return button;
		}
	}
}
