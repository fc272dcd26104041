/*
 * Fills a bank item's texts, icon and optional bonus and upsell parts from an IAPSchema. It keeps
 * the schema so that the controller can buy its product.
 */
using UnityEngine;

namespace MobsterShootout.UI
{
	[System.Serializable]
	public class DataAdaptor_BankItemController : DataAdaptorBase
	{
		public GluiText CurrencyTitle;
		public GluiText GameCurrencyPurchaseAmount;
		public GluiText RealMoneyActualCost;
		public GluiSprite CurrencyIcon;

		public GluiStandardButtonContainer PurchaseButton;

		public GameObject BonusGameObject;
		public GluiText BonusText;

		public GameObject UpsellClaimObject;
		public GluiText UpsellText;

		public IAPSchema IAPData;
	
		public override void SetData( object data) {
			// Any other data logs a warning and leaves IAPData and all fields as they were.
			if(data == null || !(data is IAPSchema))
			{
				Debug.LogWarning("DataAdaptor_BankItemController.SetData called with invalid IAPSchema.");
				return;
			}

			IAPData = data as IAPSchema;
			// Hard currency wins over soft. For example, hard 0 and soft 5000 shows "5,000", since
			// N0 groups digits for the current culture with no decimals. If both are 0, localized
			// fallback text is shown.
			if(IAPData.hardCurrencyAmount > 0) {
				GameCurrencyPurchaseAmount.Text = string.Format("{0:N0}", IAPData.hardCurrencyAmount);
			} else if(IAPData.softCurrencyAmount > 0) {
				GameCurrencyPurchaseAmount.Text = string.Format("{0:N0}", IAPData.softCurrencyAmount);
			} else {
				GameCurrencyPurchaseAmount.Text = StringUtils.GetStringFromStringRef("LocalizedStrings.get_some");
			}
			CurrencyTitle.Text = IAPData.displayedName;
			RealMoneyActualCost.Text = IAPData.priceString;
			CurrencyIcon.Texture = IAPData.icon;

			// The bonus part is optional and is touched only if both its object and text are set;
			// percentBonus fills the localized format string.
			if(this.BonusGameObject != null && this.BonusText != null)
			{
				if(IAPData.percentBonus > 0)
				{
					this.BonusGameObject.SetActive(true);
					this.BonusText.Text = string.Format(StringUtils.GetStringFromStringRef("LocalizedStrings.IAPBonusText"), IAPData.percentBonus);
				}
				else
				{
					this.BonusGameObject.SetActive(false);
				}
			}

			if(this.UpsellClaimObject != null && this.UpsellText != null)
			{
				// The upsell is shown only when the record key isn't empty.
				if(!DataBundleRecordKey.IsNullOrEmpty(IAPData.upsellClaimRef))
				{
					this.UpsellClaimObject.SetActive(true);
					this.UpsellText.Text = StringUtils.GetStringFromStringRef(IAPData.upsellClaimRef);
				}
				else
				{
					this.UpsellClaimObject.SetActive(false);
				}
			}
		}
	}
}
