/*
 * Sells a full energy refill for hard currency. Once the first save pull is done, Update refreshes
 * every frame both the countdown to the next regenerated energy point and the refill price. The
 * price is the missing energy times a designer variable, rounded up, and when it drops to zero the
 * popup closes itself. ShowNeedEnergy opens the popup from elsewhere through a GLUI action.
 */
using System;
using UnityEngine;

namespace MobsterShootout.UI
{
	/// <summary>
	/// UI Logic for the "Need More Energy" page, which prompts the user to buy more energy.
	/// </summary>
	public class Popup_NeedMoreEnergyController : MonoBehaviour, IGluiActionHandler
	{
		public const string ActionToOpen = "Popup_NeedEnergy";
		public const string ActionToClose = "Popup_Top";
		public GluiText BodyText;
		public GluiText BuyEnergyHCCostText;
		public GluiStandardButtonContainer BuyEnergyButton;
		public GameObject MoreGamesBadgeObject;
		public GluiText MoreGamesText;
		
		private int neededAmount = 0;
		private bool registeredForPlayhavenClose = false;


		#region Gameplay Methods
		void OnEnable()
		{
			UpdateData();
			UpdateMoreGamesBadge();
		}
		
		private void UpdateData()
		{
			// Nothing is drawn before the first save pull completes.
			if (!SaveData.Instance.DidFirstPull)
				return;

			UpdateBodyText();
			UpdateEnergyCostText();
		}

		private void Update()
		{
			UpdateData();
		}

		/// <summary>
		/// Shows the time until the next energy point: the interval is one over the refill rate,
		/// minus the seconds since the last regen update. For example, a rate of 1/300 per second
		/// with 120 seconds passed leaves 180. A rate of zero or less returns first, which keeps
		/// the division away from zero.
		/// </summary>
		private void UpdateBodyText()
		{
			// Needs to happen first for state to make sense
			if(EnergyManager.EnergyRefillRatePerSecond <= 0)
				return;
			
			// If all timers are invalid, display the ERROR_TIMER string
			if(ServerTime.GetCurrentUTCTime() == DateTime.MinValue)
			{
				BodyText.Text = StringUtils.GetStringFromStringTag("timer_error_2");
			}
			else
			{
				float interval = 1.0f / EnergyManager.EnergyRefillRatePerSecond;
				float timePassed = (float)(ServerTime.GetCurrentUTCTime() - SaveData.Instance.LastEnergyRegenUpdateTime).TotalSeconds;
				float timeLeft = interval - timePassed;
				TimeSpan timeSpan = TimeSpan.FromSeconds(timeLeft);
				
				// A countdown at or past zero makes the energy manager update.
				if(timeSpan.TotalSeconds <= 0)
				{
					SingletonSpawningMonoBehaviour<EnergyManager>.Instance.ForceUpdate();
				}
				
				string timerText = UIUtilities.FormatTimeSpan(timeSpan);
				BodyText.Text = string.Format(StringUtils.GetStringFromStringRef("LocalizedStrings.Energy_available"), timerText);
			}
		}

		/// <summary>
		/// A positive price is shown. Zero or less, as when energy is at MaxEnergy, closes the
		/// popup through ActionToClose; since this runs every frame, the popup closes itself as
		/// soon as energy is full.
		/// </summary>
		private void UpdateEnergyCostText()
		{
			int cost = GetEnergyRefillCost();
			if(cost > 0) 
				BuyEnergyHCCostText.Text = string.Format("<IMG=HC_Icon>{0}", cost);
			else
				GluiActionSender.SendGluiAction(ActionToClose, gameObject, null);
		}
		
		private int GetEnergyRefillCost()
		{
            float energyCost = SingletonSpawningMonoBehaviour<DesignerVariables>.Instance.GetVariable<float>("EnergyRefillCostHC", 0.025f, true);
			// Rounded up, so with the 0.025 default, 80 missing energy costs 2 HC and 1 missing
			// still costs 1.
			return Mathf.CeilToInt(energyCost * (SaveData.Instance.MaxEnergy - SaveData.Instance.Energy));
		}
		
		/// <summary>
		/// Logs the analytics event and opens the popup with no sender.
		/// </summary>
		public static void ShowNeedEnergy()
		{
			AnalyticsEvents.LogNeedMoreEnergy();
			GluiActionSender.SendGluiAction(ActionToOpen, null, null);
		}
		
		#endregion
		
		#region IGluiActionHandler implementation
		public bool HandleAction(string action, GameObject sender, object data)
		{
			// Every action is refused while the refill price is zero or less.
			if (GetEnergyRefillCost() <= 0)
				return false;
			
			if (action == BuyEnergyButton.FirstOnReleaseAction)
			{
				int refillCost = GetEnergyRefillCost();
				if (refillCost > SaveData.Instance.HardCurrency)
				{
					Popup_NeedMoreMoneyController.ShowNeedCurrency(Popup_NeedMoreMoneyController.CurrencyType.HC, refillCost);
				}
				else
				{
					// Energy is set to MaxEnergy before the HC debit, and the popup closes right
					// after.
					SaveData.Instance.Energy = SaveData.Instance.MaxEnergy;
					SaveData.Instance.ModifyHardCurrency(-refillCost, "DEBIT_IN_APP_PURCHASE", "ENERGY_REFILL", string.Empty);
					GluiActionSender.SendGluiAction(ActionToClose, gameObject, null);
				}
				return true;
			}
			return false;
		}
		#endregion
        
        /// <summary>
        /// notificationText is always null here, so SetMoreGamesBadge hides the badge and clears
        /// its text.
        /// </summary>
        private void UpdateMoreGamesBadge()
		{
			string notificationText = null;

			SetMoreGamesBadge(notificationText);
		}
        
        private void SetMoreGamesBadge(string notificationText)
		{
			// Does nothing unless both the badge object and its label are assigned.
			if (MoreGamesBadgeObject != null && MoreGamesText != null)
			{
				if (string.IsNullOrEmpty(notificationText))
				{
					MoreGamesBadgeObject.SetActive(false);
					MoreGamesText.Text = null;
				}
				else
				{
					MoreGamesBadgeObject.SetActive(true);
					MoreGamesText.Text = notificationText;
				}
			}
		}
        
        // Playhaven callbacks
        private void OnPlayhavenDismiss(string placement)
        {
            UpdateMoreGamesBadge();
        }
        
        
        private void OnPlayhavenBadgeUpdate(int requestId, string badge)
        {
            UpdateMoreGamesBadge();
        }
	}
}
