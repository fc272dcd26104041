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
			Resources.Register("Menu_RegionMap", () => Map<CampaignMap>("Menu_RegionMap", RegionIcon()));
			Resources.Register("Menu_EventsMap", () => Map<CampaignMap>("Menu_EventsMap", RegionIcon()));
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
