/*
 * Drives the item upgrade popup. It reads the item to show from the persistent data cache under
 * DisplayedItemKey on every access, then draws the name, stats, level and modifier list, plus one
 * of three states: upgrade in progress, can upgrade, or maxed. UpdateData is the central refresh;
 * it runs on enable, after each button action, and from Update when an in-progress upgrade ends
 * while the popup is open. GetCosts stores upgrade costs in private fields during a refresh, and
 * the upgrade button handler later charges those same fields, so a refresh must come before a
 * purchase. The setModifierJustCompleted flag carries a one-shot highlight from the completion
 * paths into the modifier rows built for the data source.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Data;

namespace MobsterShootout.UI {
	public class Popup_ItemUpgradeController : MonoBehaviour, IGluiActionHandler, IGluiDataSource
	{
		// const keys
		public static bool HideUpgradeAbility = false;
		/// <summary>
		/// SelectedItem reads the shown CombatItemData from GluiPersistentDataCache under this key.
		/// </summary>
		public const string DisplayedItemKey = "DISPLAYED_INVENTORY_ITEM";

		// public inspector variables
		public GluiStandardButtonContainer CloseButton;

		public GameObject InventoryIconPrefab;
		public Transform InventoryIconAnchor;
		
		public GluiText ItemNameText;
		public GluiText CurrentPrimaryStatText;
		public GluiText MaxPrimaryStatText;
		public GluiText CurrentLevelText;
		public GluiText MaxLevelText;

		public GluiList_Base ModifierScrollList;

		public GameObject PowerParent;
	    public GameObject LevelParent;

		public GluiStandardButtonContainer UpgradeButton;
		public Animation UpgradeButtonBreathAnim;
		public GluiStandardButtonContainer FinishNowButton;
		public Color CostTextEnoughColor;
		public Color CostTextNotEnoughColor;
		public Color CostFrameEnoughColor;
		public Color CostFrameNotEnoughColor;
		public GluiText SCCostText;
		/// <summary>
		/// Frame sprites tinted together with the SC cost text; ColorSprites skips null entries.
		/// </summary>
		public GluiSprite[] SCCostFrameSprites;
		public GluiText TokenCostText;
		public GluiSprite TokenTypeSprite;
		public GluiText TokenTypeRarityAbbreviation;
		public GluiSprite[] TokenCostFrameSprites;
		public GameObject NoHCCostObject;
		public GameObject HCCostObject;
		public GluiText HCCostText;
		public GluiText FinishNowCostText;
		public GluiText UpgradedPrimaryStatText;
		
		public GameObject CostGrouping;
		public GameObject CanUpgradeGroup;
		public GameObject MaxedGroup;

		public SimpleFXSpawner UnlockListItemEffect;

	    // private variables
		private ConsumableItemData enhanceTokenCost = null;
		// cost of sc
		private int enhanceSCCost = 0;
		// cost of total hc
		private int totalEnhanceHCCost = 0;
		// cost of hc for shortage of sc
		private int enhanceHCCostForSC = 0;
		// cost of hc for tokens
		private int enhanceHCCostForTokens = 0;
		
		/// <summary>
		/// Created once in Awake and reused; every refresh pushes the selected item into it, and
		/// the completion paths play their effects through it.
		/// </summary>
		private InventoryIconController iconController;

		/// <summary>
		/// One-shot flag, set just before a refresh that follows a completed upgrade.
		/// GetSelectedItemModifierList reads it and then clears it, so only the next list build
		/// marks the newly unlocked modifier.
		/// </summary>
		private bool setModifierJustCompleted = false;

		// private properties
		private CombatItemData SelectedItem
		{
			get
			{
				// Looked up on every access rather than cached, so a different item in the cache
				// is picked up on the next refresh. The as-cast yields null for a missing entry or
				// a non-combat item, and the refresh and check methods treat null as nothing to
				// show.
				return SingletonSpawningMonoBehaviour<GluiPersistentDataCache>.Instance.GetData(DisplayedItemKey) as CombatItemData;
			}
		}

		// private methods
		private void Awake()
		{
            // Done in Awake so iconController exists before the first UpdateData in OnEnable uses
            // it.
            CreateInventoryIcon();
		}
		
		void OnEnable()
		{
			// Passes false, so ModifierScrollList.Redraw is skipped on enable.
			UpdateData(false);
			SingletonMonoBehaviour<GameEventBroker>.Instance.OnEvent(this, new OnMenuLoadedEventData(OnMenuLoadedEventData.Menu.UpgradeItem));
			// Called again every frame in Update, so the persistent menus keep this state while
			// the popup is open.
			UIUtilities.TrySetPersistentMenusActive(false, true);
		}

		void Update()
		{
			// While an upgrade or modify is in progress, the finish-now price text is refreshed
			// every frame.
			if (CanFinishNow()) {
				UpdateFinishNowCostText();
			}
			else if (SelectedItem != null && CanUpgradeGroup.activeSelf && FinishNowButton.gameObject.activeSelf)
			{
				// Finish now still shows, so the upgrade ended under the popup (DoneUpgrading is true once, for the icon
				// that reads it first, which shows the finished popup).
				// Must be set before UpdateData(true), because the redraw calls
				// GetSelectedItemModifierList, which reads the flag and then clears it.
				setModifierJustCompleted = true;
				UpdateData(true);
				// If the new level equals the threshold for the current unlocked modifier count,
				// this upgrade unlocked a modifier, so the modify effect plays instead of the
				// plain one. For example, a threshold of 5 for 2 unlocked modifiers with
				// UpgradeCount 5 selects the modify effect.
				if (SelectedItem.UpgradeCount == SelectedItem.UpgradesRequiredForModifier(SelectedItem.UnlockedModifierCount))
					iconController.DisplayModifyCompleteEffect();
				else
					iconController.DisplayUpgradeCompleteEffect();

				// Raises the same completion event as HurryUpgrade.
				SingletonMonoBehaviour<GameEventBroker>.Instance.OnEvent(this, new OnMenuLoadedEventData(OnMenuLoadedEventData.Menu.UpgradeItemComplete));
			}
			UIUtilities.TrySetPersistentMenusActive(false, true);
		}
		/// <summary>
		/// Refreshes the whole popup from SelectedItem and picks one state: finishing, upgradeable
		/// or maxed, unless HideUpgradeAbility hides them all. The flag only decides whether
		/// ModifierScrollList is redrawn; callers pass true after anything that can change unlocked
		/// modifiers. With no item in the cache it returns without touching the UI.
		/// </summary>
		public void UpdateData(bool redrawModifierScrollList)
		{
			if (SelectedItem == null) return;

			SetItemName();
            iconController.SetGluiCustomElementData(SelectedItem);
			// The stat label is wrapped in a color markup tag, and the value uses the item's own
			// format string.
			CurrentPrimaryStatText.Text = string.Format("<COLOR=FDFDFDFF>{0}:/> {1}", SelectedItem.PrimaryStatString, 
				string.Format(SelectedItem.PrimaryStatFormat, SelectedItem.PrimaryStatValue));
			MaxPrimaryStatText.Text = string.Format(SelectedItem.PrimaryStatFormat, SelectedItem.PrimaryStatMaxValue);
			CurrentLevelText.Text = string.Format("{0:N0}", SelectedItem.UpgradeCount);
			MaxLevelText.Text = string.Format("{0:N0}", SelectedItem.MaxUpgrades);
			if (redrawModifierScrollList)
				ModifierScrollList.Redraw();

			// Every active ColorByRarity under the popup is tinted to the item's rarity on each
			// refresh.
			ColorByRarity[] colorByRarityComponents = gameObject.GetComponentsInChildren<ColorByRarity>();
			foreach (ColorByRarity colorByRarity in colorByRarityComponents)
			{
				colorByRarity.SetRarity(SelectedItem.Rarity);
			}

			if (HideUpgradeAbility) {
				MaxedGroup.SetActive(false);
				CanUpgradeGroup.SetActive( false );
                PowerParent.SetActive(false);
                LevelParent.SetActive(false);
                iconController.UseMaxPowerText(true);
			} else {
                // Finishing takes precedence: an item that is upgrading or modifying shows only
                // the finish-now button and hides the cost grouping.
                if ( CanFinishNow() ) 
                {
                    MaxedGroup.SetActive(false);
                    CanUpgradeGroup.SetActive( true );
    				UpgradeButton.gameObject.SetActive( false );
    				FinishNowButton.gameObject.SetActive( true );
    				CostGrouping.SetActive( false );
				
    				UpdateUpgradedStatText();
    				UpdateFinishNowCostText();

                    // The unlock effect shows when the upgrade in progress will reach the next
                    // modifier's threshold. For example, with 1 modifier unlocked, a threshold of
                    // 5 for the second and UpgradeCount 4, 4 + 1 == 5, so it shows.
                    if (SelectedItem.UpgradeCount + 1 == SelectedItem.UpgradesRequiredForModifier(SelectedItem.UnlockedModifierCount + 1))
                        UnlockListItemEffect.gameObject.SetActive(true);
                    else
                        UnlockListItemEffect.gameObject.SetActive(false);
                } 
                else if ( CanUpgrade() ) 
                {
                    MaxedGroup.SetActive(false);
                    CanUpgradeGroup.SetActive( true );
                    UpgradeButton.gameObject.SetActive( true );
					// The upgrade button is usable only once the UpgradeTutorial branch is
					// complete or while that branch is the running tutorial; otherwise it is
					// locked and its breathing animation is stopped.
					bool reasonToUpgradeNow = SingletonSpawningMonoBehaviour<TutorialManager>.Instance.GetActiveTutorialBranchName()=="UpgradeTutorial"  && SingletonSpawningMonoBehaviour<TutorialManager>.Instance.IsRunningATutorial;
					if (SingletonSpawningMonoBehaviour<TutorialManager>.Instance.IsTutorialBranchComplete("UpgradeTutorial") || reasonToUpgradeNow)
					{
						UpgradeButton.Locked = false;
						UpgradeButtonBreathAnim.Play();
					}
					else
					{
						UpgradeButton.Locked = true;
						UpgradeButtonBreathAnim.Stop();
					}
                    FinishNowButton.gameObject.SetActive( false );
    				CostGrouping.SetActive( true );
    				UpdateUpgradedStatText();
    				// Costs are recomputed only in this branch, so the cost fields that
    				// HandleAction charges are fresh only after a refresh in the upgradeable
    				// state.
    				UpdateUpgradeCosts();
                } 
                else 
                {
                    // Reaching here means the item is neither upgrading nor modifying and
                    // UpgradeCount is at or above MaxUpgrades.
                    MaxedGroup.SetActive(true);
                    CanUpgradeGroup.SetActive( false );
                }
                // Runs for all three non-hidden states, restoring what the hidden mode turned off.
                PowerParent.SetActive(true);
	            LevelParent.SetActive(true);
	            iconController.UseMaxPowerText(false);
			}
		}

		/// <summary>
		/// Shows the gain from one more upgrade by building a copy at UpgradeCount + 1 and
		/// subtracting the stats. For example, 120 now and 135 next gives 15, which is formatted
		/// with the item's format and placed, with the stat name, into the localized upgrade-power
		/// string.
		/// </summary>
		private void UpdateUpgradedStatText()
		{
			CombatItemData nextUpgrade = (SelectedItem.WithUpgradeCount(SelectedItem.UpgradeCount + 1));
			float numericalChange = nextUpgrade.PrimaryStatValue - SelectedItem.PrimaryStatValue;
			UpgradedPrimaryStatText.Text = string.Format(StringUtils.GetStringFromStringRef("LocalizedStrings.upgrade_screen_pwr"), 
				string.Format(SelectedItem.PrimaryStatFormat, numericalChange), SelectedItem.PrimaryStatString);
		}
		
		/// <summary>
		/// A hurry cost of zero shows the localized free text instead of a price.
		/// </summary>
		private void UpdateFinishNowCostText()
		{
			if(SelectedItem.HurryUpgradeCostHC == 0)
				FinishNowCostText.Text = StringUtils.GetStringFromStringRef("LocalizedStrings.free_finish_now");
			else
				FinishNowCostText.Text = string.Format("{0:N0}<IMG=HC_Icon>", SelectedItem.HurryUpgradeCostHC);
		}

		/// <summary>
		/// Tints every non-null sprite in the array; a null or empty array does nothing.
		/// </summary>
		private void ColorSprites(GluiSprite[] sprites, Color color)
		{
			if (sprites != null && sprites.Length > 0)
			{
				for (int i=0 ; i<sprites.Length ; i++)
				{
					if (sprites[i] != null)
					{
						sprites[i].Color = color;
					}
				}
			}
		}

		/// <summary>
		/// Calls GetCosts, then colors the SC and token costs by whether the player holds enough,
		/// and shows either the total HC top-up or the no-HC object.
		/// </summary>
		private void UpdateUpgradeCosts()
		{
			// Recalculate costs
			GetCosts();
			
			// =================
			// SC Costs
			// =================
			SCCostText.Text = string.Format("{0:N0}", enhanceSCCost);
			
			// Determine if there is an SC shortage
			if(SaveData.Instance.SoftCurrency >= enhanceSCCost)
			{
				SCCostText.Color = CostTextEnoughColor;
				ColorSprites(SCCostFrameSprites, CostFrameEnoughColor);
			}
			else
			{
				SCCostText.Color = CostTextNotEnoughColor;
				ColorSprites(SCCostFrameSprites, CostFrameNotEnoughColor);
			}
			
			// =================
			// Required Token Costs
			// =================
			int ownedCount = GetOwnedCount(enhanceTokenCost);
			// Shown as owned over required, e.g. 3/5 when 3 tokens are held and 5 are needed.
			TokenCostText.Text = string.Format("{0:N0}/{1:N0}", ownedCount, enhanceTokenCost.Count);
			TokenTypeSprite.Texture = ConsumableAssetSchema.GetConsumableAssetsFromUid( enhanceTokenCost.UID ).GetSmallIcon();
			TokenTypeRarityAbbreviation.Text = enhanceTokenCost.RarityAbbreviation;
			// The rarity label is tinted by the token's rarity, not the item's.
			TokenTypeRarityAbbreviation.GetComponent<ColorByRarity>().SetRarity( enhanceTokenCost.Rarity );
			
			// Determine if there is a shortage of required tokens
			if(ownedCount >= enhanceTokenCost.Count)
			{
				TokenCostText.Color = CostTextEnoughColor;
				ColorSprites(TokenCostFrameSprites, CostFrameEnoughColor);
			}
			else
			{
				TokenCostText.Color = CostTextNotEnoughColor;
				ColorSprites(TokenCostFrameSprites, CostFrameNotEnoughColor);
			}
			
			
			// =================
			// Total HC Costs
			// =================
			if(totalEnhanceHCCost == 0)
			{
				// A total of zero means both SC and tokens are covered, so no hard-currency price
				// is shown.
				NoHCCostObject.SetActive(true);
				HCCostText.gameObject.SetActive(false);
				HCCostObject.SetActive(false);
			}
			else
			{
				HCCostObject.SetActive(true);
				NoHCCostObject.SetActive(false);
				HCCostText.gameObject.SetActive(true);
				HCCostText.Text = string.Format("{0:N0}<IMG=HC_Icon>", totalEnhanceHCCost);
			}
		}
		
		/// <summary>
		/// Looks up the name string reference by item type for guns and armor only. Any other type,
		/// a missing key or an empty localized string leaves the name blank.
		/// </summary>
		private void SetItemName()
		{
			DataBundleRecordKey itemNameKey = null;
			if(SelectedItem.GetItemType() == ItemData.ItemTypeEnum.Gun)
				itemNameKey = GunAssetSchema.GetGunAssetsFromUid( SelectedItem.UID ).stringRef;
			else if (SelectedItem.GetItemType() == ItemData.ItemTypeEnum.Armor)
				itemNameKey = ArmorAssetSchema.GetArmorAssetsFromUid( SelectedItem.UID ).stringRef;
			
			string selectedItemName = string.Empty;
			if(!DataBundleRecordKey.IsNullOrEmpty(itemNameKey))
			{
				string derivedItemName = StringUtils.GetStringFromStringRef(itemNameKey);
				if(!string.IsNullOrEmpty(derivedItemName))
					selectedItemName = derivedItemName;
			}
			ItemNameText.Text = selectedItemName;
		}       

        /// <summary>
        /// Instantiates the icon under InventoryIconAnchor and resets its local transform so it
        /// sits at the anchor's origin at unit scale. It then hides the damage block and uses the
        /// large icon unless quality is Low.
        /// </summary>
        private void CreateInventoryIcon()
        {
            GameObject iconObject = Instantiate(InventoryIconPrefab) as GameObject;
            iconObject.transform.parent = InventoryIconAnchor.transform;

            iconObject.transform.localPosition = Vector3.zero;  
            iconObject.transform.localRotation = Quaternion.identity;
            iconObject.transform.localScale = Vector3.one;
            iconObject.name = "InventoryIconObject";

            iconController = iconObject.GetComponent<InventoryIconController>();
            iconController.adaptor.HideDamageBlock = true;
            iconController.adaptor.UseLargeIcon = PortableQualitySettings.GetQuality() != EPortableQualitySetting.Low;
            
            // Prepared once here, so Update and HurryUpgrade can play the completion effects
            // later.
            iconController.InitializeUpgradeAndModifyEffects();
        }

		/// <summary>
		/// Resets the cost fields, then fills the token and SC costs only when the item can be
		/// upgraded. Any shortfall is converted to hard currency: the missing SC times
		/// SCtoHCConversionFactor rounded up, plus the schema price of the missing tokens.
		/// totalEnhanceHCCost is their sum.
		/// </summary>
		private void GetCosts()
		{
			enhanceTokenCost = null;
			enhanceSCCost = 0;
			enhanceHCCostForSC = 0;
			enhanceHCCostForTokens = 0;
			
			// Get current upgrade costs if available to upgrade
			if(CanUpgrade())
			{
				enhanceTokenCost = SelectedItem.UpgradeCostToken;
				enhanceSCCost = SelectedItem.UpgradeCostSC;
			}
			
			// Determine if there is a SC shortage
			if(SaveData.Instance.SoftCurrency < enhanceSCCost)
			{
				int SCShortage = enhanceSCCost - SaveData.Instance.SoftCurrency;
				// Rounded up, so a fractional price is charged as the next whole HC; e.g. 200 SC
				// short at a factor of 0.004 gives 0.8, charged as 1.
				enhanceHCCostForSC = Mathf.CeilToInt( SCShortage * SelectedItem.SCtoHCConversionFactor );
			}
			
			// Determine if there is a token shortage
			int ownedCount = GetOwnedCount(enhanceTokenCost);
			if(ownedCount < enhanceTokenCost.Count)
			{
				// Priced for the missing count only; e.g. 5 needed and 3 owned prices 2.
				enhanceHCCostForTokens = ConsumablePurchaseCostSchema.CostOfConsumable(enhanceTokenCost.ConsumableType, 
					enhanceTokenCost.Rarity, 
					enhanceTokenCost.Count - ownedCount);
			}
			
			// Sum up all of the HC costs
			totalEnhanceHCCost = enhanceHCCostForSC + enhanceHCCostForTokens;
			
		}

		/// <summary>
		/// Builds one row per modifier name. A row is enabled below UnlockedModifierCount, pending
		/// at the next index when one more upgrade reaches its threshold, and just-completed at the
		/// last unlocked index when the flag is set and UpgradeCount sits exactly on that
		/// threshold. UnlockLevel for index i is the threshold for i + 1 modifiers.
		/// </summary>
		private List<ModifierInfoController.ModifierInfoData> GetSelectedItemModifierList()
	    {
		    List<ModifierInfoController.ModifierInfoData> returnList = new List<ModifierInfoController.ModifierInfoData>();
	
			if(SelectedItem != null)
			{
                List<string> modifierNames = SelectedItem.ModifierNames;
		        for(int i = 0; i < modifierNames.Count; i++)
		        {
		            returnList.Add(
		                new ModifierInfoController.ModifierInfoData() {
							ModifierName = modifierNames[i],
							Enabled = (i < SelectedItem.UnlockedModifierCount),
                            Pending = (i == SelectedItem.UnlockedModifierCount) && (SelectedItem.UpgradeCount + 1 == SelectedItem.UpgradesRequiredForModifier(SelectedItem.UnlockedModifierCount + 1)),
                            JustCompleted = setModifierJustCompleted && (i == (SelectedItem.UnlockedModifierCount - 1) && (SelectedItem.UpgradeCount == SelectedItem.UpgradesRequiredForModifier(SelectedItem.UnlockedModifierCount))),
                            UnlockLevel = SelectedItem.UpgradesRequiredForModifier(i + 1)
		                }
		             );
		        }
			}

            // Cleared on every call, even with no item, so the highlight appears in one list build
            // only.
            setModifierJustCompleted = false;
		    return returnList;
	    }

	    /// <summary>
	    /// Reads the player's stack matching the token's type and rarity; returns 0 when the player
	    /// holds none.
	    /// </summary>
	    private int GetOwnedCount(ConsumableItemData tokenType)
	    {
	        ConsumableItemData ownedTokens = SaveData.Instance.playerSave.Consumables.GetItem(tokenType.ConsumableType, 
				tokenType.Rarity);
	        int result = 0;
	        if(ownedTokens != null)
	            result = ownedTokens.Count;
	        return result;
	    }
	
	
		/// <summary>
		/// Compares HardCurrency with totalEnhanceHCCost from the last GetCosts. If the player is
		/// short, the action still passes while any tutorial runs; otherwise it opens the
		/// need-money popup for the full total and returns false.
		/// </summary>
		private bool CheckCurrency()
		{
			if(SaveData.Instance.HardCurrency < totalEnhanceHCCost)
			{
				// Allow purchase in the tutorial regardless of available currency                
				if( SingletonSpawningMonoBehaviour<TutorialManager>.Instance != null && 
					SingletonSpawningMonoBehaviour<TutorialManager>.Instance.IsRunningATutorial ) 
				{
					return true;
				}
                
				Popup_NeedMoreMoneyController.ShowNeedCurrency(Popup_NeedMoreMoneyController.CurrencyType.HC, totalEnhanceHCCost);
				return false;
			}
			
			return true;
		}
		
	    private bool CanFinishNow()
	    {
	        if (SelectedItem == null) return false;
            
            return SelectedItem.IsUpgrading ||
                   SelectedItem.IsModifying;
	    }

	    /// <summary>
	    /// False with no item or while upgrading; otherwise true only below MaxUpgrades.
	    /// </summary>
	    private bool CanUpgrade()
	    {
			if (SelectedItem == null) return false;
            
            if (SelectedItem.IsUpgrading) return false;

		    return SelectedItem.UpgradeCount < SelectedItem.MaxUpgrades;
	    }

	    /// <summary>
	    /// Spends the HC amounts from the last GetCosts. For missing tokens it creates a consumable
	    /// of the token's type and rarity with the shortage as its count, adds it to inventory,
	    /// logs the source and debits enhanceHCCostForTokens. For missing SC it credits exactly the
	    /// shortage and debits enhanceHCCostForSC. HandleAction runs it before UpgradeOnce.
	    /// </summary>
	    private void PurchaseRequiredTokensAndSC()
	    {
			int ownedCount = GetOwnedCount(enhanceTokenCost);
	        if (ownedCount < enhanceTokenCost.Count)
	        {
	            // The UID string is assembled from the consumable type as an integer, the rarity
	            // and the missing count.
	            string tokenUID = string.Format("3.{0}.{1}.{2}", (int)enhanceTokenCost.ConsumableType, 
					enhanceTokenCost.Rarity, enhanceTokenCost.Count - ownedCount);
	            ConsumableItemData buyThis = ItemFactory.Create(tokenUID) as ConsumableItemData;
	            buyThis.AddToInventory(null);
	            AnalyticsEvents.LogTokenSource(true, enhanceTokenCost.Rarity, 
					enhanceTokenCost.Count - ownedCount);
	            SaveData.Instance.ModifyHardCurrency(-enhanceHCCostForTokens, "DEBIT_IN_APP_PURCHASE", 
					"TOKEN_PURCHASE ", tokenUID);
	        }
		
			if(SaveData.Instance.SoftCurrency < enhanceSCCost)
			{
				int shortage = enhanceSCCost - SaveData.Instance.SoftCurrency;
				SaveData.Instance.ModifySoftCurrency(shortage, "HC_TO_SC_CONVERSION", null);
				SaveData.Instance.ModifyHardCurrency(-enhanceHCCostForSC, "DEBIT_IN_APP_PURCHASE", 
					"HC to SC currency conversion", string.Empty);
			}
	    }
	
	    /// <summary>
	    /// Completes the running upgrade at once. A positive hurry cost above the player's HC opens
	    /// the need-money popup and stops; a cost of zero always proceeds. After delivery it
	    /// refreshes, plays the matching effect, raises the completion event and saves outside
	    /// tutorials.
	    /// </summary>
	    private void HurryUpgrade()
	    {
	        if (SelectedItem == null) return;
	
	        if (SaveData.Instance.HardCurrency < SelectedItem.HurryUpgradeCostHC && SelectedItem.HurryUpgradeCostHC > 0)
	        {
	            Popup_NeedMoreMoneyController.ShowNeedCurrency(Popup_NeedMoreMoneyController.CurrencyType.HC, 
					SelectedItem.HurryUpgradeCostHC);
	            return;
	        }
	        
	        // Skip the upgrade time
	        SelectedItem.DeliverUpgradeNow();

            // Set before the refresh for the same reason as in Update.
            setModifierJustCompleted = true;
	        UpdateData(true);
	        
			if (SelectedItem.UpgradeCount == SelectedItem.UpgradesRequiredForModifier(SelectedItem.UnlockedModifierCount))
                iconController.DisplayModifyCompleteEffect();
            else
                iconController.DisplayUpgradeCompleteEffect();
	        SingletonMonoBehaviour<GameEventBroker>.Instance.OnEvent(this, new OnMenuLoadedEventData(OnMenuLoadedEventData.Menu.UpgradeItemComplete));
	        
	        // Don't save while tutorial is in progress or we lose our place
	        if(!SingletonSpawningMonoBehaviour<TutorialManager>.Exists || !SingletonSpawningMonoBehaviour<TutorialManager>.Instance.IsRunningATutorial)
	        {
	            SaveData.Instance.Push();
		        GripSaveLoad.DefaultSaveLoadObject.Save(null);
	        }
	    }
	
		#region IGluiActionHandler implementation
	
		/// <summary>
		/// Matches the action against each button's release action. Upgrade checks HC first; if the
		/// item is still upgradeable it buys missing tokens and SC before UpgradeOnce, then
		/// refreshes with a list redraw whether or not the upgrade happened. A failed HC check
		/// leaves the popup unchanged. Finish now hurries the upgrade, and Close refreshes the
		/// inventory, then goes back. Returns true for these three actions, false for any other.
		/// </summary>
		public bool HandleAction(string action, GameObject sender, object data)
		{
			if(action == UpgradeButton.FirstOnReleaseAction)
			{
				if(CheckCurrency())
				{
					if(CanUpgrade())
					{
						PurchaseRequiredTokensAndSC();
						SelectedItem.UpgradeOnce();
						SingletonMonoBehaviour<GameEventBroker>.Instance.OnEvent(this, new OnUIObjectSelectedEventData(UpgradeButton.gameObject));
					}
					UpdateData(true);
				}
				return true;
			}
			else if(action == FinishNowButton.FirstOnReleaseAction)
			{
				SingletonMonoBehaviour<GameEventBroker>.Instance.OnEvent(this, new OnUIObjectSelectedEventData(FinishNowButton.gameObject));
				HurryUpgrade();
				return true;
			}
			else if(action == CloseButton.FirstOnReleaseAction)
			{
				SingletonMonoBehaviour<GameEventBroker>.Instance.OnEvent(this, new OnUIObjectSelectedEventData(CloseButton.gameObject));

				GluiActionSender.SendGluiAction("Menu_InventoryController_REFRESH", gameObject, null);
				GluiActionSender.SendGluiAction("Menu_Back", gameObject, null);
				
				return true;
			}
			return false;
		}
	
		#endregion
	
		#region IGluiDataSource implementation
	
		/// <summary>
		/// Ignores the filter keys and parameters and returns the modifier rows for the selected
		/// item; building them also clears setModifierJustCompleted.
		/// </summary>
		public void Get_GluiData(string dataFilterKey, string dataFilterKeySecondary, 
			GluiDataScan_AdditionalParameters additionalParameters, out object[] records)
		{
			records = GetSelectedItemModifierList().ToArray();
		}
	
		#endregion

	}
}
