// Stand-in for the billing SDK's store object (GluIap): the products of the IAPSchema table and purchases through ICInAppPurchase. A purchase ends unpaid on the next frame.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GluIap : MonoBehaviour
{
	/// <summary>The IAPSchema table (src/Resources/DataBundle/IAPSchema/) that lists the store's products.</summary>
	public const string ProductTable = "Products";

	public ICInAppPurchase Plugin = new ICInAppPurchase();

	public List<IAPSchema> Products = new List<IAPSchema>();

	public bool Initialized { get; private set; }

	/// <summary>The state, the product and whether the purchase came from the virtual goods store.</summary>
	public event Action<ICInAppPurchase.TRANSACTION_STATE, string, bool> OnStateChange;

	private string productUnderWay;
	private bool fromVGPUnderWay;

	public void UpdateProductData()
	{
		if (DataBundleRuntime.Instance == null)
		{
			return;
		}
		Products = new List<IAPSchema>(DataBundleRuntime.Instance.InitializeRecords<IAPSchema>(ProductTable));
		Initialized = true;
	}

	public void BuyProduct(string productId, bool fromVGP)
	{
		if (!Initialized || !Products.Exists(product => product.productId == productId) || Plugin.State == ICInAppPurchase.TRANSACTION_STATE.ACTIVE)
		{
			return;
		}
		Plugin.State = ICInAppPurchase.TRANSACTION_STATE.ACTIVE;
		productUnderWay = productId;
		fromVGPUnderWay = fromVGP;
		Report();
	}

	private void Update()
	{
		if (Plugin.State == ICInAppPurchase.TRANSACTION_STATE.ACTIVE)
		{
			Plugin.State = ICInAppPurchase.TRANSACTION_STATE.FAILED;
			Report();
		}
	}

	private void Report()
	{
		if (OnStateChange != null)
		{
			OnStateChange(Plugin.GetPurchaseTransactionStatus(), productUnderWay, fromVGPUnderWay);
		}
	}
}
