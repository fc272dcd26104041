/*
 * Bank menu that stores "SC" for the cash action or "HC" for the gold action under the
 * selected-currency cache key, then sends Bank_IAP; any other action returns false.
 */
using UnityEngine;


    namespace MobsterShootout.UI
    {
        public class Menu_ChooseCurrencyController : Menu_BankControllerBase, IGluiActionHandler
        {
            /// <summary>
            /// Adds nothing to the base class's enable behaviour.
            /// </summary>
            public override void OnSafeEnable()
            {
                base.OnSafeEnable();
            }


            public bool HandleAction(string action, GameObject sender, object data)
            {
                switch (action)
                {
                    case "Bank_GetCash":
                        SingletonSpawningMonoBehaviour<GluiPersistentDataCache>.Instance.Save("Menu_BankController_SelectedCurrency", "SC");
                        GluiActionSender.SendGluiAction("Bank_IAP", gameObject, null);
                        return true;
                    case "Bank_GetGold":
                        SingletonSpawningMonoBehaviour<GluiPersistentDataCache>.Instance.Save("Menu_BankController_SelectedCurrency", "HC");
                        GluiActionSender.SendGluiAction("Bank_IAP", gameObject, null);
                        return true;
                }


                return false;
            }
        }
    }
