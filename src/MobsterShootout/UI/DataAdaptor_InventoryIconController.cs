/*
 * Shows an inventory item as an icon with rarity, level, stat text and an upgrade timer; the item
 * is either a combat item (gun or armor) or a consumable. SetData accepts only those two kinds. It
 * hides the button and the max power text, stores the item under typed references, then fills the
 * display and the timer. DisplayItemData handles the fields common to every item and branches to
 * the combat or consumable layout. UpdateTimerState is rerun each frame by InventoryIconController
 * to follow an upgrade and redraw once it is done.
 */
using System;

namespace MobsterShootout.UI
{
    [System.Serializable]
    public class DataAdaptor_InventoryIconController : DataAdaptorBase
    {
        //DATA FIELDS
        public GluiSprite InventoryIcon;
        public GluiSprite ConsumableIcon;
        public GluiText InfoText;       

        public GluiText LevelText;                
        public GluiText DamageHealthNumberText;
        public GluiText MaxDamageHealthNumberText;
        public GluiText MaxPowerText;
        
        public UnityEngine.GameObject DamageBlock;
        public UnityEngine.GameObject NewBadge;
        public UnityEngine.GameObject TimerBlock;
        public GluiText TimerText;

        public GluiText RarityAbbreviationText;
        public GluiStandardButtonContainer Button;
        public GluiSprite TokenRarityBackground;
        

        //DATA PROPERTIES
        public bool HideDamageBlock { get; set; }

        /// <summary>
        /// When true, the large gun or armor texture is used instead of the small one;
        /// HideDamageBlock likewise decides whether the combat layout shows the damage block.
        /// </summary>
        public bool UseLargeIcon { get; set; }

        //INTERNAL MEMBERS
        private ItemData Item;
        /// <summary>
        /// Item holds the same object as whichever typed reference is set; the typed reference for
        /// the other kind stays null.
        /// </summary>
        private CombatItemData CombatItem;
        private ConsumableItemData ConsumableItem;

        // to avoid circular referencing, we use a reverse reference:
        // We (DataAdaptor_InventoryIconController) are created by InventoryIconController,
        // so we do not have an InventoryIconController reference, but instead InventoryIconController
        // sets rootGameObject so we can use it whenever we want
        [UnityEngine.HideInInspector]
        public UnityEngine.GameObject RootGameObject;

        //PROPERTIES
        public CombatItemData CombatItemData
        {
            // Null when the current data is a consumable, and the controller's button and max
            // power toggles check it and do nothing then.
            get { return CombatItem; }
        }

     


        public override void SetData(object data)
        {
            //display name, image, combat stats
            if (data == null)
            {
                return;
            }

            // Data of any other type is ignored, and the previous display stays.
            if ((!(data is CombatItemData)) && (!(data is ConsumableItemData)))
            {
                return;
            }

            //turn these off here, we can turn them back on later via function calls from InventoryIconController
            if (this.Button != null)
            {
                this.Button.gameObject.SetActive(false);
            }

            if (this.MaxPowerText != null)
            {
                this.MaxPowerText.gameObject.SetActive(false);
            }


            // Each as cast yields null for a type the data is not, so the branches below follow
            // the data's actual kind.
            Item = data as ItemData;
            CombatItem = data as CombatItemData;
            ConsumableItem = data as ConsumableItemData;
           
            this.DisplayItemData();
            this.UpdateTimerState();
        }


        private void DisplayItemData()
        {
            if (this.InfoText != null)
            {
                // Debug display: with the static flag on, it shows the UID and, for combat items,
                // the effective item level, for example "UID:42 EIL:17".
                if (InventoryIconController.ShowItemUIDs)
                {
                    this.InfoText.gameObject.SetActive(true);
                    string infoString = "UID:" + this.Item.UID;

                    if (this.CombatItem != null)
                    {
                        infoString += " EIL:" + this.CombatItem.EffectiveItemLevel;
                    }

                    this.InfoText.Text = infoString;
                }
                else
                {
                    this.InfoText.gameObject.SetActive(false);
                }
            }

            // Without an item, only the level text is cleared, and the rest of the display is left
            // as it was.
            if (Item == null)
            {
                if (this.LevelText != null)
                {
                    this.LevelText.Text = string.Empty;
                }
                return;
            }

            if (this.NewBadge != null)
            {
                this.NewBadge.SetActive(Item.IsNew);
            }

            // Every active ColorByRarity under the root object takes the item's rarity, so
            // RootGameObject must be set before data is displayed.
            ColorByRarity[] colorByRarityComponents = RootGameObject.GetComponentsInChildren<ColorByRarity>();
            foreach (var component in colorByRarityComponents)
            {
                component.SetRarity(Item.Rarity);
            }

            if (this.RarityAbbreviationText != null)
            {
                this.RarityAbbreviationText.Text = Item.RarityAbbreviation;
            }

            if (CombatItem != null)
            {
                DisplayCombatItemData();
            }
            else if (ConsumableItem != null)
            {
                DisplayConsumableItemData();
            }
        }

