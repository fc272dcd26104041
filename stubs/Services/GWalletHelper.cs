// Stand-in for the billing SDK's wallet helper (GWalletHelper): the wallet's notifications, reported through ServiceReport. No wallet display exists here, so none is ever over the game.
public static class GWalletHelper
{
	public static void ShowNotification(string place)
	{
		ServiceReport.Report("GWallet.ShowNotification", place);
	}

	public static bool IsGWalletDisplayActive()
	{
		return false;
	}
}
