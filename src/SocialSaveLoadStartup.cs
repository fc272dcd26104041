using System.Collections;
using MobsterShootout.UI;
using UnityEngine;

/// <summary>
/// Starts the cloud side of the save once the boot has loaded the local save and opened the menu, and a social player
/// is signed in: signs in to the cloud with the save's login, runs SaveLoadConflictManager, asks its two questions with
/// the generic popup (link this save to the player, once; play the other save of the player found in the cloud, or this
/// one), and puts the chosen save in place. Pushes to the cloud are on from then.
/// </summary>
public class SocialSaveLoadStartup : MonoBehaviour
{
	private IEnumerator Start()
	{
		string socialUserID = Zenmetor.Plugins.ASocial.PlayGameServices.PlayerId;
		if (string.IsNullOrEmpty(socialUserID))
		{
			yield break;
		}
		// The questions wait for the boot's loading screen to open onto the menus (not a new save's first fight) and for no screen to hold the input (the map intro); they then hold it, so no menu change closes them unanswered.
		while (GripSaveLoad.DefaultSaveLoadObject == null || !SaveData.Instance.DidFirstPull || (SingletonMonoBehaviour<LoadingScreen>.Exists && SingletonMonoBehaviour<LoadingScreen>.Instance.gameObject.activeSelf) || GameSpecificUtils.IsCurrentlyInShootout() || !SingletonMonoBehaviour<InputManager>.Instance.Reaches(null))
		{
			yield return null;
		}
		GripSaveLoad.SaveLoadObject saveLoadObject = GripSaveLoad.DefaultSaveLoadObject;
		SaveLoadHelper.DoDynamicLogin(saveLoadObject);
		SaveLoadConflictManager manager = SaveLoadConflictManager.Instance;
		manager.DoSocialBasedSaveLoadInitialization(new SaveLoadConflictManager.Init { socialUserID = socialUserID, saveLoadObject = saveLoadObject });
		bool askedLink = false;
		bool askedChoice = false;
		while (!manager.IsDone)
		{
			if (!askedLink && manager.ShouldAskOneTimeLinkToSocialAccountQuestion)
			{
				askedLink = true;
				Popup.Show(StringUtils.GetStringFromStringRef("LocalizedStrings.CloudSave_Link_Header"), StringUtils.GetStringFromStringRef("LocalizedStrings.CloudSave_Link_Text"), Popup.ButtonOptions.YesNo,
					result => manager.Set_LinkToSocialAccount(result == Popup.PopupResult.Yes), false, Popup.SoundTypeEnum.None, true);
			}
			if (!askedChoice && manager.OtherMainTableRecord != null)
			{
				askedChoice = true;
				Popup.Show(StringUtils.GetStringFromStringRef("LocalizedStrings.CloudSave_Conflict_Header"), string.Format(StringUtils.GetStringFromStringRef("LocalizedStrings.CloudSave_Conflict_Text"), manager.OtherMainTableRecord.DeviceName), Popup.ButtonOptions.YesNo,
					result => manager.ChooseSaveGame(result == Popup.PopupResult.Yes ? ConnectionManager.EChoice.Other : ConnectionManager.EChoice.Ours), false, Popup.SoundTypeEnum.None, true);
			}
			yield return null;
		}
		if (manager.OtherSaveLoadObject != null)
		{
			// The other save takes this device's ID and this save's file, so the next boot's check keeps it.
			string filename = GripSaveLoad.CreateFilename(socialUserID);
			GripField deviceID = ConnectionManager.MakeDefaultMainTableField(ConnectionManager.FieldNamesEnum.EFieldName_DeviceID);
			deviceID.mString = ConnectionManager.GetUniqueDeviceID();
			manager.OtherSaveLoadObject.UpdateSingleRecord(ConnectionManager.MainTableName, new GripField[] { deviceID });
			manager.OtherSaveLoadObject.Save(filename);
			manager.OtherSaveLoadObject.Load(filename);
			GripSaveLoad.DefaultSaveLoadObject = manager.OtherSaveLoadObject;
			SaveData.Pull();
			// The tutorial started on the save that was dropped: it starts again on the one kept.
			SingletonSpawningMonoBehaviour<TutorialManager>.Instance.SetCurrentActiveBranch(null);
			SingletonSpawningMonoBehaviour<TutorialManager>.Instance.Popup.Hide();
			// The inventory button follows the kept save: the tutorial locks it again if that save has yet to open it.
			MobsterShootout.UI.BottomPersistentMenuController.SetInventoryDisabled(false);
			SingletonSpawningMonoBehaviour<TutorialManager>.Instance.ReInit();
		}
		if (SingletonMonoBehaviour<GripSaveLoad_AutoSaver>.Exists)
		{
			SingletonMonoBehaviour<GripSaveLoad_AutoSaver>.Instance.AlsoSaveToCloud = true;
		}
	}
}
