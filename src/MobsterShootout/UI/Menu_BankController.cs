/*
 * Runs the bank screen: it keeps one live instance, tracks the in-app purchase connection as a
 * small state machine and supplies the purchasable product list to the UI. On enable it refreshes
 * product data, subscribes to purchase state changes and computes the state. Update polls while
 * Connecting until the purchase system reports it is initialized, and every state-change event
 * recomputes the state. Purchase is static and starts a buy only when the screen exists, the
 * internet is reachable, purchases are turned on, the state is Ready and no popup is showing.
 */
using System;
using UnityEngine;

namespace MobsterShootout.UI
{
    public class Menu_BankController : Menu_BankControllerBase, IGluiDataSource
    {
        public const string SelectedCurrencyKey = "Menu_BankController_SelectedCurrency";

        private static Menu_BankController uniqueInstance;

        private enum State
        {
            Connecting,
            Ready,
            Unavailable,
            Disconnected,
            Blocked,
            InProgress
        }

        public GluiList_ReUseItems ItemList;

        /// <summary>
        /// It starts as Connecting, so the first UpdateCurrentState call that reaches Ready also
        /// closes the loading popup.
        /// </summary>
        private State state = State.Connecting;

        public static Menu_BankController Instance
        {
            get
            {
                return uniqueInstance;
            }
        }

        public static bool Exists { get; private set; }

        /// <summary>
        /// A second instance throws instead of replacing the first, and Exists tracks whether
        /// uniqueInstance is set.
        /// </summary>
        protected virtual void Awake()
        {
            if (uniqueInstance == null)
            {
                uniqueInstance = this;
                Exists = true;
            }
            else if (uniqueInstance != this)
            {
                throw new InvalidOperationException(
                    "Cannot have two instances of a SingletonMonoBehaviour : Menu_BankController.");
            }
        }

        protected virtual void OnDestroy()
        {
            // Only the registered instance clears the slot, so destroying a rejected duplicate
            // leaves the original in place.
            if (uniqueInstance == this)
            {
                Exists = false;
                uniqueInstance = null;
            }
        }

        public override void OnSafeEnable()
        {
            base.OnSafeEnable();

            SingletonSpawningMonoBehaviour<GluIap>.Instance.UpdateProductData();
            // Subscribed on every enable and removed in OnDisable, giving one handler per enable
            // cycle.
            SingletonSpawningMonoBehaviour<GluIap>.Instance.OnStateChange += OnIapStateChange;

            UpdateCurrentState();

            // Show notification that this has been visited
            GWalletHelper.ShowNotification("BANK");

            Singleton<GSPlayHavenManager>.Instance.InvokeEvent(PlayHavenPlacements.OnBankLaunch);
        }

        private void Update()
        {
            // Polls only while Connecting; once initialized, later changes arrive through
            // OnIapStateChange.
            if (state == State.Connecting && SingletonSpawningMonoBehaviour<GluIap>.Instance.Initialized)
            {
                UpdateCurrentState();
            }
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            // Skipped during shutdown or when the purchase singleton no longer exists.
            if (!ApplicationUtilities.HasShutdown && SingletonSpawningMonoBehaviour<GluIap>.Exists)
            {
                SingletonSpawningMonoBehaviour<GluIap>.Instance.OnStateChange -= OnIapStateChange;
            }
        }

        public static void Purchase(string productId)
        {
            if (Exists)
            {
                if (!SingletonSpawningMonoBehaviour<InternetReachability>.Instance.InternetReachable)
                {
                    return;
                }
                
                if (!SingletonSpawningMonoBehaviour<GluIap>.Instance.Plugin.IsTurnedOn())
                {
                    return;
                }

                if (Instance.state == State.Ready && !Popup.IsShowingPopup)
                {
                    // Set before buying, so further taps are ignored until a state-change event
                    // brings UpdateCurrentState back to Ready.
                    Instance.state = State.InProgress;
                    SingletonSpawningMonoBehaviour<GluIap>.Instance.BuyProduct(productId, false);
                }
            }
        }

        public void UpdateCurrentState()
        {
            // Checks run in priority order: not initialized, not available, not turned on, active
            // transaction, and only then Ready.
            if (!SingletonSpawningMonoBehaviour<GluIap>.Instance.Initialized)
            {
                state = State.Connecting;
            }
            else if (!SingletonSpawningMonoBehaviour<GluIap>.Instance.Plugin.IsAvailable())
            {
                state = State.Unavailable;
            }
            else if (!SingletonSpawningMonoBehaviour<GluIap>.Instance.Plugin.IsTurnedOn())
            {
                state = State.Blocked;
            }
            else if (SingletonSpawningMonoBehaviour<GluIap>.Instance.Plugin.GetPurchaseTransactionStatus() == ICInAppPurchase.TRANSACTION_STATE.ACTIVE)
            {
                Debug.Log("Menu_BankController: InProgress");
                if (state != State.InProgress)
                {
                    state = State.InProgress;
                }
            }
            else if (state != State.Ready)
            {
                if (state == State.Connecting)
                {
                    // HACK: find bank loading screen and close it
                    GluiActionSender.SendGluiAction("Popup_Back");
                }

                ItemList.Redraw();

                state = State.Ready;
            }
        }

        /// <summary>
        /// The event's arguments are ignored, and the state is recomputed from the plugin.
        /// </summary>
        private void OnIapStateChange(ICInAppPurchase.TRANSACTION_STATE state, string productID, bool fromVGP)
        {
            UpdateCurrentState();
        }

        public void Get_GluiData(string dataFilterKey, string dataFilterKeySecondary, GluiDataScan_AdditionalParameters additionalParameters, out object[] records)
        {
            const string currency = "HC";
            // Returns every product not marked hidden once purchases are initialized; otherwise it
            // returns an empty array, so the list shows no items.
            if (currency != null && SingletonSpawningMonoBehaviour<GluIap>.Exists)
            {
                if (SingletonSpawningMonoBehaviour<GluIap>.Instance.Initialized)
                {
                    records =
                        SingletonSpawningMonoBehaviour<GluIap>.Instance.Products.FindAll(product => !product.hidden).ToArray();
                    return;
                }
            }

            records = new object[] {};
        }
    }
}
