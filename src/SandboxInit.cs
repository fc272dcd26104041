using System.Collections;
using UnityEngine;

public class SandboxInit : MonoBehaviour
{
	private IEnumerator Start()
	{
		// Localization and the data bundle are loaded before the menu action, because menu code
		// reads data records.
		LocalizationSettings.LoadLocalizationSettings(false);

		// The update comes first: it may bring new bundles, which the scene bundles are then loaded from.
		IEnumerator e = FindObjectOfType<UpdateHandler>().TryToUpdate();
		while (e.MoveNext()) { yield return e.Current; }
		e = SceneBundleLoader.LoadBundles();
		while (e.MoveNext()) { yield return e.Current; }
		DataBundleRuntime.Initialize();
		// The signed-in player's local save is loaded after the data, since a new save takes its starting items from it.
		GripSaveLoad.DefaultSaveLoadObject = SaveLoadHelper.LoadAndValidateLocalSaveDataFromSocialUserID(Zenmetor.Plugins.ASocial.PlayGameServices.PlayerId);
		SaveData.Pull();
		new GameObject("GripSaveLoad_AutoSaver").AddComponent<GripSaveLoad_AutoSaver>().SaveLoadObject = () => GripSaveLoad.DefaultSaveLoadObject;
		SingletonSpawningMonoBehaviour<TutorialManager>.Instance.Init();
		PlayHavenEvents.OnGameStart();
		SingletonMonoBehaviour<GlobalGamestateManager>.Instance.Initialize();
		SingletonSpawningMonoBehaviour<EnergyManager>.Instance.ForceUpdate();
		MobsterShootout.UI.BottomPersistentMenuController.SetMenuGroupKey((DataBundleRecordKey)"PersistentMenuGroups.Main");
		// A frame for the loading screen to boot, covering the screen while the menu comes up under it.
		yield return null;

		// send request to start out in menu.
		GluiActionSender.SendGluiAction("Menu_Main", gameObject, null);

		// The menu is up under the loading screen, which now opens onto it (unless a tutorial step forced a fight's load, which opens it).
		if (!SingletonMonoBehaviour<MobsterShootout.UI.LoadingScreen>.Instance.LoadInProgress)
		{
			SingletonMonoBehaviour<MobsterShootout.UI.LoadingScreen>.Instance.OnLoadedAllLevelResources();
		}
	}

}
