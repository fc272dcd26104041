// Stand-in for the billing SDK's product record: one in-app purchase as the bank lists it.
using UnityEngine;

public class IAPSchema
{
	public string productId;
	public string displayedName;
	/// <summary>The store's price text, such as "$0.99".</summary>
	public string priceString;
	public int hardCurrencyAmount;
	public int softCurrencyAmount;
	public int percentBonus;
	public Texture2D icon;
	/// <summary>A LocalizedStrings key for the upsell line, or empty for none.</summary>
	public DataBundleRecordKey upsellClaimRef;
	/// <summary>Kept from the bank's list.</summary>
	public bool hidden;
}
