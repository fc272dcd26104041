/*
 * Shows the player's summed power and health, each with its bonus, and one icon for each of six
 * loadout slots. Awake creates the six icon objects once. Each OnSafeEnable refills the stats and
 * icons from save data and locks the buttons of empty slots. On any quality setting other than
 * Low, it also loads a high-resolution background once, which OnDestroy unloads. Pressing a slot
 * button stores that slot under "SelectedLoadoutSlot" in the persistent data cache, the key
 * Menu_ChangeItemController reads its slot from, and then sends Menu_ChangeItem.
 */
using UnityEngine;


namespace MobsterShootout.UI
{
    public class Menu_InventoryController : SafeEnable_Monobehaviour, IGluiActionHandler
    {
        public GluiText PowerNumberText;
        public GluiText PowerBonusText;
        public GluiText HealthNumberText;
        public GluiText HealthBonusText;

        public GameObject InventoryIconPrefab;
        public Transform GunIconAnchor;
        public Transform HeadArmorIconAnchor;
        public Transform BodyArmorIconAnchor;
        public Transform Trinket1IconAnchor;
        public Transform Trinket2IconAnchor;
        public Transform ConsumableIconAnchor;

        public GluiStandardButtonContainer WeaponButton;
        public GluiStandardButtonContainer HelmetButton;
        public GluiStandardButtonContainer ArmorButton;
        public GluiStandardButtonContainer Trinket1Button;
        public GluiStandardButtonContainer Trinket2Button;
        public GluiStandardButtonContainer ConsumableButton;

        /// <summary>
        /// Created once in Awake and reused on every enable, so reopening the menu does not add
        /// more icons.
        /// </summary>
        private InventoryIconController gunIconController;
        private InventoryIconController headArmorIconController;
        private InventoryIconController bodyArmorIconController;
        private InventoryIconController trinket1IconController;
        private InventoryIconController trinket2IconController;
        private InventoryIconController consumableIconController;

        public GluiSprite BackgroundSprite;
        public string BackgroundHighResTexturePath;
        /// <summary>
        /// Non-null once loaded. This stops a second load when the menu is enabled again and tells
        /// OnDestroy to unload the asset.
        /// </summary>
        private SharedResourceLoader.SharedResource backgroundHighResTextureResource;


        private void Awake()
        {
            CreateInventoryIcons();
        }


        private void CreateInventoryIcons()
        {
            gunIconController = CreateIconController(GunIconAnchor, "GunIconObject");
            headArmorIconController = CreateIconController(HeadArmorIconAnchor, "HeadArmorIconObject");
            bodyArmorIconController = CreateIconController(BodyArmorIconAnchor, "BodyArmorIconObject");
            trinket1IconController = CreateIconController(Trinket1IconAnchor, "Trinket1IconObject");
            trinket2IconController = CreateIconController(Trinket2IconAnchor, "Trinket2IconObject");
            consumableIconController = CreateIconController(ConsumableIconAnchor, "ConsumableIconObject");
        }


        /// <summary>
        /// Setting the parent keeps the icon's world transform, so the local position, rotation and
        /// scale are reset afterwards to put the icon at the anchor's origin and scale. Returns
        /// null if the prefab has no InventoryIconController.
        /// </summary>
        public InventoryIconController CreateIconController(Transform anchor, string name)
        {
            GameObject icon = Instantiate(InventoryIconPrefab) as GameObject;
            icon.transform.parent = anchor;
            icon.transform.localPosition = Vector3.zero;
            icon.transform.localRotation = Quaternion.identity;
            icon.transform.localScale = Vector3.one;
            icon.name = name;
            return icon.GetComponent<InventoryIconController>();
        }


        public override void OnSafeEnable()
        {
            base.OnSafeEnable();

            // N0 adds group separators and drops decimals, so in an English culture 12345 shows as
            // "12,345" and a bonus of 250 as "(+250)".
            PowerNumberText.Text = string.Format("{0:N0}", SaveData.Instance.playerSave.PlayerStats.PowerSum);
            PowerBonusText.Text = string.Format("(+{0:N0})", SaveData.Instance.playerSave.PlayerStats.PowerBonus);
            HealthNumberText.Text = string.Format("{0:N0}", SaveData.Instance.playerSave.PlayerStats.HealthSum);
            HealthBonusText.Text = string.Format("(+{0:N0})", SaveData.Instance.playerSave.PlayerStats.HealthBonus);

            ApplyItem(WeaponButton, gunIconController, LoadoutSlotEnum.Weapon);
            ApplyItem(HelmetButton, headArmorIconController, LoadoutSlotEnum.Head);
            ApplyItem(ArmorButton, bodyArmorIconController, LoadoutSlotEnum.Chest);
            ApplyItem(Trinket1Button, trinket1IconController, LoadoutSlotEnum.Trinket1);
            ApplyItem(Trinket2Button, trinket2IconController, LoadoutSlotEnum.Trinket2);
            ApplyItem(ConsumableButton, consumableIconController, LoadoutSlotEnum.Consumable);

            UIUtilities.CheckForFinishedUpgradesAndModifiers();

            // Loads only when nothing is loaded yet, quality is not Low and a path is set. The
            // sprite keeps its current texture if the asset is missing or is not a Texture2D.
            if (backgroundHighResTextureResource == null && PortableQualitySettings.GetQuality() != EPortableQualitySetting.Low && !string.IsNullOrEmpty(BackgroundHighResTexturePath))
            {
                backgroundHighResTextureResource = SharedResourceLoader.LoadAsset(BackgroundHighResTexturePath);
                if (backgroundHighResTextureResource != null)
                {
                    Texture2D tex = backgroundHighResTextureResource.Resource as Texture2D;
                    if(tex != null)
                    {
                        BackgroundSprite.Texture = tex;
                    }
                }
            }

            UIUtilities.TrySetPersistentMenusActive(true, false);
            SingletonMonoBehaviour<GameEventBroker>.Instance.OnEvent(this, new OnMenuLoadedEventData(OnMenuLoadedEventData.Menu.Inventory));
        }