        private void DisplayConsumableItemData()
        {      
            // Consumables switch to their own icon sprite and never show the damage block.
            this.InventoryIcon.gameObject.SetActive(false);
            this.ConsumableIcon.gameObject.SetActive(true);
            this.DamageBlock.SetActive(false);   
            this.ConsumableIcon.Texture = ConsumableAssetSchema.GetConsumableAssetsFromUid(this.ConsumableItem.UID).GetIcon();

            //apply color from the small icon
            UnityEngine.Texture2D token = ConsumableAssetSchema.GetConsumableAssetsFromUid(this.ConsumableItem.UID).GetSmallIcon();
            // The rarity background shows the small icon when one exists and is hidden otherwise.
            if(this.TokenRarityBackground != null)
            {
                if(token != null)
                {
                    this.TokenRarityBackground.gameObject.SetActive(true);
                    this.TokenRarityBackground.Texture = token;
                }
                else
                {
                    this.TokenRarityBackground.gameObject.SetActive(false);
                }
            }
        }

        private void DisplayCombatItemData()
        {
            // Reverse of the consumable layout: the item icon shows, the token background hides,
            // and the damage block follows HideDamageBlock.
            this.InventoryIcon.gameObject.SetActive(true);
            this.ConsumableIcon.gameObject.SetActive(false);
            this.DamageBlock.SetActive(!this.HideDamageBlock);

            if (this.TokenRarityBackground != null)
            {
                this.TokenRarityBackground.gameObject.SetActive(false);
            }

            if(this.LevelText != null)
            {
                this.LevelText.Text = string.Format("{0}", this.CombatItem.BaseItemLevel);
            }

            if(this.DamageHealthNumberText != null)
            {
                // For example, a label of DMG, a format of {0} and a value of 1200 give
                // "<COLOR=FDFDFDFF>DMG:/> 1200".
                this.DamageHealthNumberText.Text = 
                    //the stat label is forced to white through the color tag
                    string.Format("<COLOR=FDFDFDFF>{0}:/> {1}",
                    this.CombatItem.PrimaryStatString,
                    string.Format(CombatItem.PrimaryStatFormat, this.CombatItem.PrimaryStatValue));
            }

            if(this.MaxDamageHealthNumberText != null)
            {
                this.MaxDamageHealthNumberText.Text = string.Format(CombatItem.PrimaryStatFormat, this.CombatItem.PrimaryStatMaxValue);
            }

            if(this.MaxPowerText != null)
            {
                // Built from a localized format that takes the stat label and the formatted
                // maximum value; SetData hides it until UseMaxPowerText turns it on.
                this.MaxPowerText.Text = string.Format(StringUtils.GetStringFromStringTag("event_max_pwr"), this.CombatItem.PrimaryStatString, string.Format(CombatItem.PrimaryStatFormat, this.CombatItem.PrimaryStatMaxValue));
            }

            // Only guns and armor get an icon texture here; other combat item types keep whatever
            // texture the sprite already had.
            if(CombatItem.GetItemType() == ItemData.ItemTypeEnum.Gun)
            {
                if (this.UseLargeIcon)
                    this.InventoryIcon.Texture = GunAssetSchema.GetGunAssetsFromUid(this.CombatItem.UID).GetLargeIcon();
                else
                    this.InventoryIcon.Texture = GunAssetSchema.GetGunAssetsFromUid(this.CombatItem.UID).GetSmallIcon();
            }
            else if(CombatItem.GetItemType() == ItemData.ItemTypeEnum.Armor)
            {
                if (this.UseLargeIcon)
                    this.InventoryIcon.Texture = ArmorAssetSchema.GetArmorAssetsFromUid(this.CombatItem.UID).GetLargeIcon();
                else
                    this.InventoryIcon.Texture = ArmorAssetSchema.GetArmorAssetsFromUid(this.CombatItem.UID).GetSmallIcon();
            }
        }


        /// <summary>
        /// Called from SetData and every frame. While upgrading it shows the countdown; once done,
        /// it refreshes the displayed data and shows the item popup.
        /// </summary>
        public void UpdateTimerState()
        {
            // The timer block is managed for combat items only when TimerText is assigned;
            // consumables always hide it.
            if (this.CombatItem != null && this.TimerText != null)
            {
                if (this.CombatItem.IsUpgrading)
                {
                    this.TimerBlock.SetActive(true);

                    // handle bug where TimeUntilUpgradeDone returns TimeSpan.MaxValue
                    if (this.CombatItem.TimeUntilUpgradeDone == TimeSpan.MaxValue)
                    {
                        this.TimerText.Text = StringUtils.GetStringFromStringTag("timer_error_1");
                    }
                    else
                    {
                        this.TimerText.Text = string.Format(StringUtils.GetStringFromStringTag("time_left"), UIUtilities.FormatTimeSpan(this.CombatItem.TimeUntilUpgradeDone));
                    }
                }
                else if (this.CombatItem.DoneUpgrading)
                {
                    //refresh the displayed data, in case we leveled up
                    this.DisplayItemData();
                    this.TimerBlock.SetActive(false);

                    // Shows the finished item in the shared repeatable item popup.
                    SingletonMonoBehaviour<Popup_RepeatableBase<CombatItemData>>.Instance.ShowItem(this.CombatItem);
                }
                else
                {
                    this.TimerBlock.SetActive(false);
                }
            }
            else if (ConsumableItem != null)
            {
                this.TimerBlock.SetActive(false);
            }
        }
    }
}
