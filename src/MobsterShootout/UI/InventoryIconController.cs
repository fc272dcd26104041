/*
 * Drives one inventory icon through its data adaptor. On Awake it hands the adaptor this object as
 * its root, and it refreshes the upgrade timer every frame. Owning screens use it to turn on the
 * item button, the max power text and the completion effects. Releasing the item button on a
 * combat item stores that item in the persistent data cache and opens the upgrade popup with the
 * upgrade ability hidden.
 */
using UnityEngine;

namespace MobsterShootout.UI
{
    public class InventoryIconController : GluiElement_DataAdaptor<DataAdaptor_InventoryIconController>, IGluiActionHandler
    {
        /// <summary>
        /// Static debug switch read by every adaptor; when it is on, icons show the item UID and
        /// effective level.
        /// </summary>
        public static bool ShowItemUIDs = false;

        public SimpleFXSpawner UpgradeCompleteEffect;
        public SimpleFXSpawner ModifyCompleteEffect;

        private void Awake()
        {
            // Needed before the adaptor displays data, since it searches this object's children
            // for rarity color components.
            base.adaptor.RootGameObject = this.gameObject;
        }

        private void Update()
        {
            base.adaptor.UpdateTimerState();
        }

        public override void OnDisable()
        {
            base.OnDisable();
        }

        public void DisplayUpgradeCompleteEffect()
        {
            if (UpgradeCompleteEffect == null)
            {
                Debug.LogWarning("UpgradeCompleteEffect is null!");
                return;
            }

            UpgradeCompleteEffect.Spawn();
        }

        public void DisplayModifyCompleteEffect()
        {
            if (ModifyCompleteEffect == null)
            {
                Debug.LogWarning("ModifyCompleteEffect is null!");
                return;
            }

            ModifyCompleteEffect.Spawn();
        }

        /// <summary>
        /// Activates the game objects of both effect spawners.
        /// </summary>
        public void InitializeUpgradeAndModifyEffects()
        {
            UpgradeCompleteEffect.gameObject.SetActive(true);
            ModifyCompleteEffect.gameObject.SetActive(true);
        }



        // enables/disables the entire GluiButton game object
        public void EnableButton(bool enable)
        {
            // Consumables make both toggles do nothing, so for consumables the button and max
            // power text stay as SetData left them.
            if (base.adaptor.CombatItemData == null)
            {
                return;
            }

            if (base.adaptor.Button != null)
            {
                base.adaptor.Button.gameObject.SetActive(enable);
            }
        }


        // shows the MaxPowerText and hides the DamageHealthNumberText and MaxDamageHealthNumberText components, or the reverse
        public void UseMaxPowerText(bool enable)
        {
            if (base.adaptor.CombatItemData == null)
            {
                return;
            }

            if (base.adaptor.MaxPowerText != null)
            {
                base.adaptor.MaxPowerText.gameObject.SetActive(enable);
            }
            if(base.adaptor.DamageHealthNumberText != null)
            {
                base.adaptor.DamageHealthNumberText.gameObject.SetActive(!enable);
            }
            if(base.adaptor.MaxDamageHealthNumberText != null)
            {
                base.adaptor.MaxDamageHealthNumberText.gameObject.SetActive(!enable);
            }
        }



        public bool HandleAction(string action, GameObject sender, object data)
        {
            // Handles only the release of this icon's own button while it shows a combat item;
            // anything else returns false as unhandled.
            if (base.adaptor.Button != null && action == base.adaptor.Button.FirstOnReleaseAction && base.adaptor.CombatItemData != null)
            {
                //save off our item
                SingletonSpawningMonoBehaviour<GluiPersistentDataCache>.Instance.Save("DISPLAYED_INVENTORY_ITEM", base.adaptor.CombatItemData);
                // The item is saved and this flag set before the popup action is sent.
                Popup_ItemUpgradeController.HideUpgradeAbility = true;
                GluiActionSender.SendGluiAction("Popup_ItemUpgrade", this.gameObject, null);
                return true;
            }

            return false;
        }
    }
}
