/*
 * Lists the combat items that fit the loadout slot stored under "SelectedLoadoutSlot" in the
 * persistent data cache, with an optional mystery box at the top. The equipped item is moved to
 * the front of the list. Selecting a list cell stores the item in a static field shared by every
 * instance, slides the bottom buttons in and sets up the Equip, Sell, Finish Now and Details
 * buttons. Button presses and list events arrive as Glui actions in HandleAction. Update watches
 * the selected item's upgrade so the cost text stays current and the buttons and list refresh once
 * when the upgrade ends. Awake must register the per-type templates before OnSafeEnable fills the
 * list.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


namespace MobsterShootout.UI
{
    public class Menu_ChangeItemController : SafeEnable_Monobehaviour, IGluiActionHandler
    {
        /// <summary>
        /// IncrementSortOrder cycles through these members in declared order. SetSortedByString
        /// builds its localized string reference from the member name, so renaming a member changes
        /// the string it looks up.
        /// </summary>
        public enum SortOrderEnum
        {
            Rarity,
            Category,
            MaxPrimaryStat
        }

        /// <summary>
        /// Sent after a sale and after an equip; HandleAction answers it by rebuilding the button
        /// states and redrawing the list.
        /// </summary>
        public const string RefreshAction = "Menu_InventoryController_REFRESH";

        /// <summary>
        /// Matched to list data by type in Awake: this prefab is used for MysteryBoxSchema entries
        /// and CombatItemPrefab for CombatItemData entries.
        /// </summary>
        public GameObject MysteryBoxPrefab;
        public GameObject CombatItemPrefab;
        public GluiScrollList ScrollList;
        public GluiStandardButtonContainer SortButton;
        public GluiText SortedByText;
        public GluiStandardButtonContainer DetailsButton;
        public GluiText DetailsButtonText;
        public GluiStandardButtonContainer SellButton;
        public GluiStandardButtonContainer EquipButton;
        public GluiStandardButtonContainer FinishNowButton;
        public GluiText FinishNowCostText;
        /// <summary>
        /// Moved to its Start position when nothing is selected and to its End position when an
        /// item is selected.
        /// </summary>
        public GluiTweener BottomButtonsTweener;
        /// <summary>
        /// Kept per instance and not saved, so each new instance starts sorted by maximum primary
        /// stat.
        /// </summary>
        private SortOrderEnum sortOrder = SortOrderEnum.MaxPrimaryStat;
        /// <summary>
        /// True while the previous Update saw the selected item upgrading. This lets the first
        /// frame after the upgrade ends refresh the buttons and list exactly once.
        /// </summary>
        private bool wasUpgrading;
        /// <summary>
        /// Cached between list rebuilds so that redraws keep showing the same box. OnSafeEnable
        /// clears it, and GetMysteryBoxToShow replaces it once it has been opened.
        /// </summary>
        private MysteryBoxSchema curMysteryBox;
        /// <summary>
        /// Static, so the selection is shared by every instance. It is cleared on disable, after a
        /// sale and when an item is unselected.
        /// </summary>
        static private CombatItemData selectedItem;

        /// <summary>
        /// When nothing is selected, the getter falls back to the item equipped in the cached slot
        /// and stores it, so the equipped item counts as the selection from then on. It returns
        /// null when no slot is cached or that slot is empty.
        /// </summary>
        static public CombatItemData SelectedItem
        {
            get
            {
                if (selectedItem == null)
                {
                    object data = SingletonSpawningMonoBehaviour<GluiPersistentDataCache>.Instance.GetData("SelectedLoadoutSlot");
                    if (data == null)
                    {
                        return null;
                    }

                    // The cached object is unboxed as int before the enum cast, so the stored
                    // value must be a boxed int or an int-backed enum.
                    LoadoutSlotEnum selectedSlot = (LoadoutSlotEnum)(int)SingletonSpawningMonoBehaviour<GluiPersistentDataCache>.Instance.GetData("SelectedLoadoutSlot");
                    selectedItem = SaveData.Instance.playerSave.GetEquippedItem(selectedSlot);
                }
                return selectedItem;
            }
            private set
            {
                selectedItem = value;
            }
        }

        /// <summary>
        /// Set to true when the Equip button is released; nothing in this class sets it back.
        /// </summary>
        static public bool PlayEquippedSpringIn { get; set; }

        public void Awake()
        {
            // Reused GameObjects can show different data each time, so the assignment handler
            // rebinds the data whenever the list hands out an object.
            ScrollList.ReuseGameObjects = true;
            ScrollList.OnGameObjectAssigned += ScrollList_OnGameObjectAssigned;

            ScrollList.SetTypeTemplate(typeof(MysteryBoxSchema), MysteryBoxPrefab);
            ScrollList.SetTypeTemplate(typeof(CombatItemData), CombatItemPrefab);
        }

        /// <summary>
        /// Passes the entry's data, either a mystery box or a combat item, to the object's data
        /// adaptor. Objects without an adaptor are left as they are.
        /// </summary>
        private void ScrollList_OnGameObjectAssigned(GluiItemCatalog.Item item)
        {
            if (item.GameObject != null)
            {
                IGluiElement_DataAdaptor adaptor = (IGluiElement_DataAdaptor)item.GameObject.GetComponent(typeof(IGluiElement_DataAdaptor));
                if (adaptor != null)
                {
                    adaptor.SetGluiCustomElementData(item.data);
                }
            }
        }


        public override void OnSafeEnable()
        {
            base.OnSafeEnable();
            // Clearing the cached box makes this opening fetch a fresh box for the current slot.
            curMysteryBox = null;
            SetSortedByString();
            // Called without a redraw because PopulateItemList at the end of this method builds
            // the list anyway.
            UpdateButtonStates(false);

            UIUtilities.CheckForFinishedUpgradesAndModifiers();
            UIUtilities.TrySetPersistentMenusActive(true, false);
            SingletonMonoBehaviour<GameEventBroker>.Instance.OnEvent(this, new OnMenuLoadedEventData(OnMenuLoadedEventData.Menu.ChangeItem));
            PopulateItemList();
        }


        private void OnDisable()
        {
            // Clearing the static selection makes the next opening fall back to the equipped item.
            SelectedItem = null;
        }


        private void Update()
        {
            // While the upgrade runs, only the cost text is refreshed each frame. The full refresh
            // waits for the frame after IsUpgrading turns false.
            if (SelectedItem != null && SelectedItem.IsUpgrading)
            {
                UpdateFinishNowText();
                wasUpgrading = true;
            }
            else if (wasUpgrading)
            {
                UpdateButtonStates(true);
                wasUpgrading = false;
            }
        }


        /// <summary>
        /// With no selection, the buttons slide out. With a selection, Finish Now replaces Sell
        /// during an upgrade, and Equip is locked for an item that is already equipped.
        /// </summary>
        private void UpdateButtonStates(bool redrawList)
        {
            if (SelectedItem == null)
            {
                BottomButtonsTweener.Go(GluiTransition.Position.Start);
            }
            else
            {
                BottomButtonsTweener.Go(GluiTransition.Position.End);

                SingletonMonoBehaviour<GameEventBroker>.Instance.OnEvent(this, new OnMenuLoadedEventData(OnMenuLoadedEventData.Menu.ChangeItemEquip));

                DetailsButton.Locked = false;
                EquipButton.Locked = SelectedItem.IsEquipped;

                if (SelectedItem.IsUpgrading)
                {
                    FinishNowButton.gameObject.SetActive(true);
                    SellButton.gameObject.SetActive(false);
                    FinishNowButton.Locked = false;
                    UpdateFinishNowText();
                }
                else
                {
                    FinishNowButton.gameObject.SetActive(false);
                    SellButton.gameObject.SetActive(true);

                    // Selling is blocked for the equipped item and until the ArmorTutorial branch
                    // is complete.
                    SellButton.Locked = SelectedItem.IsEquipped || !SingletonSpawningMonoBehaviour<TutorialManager>.Instance.IsTutorialBranchComplete("ArmorTutorial");
                }

                // For example, an item with 3 of 3 modifiers unlocked shows "Details", while 1 of
                // 3 shows "Upgrades".
                if (SelectedItem.UnlockedModifierCount >= SelectedItem.MaxModifiers)
                {
                    DetailsButtonText.Text = StringUtils.GetStringFromStringTag("text_Details");
                }
                else
                {
                    DetailsButtonText.Text = StringUtils.GetStringFromStringTag("text_Upgrades");
                }
            }


            if (redrawList)
            {
                Redraw(false);
            }
        }


        /// <summary>
        /// A cost of 0 shows the localized free text. A cost of 1500 shows "1,500" with the
        /// hard-currency icon markup in an English culture, because N0 adds group separators and no
        /// decimals.
        /// </summary>
        private void UpdateFinishNowText()
        {
            if (SelectedItem.HurryUpgradeCostHC == 0)
            {
                FinishNowCostText.Text = StringUtils.GetStringFromStringRef("LocalizedStrings.free_finish_now");
            }
            else
            {
                FinishNowCostText.Text = string.Format("{0:N0}<IMG=HC_Icon>", SelectedItem.HurryUpgradeCostHC);
            }
        }

        private void HandleSellConfirmResult(Popup.PopupResult result)
        {
            // Acts only on Yes and only if a selection still exists. The selection is cleared
            // before the refresh, so the bottom buttons slide out.
            if (result == Popup.PopupResult.Yes && SelectedItem != null)
            {
                SelectedItem.Sell();
                SelectedItem = null;
                GluiActionSender.SendGluiAction(RefreshAction, gameObject, null);
            }
        }

        /// <summary>
        /// Saves the scroll offset before rebuilding the list and restores it afterwards unless
        /// jumpToTop is set. This keeps the view in place when sorting or refreshing.
        /// </summary>
        private void Redraw(bool jumpToTop)
        {
            Vector2 offset = ScrollList.Offset;
            PopulateItemList();
            if (!jumpToTop)
            {
                ScrollList.Offset = offset;
            }
            SetSortedByString();

        }

        /// <summary>
        /// Matches by reference among the cells under this object. Returns null when the selected
        /// item has no cell, for example when it belongs to another slot.
        /// </summary>
        private InventoryItemController GetSelectedItemController()
        {
            InventoryItemController[] itemControllers = GetComponentsInChildren<InventoryItemController>();
            foreach (InventoryItemController itemController in itemControllers)
            {
                if (itemController.adaptor.Item == SelectedItem)
                {
                    return itemController;
                }
            }
            return null;
        }


        private void HurryUpgrade()
        {
            if (SelectedItem == null)
            {
                return;
            }

            // The money popup appears only when the cost is positive and above the balance. For
            // example, a balance of 10 against a cost of 25 shows the popup, while a cost of 0
            // always finishes the upgrade.
            if (SaveData.Instance.HardCurrency < SelectedItem.HurryUpgradeCostHC && SelectedItem.HurryUpgradeCostHC > 0)
            {
                Popup_NeedMoreMoneyController.ShowNeedCurrency(Popup_NeedMoreMoneyController.CurrencyType.HC, SelectedItem.HurryUpgradeCostHC);
            }
            else
            {
                SelectedItem.DeliverUpgradeNow();
                InventoryItemController selectedItemController = GetSelectedItemController();
                if (selectedItemController != null)
                {
                    // Rebinds the selected cell so it shows the upgraded item without a full
                    // rebuild.
                    selectedItemController.SetGluiCustomElementData(SelectedItem);
                }
                UpdateButtonStates(true);

                SingletonMonoBehaviour<Popup_RepeatableBase<CombatItemData>>.Instance.ShowItem(SelectedItem);

                // Saving is skipped while any tutorial is running. When no TutorialManager exists,
                // the save always happens.
                if (!SingletonSpawningMonoBehaviour<TutorialManager>.Exists || !SingletonSpawningMonoBehaviour<TutorialManager>.Instance.IsRunningATutorial)
                {
                    SaveData.Instance.Push();
                    GripSaveLoad.DefaultSaveLoadObject.Save(null);
                }
            }
        }


        private void SetSortedByString()
        {
            if (SortedByText == null)
            {
                return;
            }

            // For example, Rarity gives "LocalizedStrings.SortBy_Rarity".
            string stringRef = string.Format("LocalizedStrings.SortBy_{0}", sortOrder.ToString());
            SortedByText.Text = StringUtils.GetStringFromStringRef(stringRef);
        }


        private void PopulateItemList()
        {
            if (ScrollList == null)
            {
                Debug.LogWarning("Menu_ChangeItemController ScrollList is null!", gameObject);
                return;
            }

            // The list is cleared before the slot is checked, so it stays empty when no slot is
            // cached.
            ScrollList.Clear();

            object data = SingletonSpawningMonoBehaviour<GluiPersistentDataCache>.Instance.GetData("SelectedLoadoutSlot");
            if (data == null)
            {
                return;
            }

            LoadoutSlotEnum selectedSlot = (LoadoutSlotEnum)(int)data;

            MysteryBoxSchema mysteryBox = GetMysteryBoxToShow(selectedSlot);
            if (mysteryBox != null)
            {
                // Added before any items, so the mystery box takes the first list position when
                // shown.
                ScrollList.AddObject(null, GluiItemCatalog.Item.Type.Icon, mysteryBox);
            }

            List<CombatItemData> items = GetCombatItemsToShow(selectedSlot);
            foreach (CombatItemData item in items)
            {
                ScrollList.AddObject(null, GluiItemCatalog.Item.Type.Icon, item);
            }
            ScrollList.Reframe();
        }


        private MysteryBoxSchema GetMysteryBoxToShow(LoadoutSlotEnum selectedSlot)
        {
            // The box is hidden during any tutorial and until the InventoryIntro branch is
            // complete. It is shown when no TutorialManager exists.
            if (SingletonSpawningMonoBehaviour<TutorialManager>.Exists)
            {
                if (SingletonSpawningMonoBehaviour<TutorialManager>.Instance.IsRunningATutorial || !SingletonSpawningMonoBehaviour<TutorialManager>.Instance.IsTutorialBranchComplete("InventoryIntro"))
                {
                    return null;
                }
            }

            // If the box we had shown by last time had been opened, then we need to generate a new one
            if (curMysteryBox == null || curMysteryBox.HasBeenOpened)
            {
                // The box type comes from the slot, so each slot gets its matching kind of box.
                curMysteryBox = MysteryBoxSchema.GetBoxOfType(MysteryBoxSchema.LoadoutSlotToMysteryBoxType(selectedSlot));
            }

            return curMysteryBox;
        }


        /// <summary>
        /// Filters the owned items by slot, sorts them in descending order by the chosen key, then
        /// places the equipped item first. For example, stat maxima 40, 90 and 65 sort to 90, 65,
        /// 40, and the equipped item goes in front of all three. OrderByDescending is stable, so
        /// ties keep save order.
        /// </summary>
        private List<CombatItemData> GetCombatItemsToShow(LoadoutSlotEnum selectedSlot)
        {
            // Populate based on our current filter
            List<CombatItemData> items = new List<CombatItemData>();

            foreach (CombatItemData item in SaveData.Instance.playerSave.CombatItems)
            {
                if (item.CanEquipInSlot(selectedSlot))
                {
                    items.Add(item);
                }
            }

            // Sort the items according to our sort order
            switch (sortOrder)
            {
                case SortOrderEnum.Rarity:
                    items = items.OrderByDescending((item) => item.Rarity).ToList();
                    break;
                case SortOrderEnum.MaxPrimaryStat:
                    items = items.OrderByDescending((item) => item.PrimaryStatMaxValue).ToList();
                    break;
                case SortOrderEnum.Category:
                    items = items.OrderByDescending((item) => item.CategoryUid).ToList();
                    break;
                default:
                    break;
            }

            CombatItemData equippedItem = SaveData.Instance.playerSave.GetEquippedItem(selectedSlot);
            if (equippedItem != null)
            {
                // Inserted after sorting, so the equipped item leads whatever the sort order.
                items.Insert(0, equippedItem);
            }

            return items;
        }


        private void IncrementSortOrder()
        {
            int sortOrderInt = (int)sortOrder;
            ++sortOrderInt;
            // Uses the member count, so adding an enum member extends the cycle; values must run
            // from 0 without gaps. For example, MaxPrimaryStat (2) becomes 3, which reaches the
            // count of 3 and wraps to Rarity.
            if (sortOrderInt >= System.Enum.GetNames(typeof(SortOrderEnum)).Length)
            {
                sortOrderInt = 0;
            }

            sortOrder = (SortOrderEnum)sortOrderInt;
        }


        private void UnselectItem(InventoryItemController item)
        {
            if (item != null)
            {
                // A null cell, meaning the item had no cell in the list, still clears the stored
                // selection below.
                item.adaptor.SelectButton.Selected = false;
            }
            SelectedItem = null;
        }


        private void SelectItem(InventoryItemController item)
        {
            // The previous cell is deselected first. If the new cell is null or has no item, the
            // selection stays empty.
            UnselectItem(GetSelectedItemController());
            if (item != null && item.adaptor.Item != null)
            {
                item.adaptor.SelectButton.Selected = true;
                SelectedItem = item.adaptor.Item;
                SingletonMonoBehaviour<GameEventBroker>.Instance.OnEvent(this, new OnInventoryItemSelectedEventData(SelectedItem.UID));
            }
        }


        private void GoToDetails()
        {
            SingletonMonoBehaviour<GameEventBroker>.Instance.OnEvent(this, new OnUIObjectSelectedEventData(DetailsButton.gameObject));
            // Stores the item under DISPLAYED_INVENTORY_ITEM before sending the popup action, so
            // the popup can read it from the cache.
            SingletonSpawningMonoBehaviour<GluiPersistentDataCache>.Instance.Save("DISPLAYED_INVENTORY_ITEM", SelectedItem);
            Popup_ItemUpgradeController.HideUpgradeAbility = false;
            GluiActionSender.SendGluiAction("Popup_ItemUpgrade", gameObject, null);
        }


        /// <summary>
        /// Checks run in order: refresh actions, sorting, then cell selection. The Equip, Details,
        /// Sell and Finish Now buttons are considered only while an item is selected. Anything
        /// unhandled returns false.
        /// </summary>
        public bool HandleAction(string action, GameObject sender, object data)
        {
            if (action == RefreshAction ||
                action == "MysteryBoxOpened")
            {
                // A redraw after "MysteryBoxOpened" lets GetMysteryBoxToShow swap the opened box
                // for a new one.
                UpdateButtonStates(true);
                return true;
            }
            if (SortButton != null && action == SortButton.FirstOnReleaseAction)
            {
                IncrementSortOrder();
                Redraw(false);
                return true;
            }
            else if (action == "ITEM_SELECTED")
            {
                SelectItem(data as InventoryItemController);
                UpdateButtonStates(true);
                return true;
            }
            else if (action == "ITEM_SELECTEDAGAIN")
            {
                GoToDetails();
                return true;
            }
            else if (SelectedItem != null)
            {
                if (action == EquipButton.FirstOnReleaseAction)
                {
                    Menu_ChangeItemController.PlayEquippedSpringIn = true;
                    // The slot is read again from the cache at the moment of equipping, so the
                    // item goes into whichever slot this menu is showing.
                    LoadoutSlotEnum selectedSlot = (LoadoutSlotEnum)(int)SingletonSpawningMonoBehaviour<GluiPersistentDataCache>.Instance.GetData("SelectedLoadoutSlot");
                    SelectedItem.Equip(selectedSlot);
                    SingletonMonoBehaviour<GameEventBroker>.Instance.OnEvent(this, new OnUIObjectSelectedEventData(EquipButton.gameObject));
                    GluiActionSender.SendGluiAction(RefreshAction, gameObject, null);
                    ScrollList.ScrollToItem(ScrollList.GetItem(0), 0.5f);
                    return true;
                }
                else if (action == DetailsButton.FirstOnReleaseAction)
                {
                    GoToDetails();
                    return true;
                }
                else if (action == SellButton.FirstOnReleaseAction)
                {
                    SingletonMonoBehaviour<GameEventBroker>.Instance.OnEvent(this, new OnUIObjectSelectedEventData(SellButton.gameObject));
                    string header = StringUtils.GetStringFromStringRef("LocalizedStrings.UI_SellItemConfirmHeader");
                    // {0} receives the item's soft-currency value and {1} receives the icon
                    // markup.
                    string body = string.Format(StringUtils.GetStringFromStringRef("LocalizedStrings.UI_SellItemConfirmText"), SelectedItem.ItemValueSC, "<IMG=SC_Icon>");
                    // Returns at once; the sale happens later in HandleSellConfirmResult, and only
                    // if the player answers Yes.
                    Popup.Show(header, body, Popup.ButtonOptions.YesNo, HandleSellConfirmResult);
                    return true;
                }
                else if (action == FinishNowButton.FirstOnReleaseAction)
                {
                    HurryUpgrade();
                    return true;
                }
            }


            return false;
        }
    }
}
