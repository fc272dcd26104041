/// <summary>
/// Popup opened by a UI action while updates are checked; while enabled it is reachable through the
/// static Instance, and it starts its text at the localized check message formatted with 0 and 100
/// and its meter at zero.
/// </summary>
public class Popup_CheckingForUpdates : UnityEngine.MonoBehaviour
{
	public GluiText UpdateText;

	public ProgressBarEaser UpdateMeter;

	public static Popup_CheckingForUpdates Instance;

	public static void Show()
	{
		GluiActionSender.SendGluiAction("Popup_CheckingForUpdates", null, null);
	}

	private void OnEnable()
	{
		Popup_CheckingForUpdates.Instance = this;
		if (this.UpdateText != null)
		{
			this.UpdateText.Text = string.Format(GluiCore.FindString("Loading_Checking_Update"), 0, 100);
		}
		if (this.UpdateMeter != null)
		{
			this.UpdateMeter.JumpTo(0f);
		}
	}

	private void OnDisable()
	{
		Popup_CheckingForUpdates.Instance = null;
	}

	public void Close()
	{
		GluiActionSender.SendGluiAction("Popup_Back", null, null);
	}
}
