/*
 * Keeps the bottom menu's items in a static list, so static setters can change selection, badges
 * and disabled state whether or not a controller exists. They redraw the scroll list only when one
 * does. SetMenuGroupKey rebuilds the list from the four items of a group record. Get_GluiData
 * hands that list to the scroll list as an array. HandleAction turns map and inventory requests
 * into menu actions plus a selection event.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MobsterShootout.UI
{
	public class BottomPersistentMenuController : SingletonMonoBehaviour<BottomPersistentMenuController>, IGluiActionHandler, IGluiDataSource {

		public GluiList_Base ScrollList;
		public GameObject DropShadow;

		/// <summary>
		/// Static, so it outlives any one controller; only SetMenuGroupKey clears and refills it.
		/// </summary>
		private static List<PersistentMenuItemData> currentMenuItems = new List<PersistentMenuItemData> ();

		/// <summary>
		/// Remembered so that a list rebuilt by SetMenuGroupKey gets the same inventory state
		/// again.
		/// </summary>
		private static bool inventoryDisabled = false;

		/// <summary>
		/// -1 is allowed and just deselects everything. With 4 items, index 2 clears all and
		/// selects the third; 4 or -2 logs an error and changes nothing.
		/// </summary>
		public static void SelectMenuItem(int index)
		{
			if(index < -1 || index >= BottomPersistentMenuController.currentMenuItems.Count)
			{
				Debug.LogError(string.Format("Index {0} is out of range!", index));
				return;
			}

			foreach(PersistentMenuItemData item in BottomPersistentMenuController.currentMenuItems)
			{
				item.IsSelected = false;
			}

			//Deselecting all items above this so if we're selecting -1 we wont do anything more
			if(index != -1)
			{
				currentMenuItems[index].IsSelected = true;
			}

			if(SingletonMonoBehaviour<BottomPersistentMenuController>.Exists)
			{
				SingletonMonoBehaviour<BottomPersistentMenuController>.Instance.ScrollList.Redraw();
			}
		}
		/// <summary>
		/// Valid indices are 0 to Count-1; the text is stored on the item and shows after the
		/// redraw.
		/// </summary>
		public static void SetItemNotificationText(int itemIndex, string notificationText)
		{
			if(itemIndex < 0 || itemIndex >= BottomPersistentMenuController.currentMenuItems.Count)
			{
				Debug.LogError(string.Format("Index {0} is out of range!", itemIndex));
				return;
			}

			currentMenuItems[itemIndex].NotificationText = notificationText;

			if(SingletonMonoBehaviour<BottomPersistentMenuController>.Exists)
			{
				SingletonMonoBehaviour<BottomPersistentMenuController>.Instance.ScrollList.Redraw();
			}
		}

		public static void SetInventoryDisabled(bool disabled)
		{
			inventoryDisabled = disabled;
			CheckInventoryDisabledStatus();
		}

		/// <summary>
		/// Clears the notification text of every item whose action is Menu_MoreGames, redrawing
		/// once per such item.
		/// </summary>
		private static void CheckMoreGamesBadge()
		{
			foreach(PersistentMenuItemData item in currentMenuItems)
			{
				if(item.Data.ButtonAction == "Menu_MoreGames")
				{
					item.NotificationText = null;

					if(SingletonMonoBehaviour<BottomPersistentMenuController>.Exists)
					{
						SingletonMonoBehaviour<BottomPersistentMenuController>.Instance.ScrollList.Redraw();
					}
				}
			}
		}

		/// <summary>
		/// Writes and redraws only when the inventory item's flag differs from inventoryDisabled.
		/// </summary>
		private static void CheckInventoryDisabledStatus()
		{
			foreach(PersistentMenuItemData item in currentMenuItems)
			{
				if(item.Data.Key == "Inventory" && item.Data.Disabled != inventoryDisabled)
				{
					item.Data.Disabled = inventoryDisabled;

					if(SingletonMonoBehaviour<BottomPersistentMenuController>.Exists)
					{
						SingletonMonoBehaviour<BottomPersistentMenuController>.Instance.ScrollList.Redraw();
					}
				}
			}
		}

		/// <summary>
		/// Both callbacks ignore their arguments and only clear the badge.
		/// </summary>
		private static void OnPlayhavenDismiss(string placement)
		{
			BottomPersistentMenuController.CheckMoreGamesBadge();
		}
		private static void OnPlayhavenBadgeUpdate(int requestId, string badge)
		{
			BottomPersistentMenuController.CheckMoreGamesBadge();
		}

		public static void SetMenuGroupKey(DataBundleRecordKey groupKey)
		{
			PersistentMenuGroupSchema kGroupRecord = DataBundleRuntime.Instance.InitializeRecord<PersistentMenuGroupSchema>(groupKey);
			// Cleared before the four items are built; they are then appended in order, so index 0
			// is Item1 and index 3 is Item4.
			BottomPersistentMenuController.currentMenuItems.Clear();

			PersistentMenuItemData kItem1Data = new PersistentMenuItemData();
			kItem1Data.Data = kGroupRecord.Item1.InitializeRecord<PersistentMenuItemSchema>();
			ResourceCache.LoadCachedResources(kItem1Data.Data, kGroupRecord.Item1, 1);

			PersistentMenuItemData kItem2Data = new PersistentMenuItemData();
			kItem2Data.Data = kGroupRecord.Item2.InitializeRecord<PersistentMenuItemSchema>();
			ResourceCache.LoadCachedResources(kItem2Data.Data, kGroupRecord.Item2, 1);

			PersistentMenuItemData kItem3Data = new PersistentMenuItemData();
			kItem3Data.Data = kGroupRecord.Item3.InitializeRecord<PersistentMenuItemSchema>();
			ResourceCache.LoadCachedResources(kItem3Data.Data, kGroupRecord.Item3, 1);

			PersistentMenuItemData kItem4Data = new PersistentMenuItemData();
			kItem4Data.Data = kGroupRecord.Item4.InitializeRecord<PersistentMenuItemSchema>();
			ResourceCache.LoadCachedResources(kItem4Data.Data, kGroupRecord.Item4, 1);

			BottomPersistentMenuController.currentMenuItems.Add(kItem1Data);
			BottomPersistentMenuController.currentMenuItems.Add(kItem2Data);
			BottomPersistentMenuController.currentMenuItems.Add(kItem3Data);
			BottomPersistentMenuController.currentMenuItems.Add(kItem4Data);

			// The new items come fresh from their records, so the badge and the inventory flag are
			// applied again.
			BottomPersistentMenuController.CheckMoreGamesBadge();
			CheckInventoryDisabledStatus();
			if(SingletonMonoBehaviour<BottomPersistentMenuController>.Exists)
			{
				SingletonMonoBehaviour<BottomPersistentMenuController>.Instance.ScrollList.Redraw();
			}
		}


		#region IGluiDataSource Members

		public void Get_GluiData(string dataFilterKey, string dataFilterKeySecondary, GluiDataScan_AdditionalParameters additionalParameters, out object[] records)
		{
			// ToArray hands out a new array on each call, so later changes to the list's
			// membership don't alter it.
			records = BottomPersistentMenuController.currentMenuItems.ToArray();
		}

		#endregion

		#region IGluiActionHandler Members

		/// <summary>
		/// Returns false in every case, also after forwarding a request.
		/// </summary>
		public bool HandleAction(string action, GameObject sender, object data)
		{
			if(action == "Menu_EnterMap_Request")
			{
				GluiActionSender.SendGluiAction("Menu_EnterMap", sender, null);
				SingletonMonoBehaviour<GameEventBroker>.Instance.OnEvent(this, new OnUIObjectSelectedEventData("map_button"));
			}
			else if(action == "Menu_Inventory_Request")
			{
				GluiActionSender.SendGluiAction("Menu_Inventory", sender, null);
				SingletonMonoBehaviour<GameEventBroker>.Instance.OnEvent(this, new OnUIObjectSelectedEventData("inventory_button"));
			}

			return false;
		}
		#endregion

		/// <summary>
		/// Does nothing when no drop shadow is assigned.
		/// </summary>
		public void EnableDropShadow(bool enable)
		{
			if(DropShadow != null)
			{
				DropShadow.SetActive(enable);
			}
		}
	}
}
