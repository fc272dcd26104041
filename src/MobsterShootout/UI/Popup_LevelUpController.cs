/*
 * Each time the popup is enabled, it shows one queued player level-up. It dequeues the oldest
 * pending entry, writes its level and HC and SC rewards into the labels, and raises a level-up
 * event. The static ShowingLevelUp flag stays true from then until the popup is disabled.
 */
using System;
using UnityEngine;
using PlayerPrefs = MobileAppPlayerPrefs;


namespace MobsterShootout.UI
{
	public class Popup_LevelUpController : MonoBehaviour
	{
		public GluiText LevelText;
		public GluiText HCRewardText;
		public GluiText SCRewardText;

		private void OnEnable()
		{
			// With an empty queue the labels keep their old text and the flag is not set.
			if (SaveData.Instance.playerSave.PlayerLevel.PendingLevelUps.Count < 1)
				return;
			
			ShowingLevelUp = true;
			
			// only one pending level up is needed at the time we are called
			PlayerLevelContainer.PendingLevelUpInfo pendingLevelUpInfo = SaveData.Instance.playerSave.PlayerLevel.PendingLevelUps.Dequeue();

			LevelText.Text = string.Format("{0}", pendingLevelUpInfo.Level);
			HCRewardText.Text = string.Format("{0}", pendingLevelUpInfo.HCReward);
			SCRewardText.Text = string.Format("{0}", pendingLevelUpInfo.SCReward);
			SingletonMonoBehaviour<GameEventBroker>.Instance.OnEvent(this, new OnShowLevelUpPopupEventData());
		}

		public static bool ShowingLevelUp
		{
			get;
			private set;
		}

		private void OnDisable()
		{
			ShowingLevelUp = false;
		}
	}
}