        private void OnDestroy()
        {
            if(backgroundHighResTextureResource != null)
            {
                // Unloaded by path, and only when the earlier load returned a resource.
                SharedResourceLoader.UnloadAsset(BackgroundHighResTexturePath);
            }
        }


        private void ApplyItem(GluiStandardButtonContainer button, InventoryIconController controller, LoadoutSlotEnum slot)
        {
            // Disables the button until an item is equipped in that slot
            CombatItemData item = SaveData.Instance.playerSave.GetEquippedItem(slot);
            if (item != null)
            {
                button.Locked = false;
                controller.SetGluiCustomElementData(item);

                // The first Animation under the button plays once for a new item. IsNew is then
                // cleared, so the animation does not play again on later openings.
                if (item.IsNew)
                {
                    Animation newTextAnimation = button.gameObject.GetComponentInChildren<Animation>();
                    if (newTextAnimation != null)
                    {
                        newTextAnimation.Play();
                    }
                    item.IsNew = false;
                }
            }
            else
            {
                button.Locked = true;
            }
        }


        /// <summary>
        /// Each slot button stores its slot and opens the change-item menu. Only the weapon branch
        /// also raises a UI-selected event.
        /// </summary>
        public bool HandleAction(string action, GameObject sender, object data)
        {
            // Callbacks from UI buttons
            if (action == WeaponButton.FirstOnReleaseAction)
            {
                SingletonMonoBehaviour<GameEventBroker>.Instance.OnEvent(this, new OnUIObjectSelectedEventData(WeaponButton.gameObject));
                // Stored as a boxed LoadoutSlotEnum, which Menu_ChangeItemController unboxes
                // through int before casting back to the enum.
                SingletonSpawningMonoBehaviour<GluiPersistentDataCache>.Instance.Save("SelectedLoadoutSlot", LoadoutSlotEnum.Weapon);
                GluiActionSender.SendGluiAction("Menu_ChangeItem", gameObject, null);
                return true;
            }
            else if (action == HelmetButton.FirstOnReleaseAction)
            {
                SingletonSpawningMonoBehaviour<GluiPersistentDataCache>.Instance.Save("SelectedLoadoutSlot", LoadoutSlotEnum.Head);
                GluiActionSender.SendGluiAction("Menu_ChangeItem", gameObject, null);
                return true;
            }
            else if (action == ArmorButton.FirstOnReleaseAction)
            {
                SingletonSpawningMonoBehaviour<GluiPersistentDataCache>.Instance.Save("SelectedLoadoutSlot", LoadoutSlotEnum.Chest);
                GluiActionSender.SendGluiAction("Menu_ChangeItem", gameObject, null);
                return true;
            }
            else if (action == Trinket1Button.FirstOnReleaseAction)
            {
                SingletonSpawningMonoBehaviour<GluiPersistentDataCache>.Instance.Save("SelectedLoadoutSlot", LoadoutSlotEnum.Trinket1);
                GluiActionSender.SendGluiAction("Menu_ChangeItem", gameObject, null);
                return true;
            }
            else if (action == Trinket2Button.FirstOnReleaseAction)
            {
                SingletonSpawningMonoBehaviour<GluiPersistentDataCache>.Instance.Save("SelectedLoadoutSlot", LoadoutSlotEnum.Trinket2);
                GluiActionSender.SendGluiAction("Menu_ChangeItem", gameObject, null);
                return true;
            }
            else if (action == ConsumableButton.FirstOnReleaseAction)
            {
                SingletonSpawningMonoBehaviour<GluiPersistentDataCache>.Instance.Save("SelectedLoadoutSlot", LoadoutSlotEnum.Consumable);
                GluiActionSender.SendGluiAction("Menu_ChangeItem", gameObject, null);
                return true;
            }

            return false;
        }
    }
}
