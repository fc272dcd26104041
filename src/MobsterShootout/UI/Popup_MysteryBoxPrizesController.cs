/*
 * Shows the chase prizes of the mystery box stored in the persistent data cache under
 * SelectedMysteryBoxKey and lets the player buy it with hard currency. OnEnable reads the box,
 * fires its optional open event, fills the texts and builds the prize list. HandleAction opens the
 * box on the buy button, adds each prize to the inventory, charges the box's HC cost once and
 * pushes the save. After any buy attempt the box is reloaded by type and the list rebuilt, while
 * the persistent menus are kept hidden on enable and every frame.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace MobsterShootout.UI
{
	public class Popup_MysteryBoxPrizesController : MonoBehaviour, IGluiActionHandler
	{
        /// <summary>
        /// Cache key for the MysteryBoxSchema to show; a missing or non-box entry is logged, and
        /// the popup is left unfilled.
        /// </summary>
        public const string SelectedMysteryBoxKey = "Popup_MysteryBoxPrizesController_SelectedMysteryBoxKey";
		public GluiScrollList PrizeScrollList;
		public GameObject ScrollItemPrefab;
		public GluiStandardButtonContainer BuyBoxButton;
		public GluiText BoxCostText;
		public GluiText HeaderText;
		public GluiText SubHeaderText;
		public GluiText FooterText;
		
		/// <summary>
		/// Set on enable and replaced with a fresh box of the same type after each buy attempt.
		/// </summary>
		private MysteryBoxSchema selectedBox;

		private void OnEnable()
		{
			UIUtilities.TrySetPersistentMenusActive(false, false);
			selectedBox = SingletonSpawningMonoBehaviour<GluiPersistentDataCache>.Instance.GetData(SelectedMysteryBoxKey) as MysteryBoxSchema;
            if(selectedBox != null)
            {
				// The open event fires only when the box names one.
				if(!String.IsNullOrEmpty(selectedBox.playhavenCallOnOpen))
				{
		            Singleton<GSPlayHavenManager>.Instance.InvokeEvent(selectedBox.playhavenCallOnOpen,
		                true, false); 
				}
				// Header, sub-header and footer labels are optional.
				if (HeaderText != null)
					HeaderText.Text = selectedBox.LocalizedHeader;
				if (SubHeaderText != null)
					SubHeaderText.Text = selectedBox.LocalizedSubHeader;
				if (FooterText != null)
					FooterText.Text = selectedBox.LocalizedFooter;

                PopulatePrizeScrollList(GetPrizes());
				
				BoxCostText.Text = string.Format("{0:N0}<IMG=HC_Icon>", selectedBox.HCCost);

            }
            else
            {
                Debug.LogError("Popup_MysteryBoxPrizesController called with no mystery box!");
            }
		}

		private void Update()
		{
			UIUtilities.TrySetPersistentMenusActive(false, false);
		}

		#region IGluiActionHandler implementation
		
		public bool HandleAction(string action, GameObject sender, object data)
		{
			// Handles only the buy button, and only once a box is loaded.
			if (selectedBox != null && BuyBoxButton != null && action == BuyBoxButton.FirstOnReleaseAction)
			{
				// Open Mystery Box
				if(CheckCurrency())
				{
					List<MysteryBoxLootTableSchema> prizes = selectedBox.Open();
					string firstLootUID = string.Empty;
					foreach(MysteryBoxLootTableSchema loot in prizes)
					{
						// Each prize gets its own try block, so a failing UID is logged and the
						// remaining prizes are still granted.
						try
						{
							ItemData prizeItem = ItemFactory.Create(loot.FinalizedUID);
							if (prizeItem == null)
							{
                                Debug.LogWarning("Invalid UID from mystery box: " + loot.UID + " (finalized as " + loot.FinalizedUID + ")");
								continue;
							}
							prizeItem.AddToInventory("MysteryBox");
							// Overwritten for each granted prize, so it ends holding the UID of
							// the last one, or stays empty if none was created; it is passed to
							// the HC debit and to analytics.
							firstLootUID = prizeItem.UID;
                            // The awards popup is shown only if it already exists.
                            if (SingletonMonoBehaviour<Popup_RepeatableBase<Popup_AwardsController.AwardParams>>.Exists)
                                SingletonMonoBehaviour<Popup_RepeatableBase<Popup_AwardsController.AwardParams>>.Instance.ShowItem(new Popup_AwardsController.AwardParams() {AwardType = Popup_AwardsController.AwardTypeEnum.Item, AwardItem=prizeItem } );
						}
						catch(Exception e)
						{
							Debug.LogError("Exception occured processing Mystery Box item UID '" + loot.UID + "'  (finalized as '" + loot.FinalizedUID + "').  " +
							"\n\nException: " + e.Message + 
							"\n\nStack Trace: " + e.StackTrace);
						}
					}
					//Adjust HC
					if( selectedBox.HCCost > 0)
						SaveData.Instance.ModifyHardCurrency(-selectedBox.HCCost, "DEBIT_IN_APP_PURCHASE", "MYSTERY_BOX ", firstLootUID );
					
					// Analytics
					AnalyticsEvents.LogMysteryBoxOpened(firstLootUID, selectedBox.mysteryBoxVersionID, selectedBox.MysteryBoxId);;
					// The purchase is registered and the save pushed after all prizes are added
					// and HC is debited.
					SaveData.Instance.playerSave.RegisterMysteryBoxPurcase(selectedBox.MysteryBoxId);
					SaveData.Instance.Push();
				}
				
				// Refresh removing the event message
				selectedBox = MysteryBoxSchema.GetBoxOfType(selectedBox.BoxType);
				PopulatePrizeScrollList(GetPrizes());
				
				return true;
			}   
			return false;
		}
		
		/// <summary>
		/// Opens the need-money popup for the full box price when HC is short.
		/// </summary>
		private bool CheckCurrency()
		{
			if(SaveData.Instance.HardCurrency < selectedBox.HCCost)
			{
				Popup_NeedMoreMoneyController.ShowNeedCurrency(Popup_NeedMoreMoneyController.CurrencyType.HC, selectedBox.HCCost);
				return false;
			}
			
			return true;
		}
		
		#endregion
		
		/// <summary>
		/// Lists the box's chase items, not its whole loot table, and drops any UID the factory
		/// cannot create.
		/// </summary>
		private List<ItemData> GetPrizes()
		{
			List <ItemData> prizeList = new List<ItemData> ();
			
			foreach(MysteryBoxLootTableSchema loot in selectedBox.ChaseItems)
			{
				ItemData prizeItem = ItemFactory.Create(new UIDData(loot.FinalizedUID));
				if(prizeItem != null)
					prizeList.Add( prizeItem );
			}
				
			return prizeList;
		}	

		/// <summary>
		/// Rebuilds the scroll list from scratch. It returns early with a warning when there are no
		/// prizes or when the list or prefab is missing. Otherwise it clears the list and adds one
		/// prefab instance per prize, configuring the icon controller when the prefab has one.
		/// </summary>
		private void PopulatePrizeScrollList(List<ItemData> prizes)
		{
			if(prizes == null || prizes.Count <= 0)
			{
				Debug.LogWarning("Popup_EventPrizesController no prizes to show", gameObject);
				return;
			}
			
			if(PrizeScrollList == null)
			{
				Debug.LogWarning("Popup_EventPrizesController PrizeScrollList is null!", gameObject);
				return;
			}
			
			if(ScrollItemPrefab == null)
			{
				Debug.LogWarning("Popup_EventPrizesController ScrollItemPrefab is null!", gameObject);
				return;
			}
			
			PrizeScrollList.Clear();
			
			foreach(ItemData prize in prizes)
			{
				GameObject iconObject = Instantiate(ScrollItemPrefab) as GameObject;

				InventoryIconController inventoryIconController = 
					iconObject.GetComponentInChildren<InventoryIconController>();
				
				// Added even when no icon controller is found, so the row count still matches the
				// prizes.
				PrizeScrollList.AddObject(iconObject);
				
				if(inventoryIconController == null)
				{
					Debug.LogWarning(string.Format("The ScrollItemPrefab in Popup_EventPrizesController "
						+ "does not have an InventoryIconController!"));
				}
				else
				{
					inventoryIconController.adaptor.UseLargeIcon = PortableQualitySettings.GetQuality() != EPortableQualitySetting.Low;
					inventoryIconController.SetGluiCustomElementData(prize);
					inventoryIconController.EnableButton(true);
					inventoryIconController.UseMaxPowerText(true);
				}
			}
		}
	}
}
