using UnityEngine;

namespace MobsterShootout.UI
{
	/// <summary>
	/// Tells the player a purchase needs more of a currency and offers the bank for it.
	/// </summary>
	public static class Popup_NeedMoreMoneyController
	{
		public enum CurrencyType
		{
			SC,
			HC
		}

		/// <summary>
		/// Yes opens the bank on that currency (the key Menu_BankController reads).
		/// </summary>
		public static void ShowNeedCurrency(CurrencyType currency, int cost)
		{
			string message = string.Format(StringUtils.GetStringFromStringTag("need_more_" + currency), cost);
			Popup.Show(StringUtils.GetStringFromStringTag("need_more_header"), message, Popup.ButtonOptions.YesNo, delegate(Popup.PopupResult result)
			{
				if (result == Popup.PopupResult.Yes)
				{
					SingletonSpawningMonoBehaviour<GluiPersistentDataCache>.Instance.Save("Menu_BankController_SelectedCurrency", currency.ToString());
					GluiActionSender.SendGluiAction("Bank_IAP", null, null);
				}
			});
		}
	}
}
