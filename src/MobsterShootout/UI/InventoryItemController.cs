/*
 * Controls one row of the change-item list. On Awake it spawns an inventory icon under its anchor
 * and links that icon to the adaptor. Releasing the select button sends one of two actions,
 * depending on whether the row was already selected, and passes this controller as the data.
 */
using UnityEngine;

namespace MobsterShootout.UI
{
    public class InventoryItemController : GluiElement_DataAdaptor<DataAdaptor_InventoryItemController>, IGluiActionHandler
    {
        public const string SelectedLoadoutSlotKey = "SelectedLoadoutSlot";

        /// <summary>
        /// Sent when an unselected row is tapped; the again action is sent when the row is already
        /// selected.
        /// </summary>
        public const string ItemSelectedAction = "ITEM_SELECTED";
        public const string ItemSelectedAgainAction = "ITEM_SELECTEDAGAIN";

        public GameObject InventoryIconPrefab;
        public Transform InventoryIconAnchor;

        private void Awake ()
        {
            base.adaptor.RootGameObject = this.gameObject;
            this.CreateInventoryIcon();
        }

        private void CreateInventoryIcon ()
        {
            // The prefab is expected to carry an InventoryIconController, which is stored so the
            // adaptor's SetData can pass the item on to the icon.
            GameObject icon = MonoBehaviour.Instantiate(InventoryIconPrefab) as GameObject;
            icon.transform.parent = this.InventoryIconAnchor.transform;
            icon.transform.localPosition = Vector3.zero;
            icon.transform.localRotation = Quaternion.identity;
            icon.transform.localScale = Vector3.one;
            icon.name = "InventoryIconObject";
            base.adaptor.InventoryIconController = icon.GetComponent<InventoryIconController>();
        }

        public bool HandleAction(string action, GameObject sender, object data)
        {
            if (action == base.adaptor.SelectButton.FirstOnReleaseAction)
            {
                //action, data
                if (base.adaptor.SelectButton.Selected == false)
                {
                    GluiActionSender.SendGluiAction(ItemSelectedAction, this.gameObject, this);
                }
                else
                {
                    GluiActionSender.SendGluiAction(ItemSelectedAgainAction, this.gameObject, this);
                }
                return true;
            }

            return false;
        }
    }
}
