/// <summary>
/// Popup opened by a UI action while an update downloads; while enabled it is reachable through the
/// static Instance, and it starts its text at the localized download message formatted with 0 and
/// 100 and its meter at zero.
/// </summary>
public class Popup_DynamicUpdate : UnityEngine.MonoBehaviour
{
	public GluiText UpdateText;

	public ProgressBarEaser UpdateMeter;

	public static Popup_DynamicUpdate Instance;

	public static void Show()
	{
		GluiActionSender.SendGluiAction("Popup_DynamicUpdate", null, null);
	}

	private void OnEnable()
	{
		Popup_DynamicUpdate.Instance = this;
		if (this.UpdateText != null)
		{
			this.UpdateText.Text = string.Format(GluiCore.FindString("Loading_Download_Update"), 0, 100);
		}
		if (this.UpdateMeter != null)
		{
			this.UpdateMeter.JumpTo(0f);
		}
	}

	private void OnDisable()
	{
		Popup_DynamicUpdate.Instance = null;
	}

	public void Close()
	{
		GluiActionSender.SendGluiAction("Popup_Back", null, null);
	}
}
