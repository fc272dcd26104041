/*
 * Turns the release of a bank item's purchase button into a purchase of the adaptor's product id
 * and reports that action handled; any other action returns false.
 */
using UnityEngine;

namespace MobsterShootout.UI
{
	public class BankItemController : GluiElement_DataAdaptor<DataAdaptor_BankItemController>, IGluiActionHandler {
		public bool HandleAction(string action, GameObject sender, object data) {
			if(action == adaptor.PurchaseButton.FirstOnReleaseAction) {
				Menu_BankController.Purchase( adaptor.IAPData.productId);
				return true;
			}
			return false;
		}
	}
}
