using UnityEngine;

public class SandboxInit : MonoBehaviour
{
	private void Start()
	{
		// Localization and the data bundle are loaded before the menu action, because menu code
		// reads data records.
		LocalizationSettings.LoadLocalizationSettings(false);
		DataBundleRuntime.Initialize();

		// send request to start out in menu.
		GluiActionSender.SendGluiAction("Menu_Main", gameObject, null);
	}

}
