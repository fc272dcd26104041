// Stand-in for the billing SDK's store plug-in (ICInAppPurchase): the state of the purchase under way, which GluIap sets. No store is reached, so nothing is ever charged.
public class ICInAppPurchase
{
	public enum TRANSACTION_STATE
	{
		NONE,
		ACTIVE,
		SUCCESS,
		FAILED
	}

	internal TRANSACTION_STATE State = TRANSACTION_STATE.NONE;

	public bool IsAvailable()
	{
		return true;
	}

	public bool IsTurnedOn()
	{
		return true;
	}

	public TRANSACTION_STATE GetPurchaseTransactionStatus()
	{
		return State;
	}
}
