/*
 * Handles two buttons on a free-currency popup: one plays a rewarded ad video, the other calls an
 * advertising plugin's free-credits launcher. Neither does anything while the internet is
 * unreachable, and each closes the popup after starting. For the video, HandleAction installs
 * callbacks that pause music on start and resume it on finish. A successful reward adds the amount
 * as hard currency, saves once a save pull is done, and shows an awards popup with that amount.
 */
using UnityEngine;
namespace MobsterShootout.UI
{
	public class Popup_AdColonyController : SingletonMonoBehaviour<Popup_AdColonyController>, IGluiActionHandler
	{
		public const string ActionToOpen = "Popup_AdColony";

		public const string ActionToClose = "Popup_Back";

		public GluiStandardButtonContainer TapJoyButton;

		public GluiStandardButtonContainer AdColonyButton;

		private void OnEnable()
		{
		}

		private void OnDisable()
		{
		}

		private void OnVideoStarted()
		{
			SingletonSpawningMonoBehaviour<UMusicManager>.Instance.Pause();
		}

		private void OnVideoFinished()
		{
			SingletonSpawningMonoBehaviour<UMusicManager>.Instance.Resume();
		}

		private void OnV4VCResult(bool success, string name, int amount)
		{
			if (success)
			{
				SaveData.Instance.ModifyHardCurrency(amount, "CREDIT_AD_COLONY_AWARD", "Ad Colony", string.Empty);
				// Saves only when the autosaver exists and the first save pull is done.
				if (SingletonMonoBehaviour<GripSaveLoad_AutoSaver>.Exists && SaveData.Instance.DidFirstPull)
				{
					SingletonMonoBehaviour<GripSaveLoad_AutoSaver>.Instance.Save();
				}
				SingletonMonoBehaviour<Popup_RepeatableBase<Popup_AwardsController.AwardParams>>.Instance.ShowItem(new Popup_AwardsController.AwardParams
				{
					AwardType = Popup_AwardsController.AwardTypeEnum.HC,
					AwardAmount = amount
				});
			}
		}

		public bool HandleAction(string action, GameObject sender, object data)
		{
			if (action == this.AdColonyButton.FirstOnReleaseAction)
			{
				// Returning true while offline consumes the tap without any effect, and the popup
				// stays open.
				if (!SingletonSpawningMonoBehaviour<InternetReachability>.Instance.InternetReachable)
				{
					return true;
				}
				// Callbacks are assigned just before the video is shown, replacing any set
				// earlier.
				AdColony.OnVideoStarted = new AdColony.VideoStartedDelegate(this.OnVideoStarted);
				AdColony.OnVideoFinished = new AdColony.VideoFinishedDelegate(this.OnVideoFinished);
				AdColony.OnV4VCResult = new AdColony.V4VCResultDelegate(this.OnV4VCResult);
				AdColony.ShowV4VC(false);
				GluiActionSender.SendGluiAction("Popup_Back", base.gameObject, null);
				return true;
			}
			else
			{
				if (action == this.TapJoyButton.FirstOnReleaseAction)
				{
					if (!SingletonSpawningMonoBehaviour<InternetReachability>.Instance.InternetReachable)
					{
						return true;
					}
					Zenmetor.Plugins.AAds.Advertising.LaunchGetFreeCredits();
					GluiActionSender.SendGluiAction("Popup_Back", base.gameObject, null);
					return true;
				}
				return false;
			}
		}
	}
}
