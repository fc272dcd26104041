using System;
using UnityEngine;

namespace MobsterShootout.UI
{

    [System.Serializable]
    public class DataAdaptor_InventoryItemController : DataAdaptorBase
    {
        public GluiText ItemNameText;

        //"breath" animation, stopped once the item is no longer new
        public Animation BreathAnim;

        public GluiStandardButtonContainer SelectButton;

        public GluiText EquippedText;

        public Animation EquippedSpringAnim;

        public GluiText ItemTypeNameText;


        [HideInInspector]
        public CombatItemData Item;

        [HideInInspector]
        public GameObject RootGameObject;

        [HideInInspector]
        public InventoryIconController InventoryIconController;

        public override void SetData(object data)
        {
            if (data == null || !(data is CombatItemData))
            {
                return;
            }

            this.Item = data as CombatItemData;

            // Selection is a reference comparison with Menu_ChangeItemController.SelectedItem.
            this.SelectButton.Selected = this.Item == Menu_ChangeItemController.SelectedItem;

            this.EquippedText.gameObject.SetActive(Item.IsEquipped);

            this.ItemNameText.Text = Item.ItemName;

			//display the item type name
			if(Item.WeaponType != WeaponTypeEnum.NonWeapon)
			{
				// The record key is the WeaponType enum name as given by ToString.
				GunTypeVisualsSchema schema = DataBundleRuntime.Instance.InitializeRecord<GunTypeVisualsSchema>("GunTypeVisuals", Item.WeaponType.ToString());
				
				string itemTypeName = StringUtils.GetStringFromStringRef(schema.stringRef);
				
				this.ItemTypeNameText.Text = itemTypeName;
			}
			else
			{
				//it probably an armor or consumable, but does not have a visual type associated with it
				//there is no "ARMOR" type and no "ITEM" type
				this.ItemTypeNameText.Text = string.Empty;
			}

            // Stopping the animation leaves the last sampled scale, so the root is set back to
            // one.
            if (this.BreathAnim != null && this.Item.IsNew == false)
            {
                this.BreathAnim.Stop();

                if (this.RootGameObject != null)
                {
                    this.RootGameObject.transform.localScale = Vector3.one;
                }
            }


            if (this.InventoryIconController != null)
            {
                this.InventoryIconController.SetGluiCustomElementData(data);
            }

            //check if we should play the spring in animation and switch our states accordingly
            if (this.Item.IsEquipped && Menu_ChangeItemController.PlayEquippedSpringIn)
            {
                if(this.EquippedSpringAnim != null)
                {
                    this.EquippedSpringAnim.Play();
                }
                // The first equipped entry to be bound uses up the flag, so only one entry springs
                // in.
                Menu_ChangeItemController.PlayEquippedSpringIn = false;
            }

            // Cleared last, after the breath check and after the icon has received the data.
            Item.IsNew = false;
        }


    }
}
