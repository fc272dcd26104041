/*
 * Sets the static ShowingLevelUp flag while this popup is enabled, but only when the combat
 * context manager exists and asks for the campaign-completed popup; disabling always clears the
 * flag.
 */
namespace MobsterShootout.UI
{
	public class Popup_CongratulationsController : UnityEngine.MonoBehaviour
	{
		public static bool ShowingLevelUp
		{
			get;
			private set;
		}

		private void OnEnable()
		{
			if (!Singleton<CombatContextManager>.Exists || !Singleton<CombatContextManager>.Instance.ShowCampaignCompletedPopup)
			{
				return;
			}
			Popup_CongratulationsController.ShowingLevelUp = true;
		}

		private void OnDisable()
		{
			Popup_CongratulationsController.ShowingLevelUp = false;
		}
	}
}
