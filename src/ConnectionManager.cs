using System;
using System.IO;
using Gamespy.CloudStorage;
using Gamespy.Common;
using GripNetwork;
using UnityEngine;

/// <summary>
/// The cloud side of the save: the main table of the save (its fields and their defaults), the device's identity
/// and the login that the cloud save uses. A save linked to a social player is kept in the cloud file named as that
/// player's local save file; a check of a save for that player finds another save there when one under another login
/// is there, and the player's choice takes the other save (and its login) or keeps this one (which then goes up over it).
/// </summary>
public class ConnectionManager : Singleton<ConnectionManager>
{
	public enum FieldNamesEnum
	{
		EFieldName_SaveVersion,
		EFieldName_DeviceID,
		EFieldName_DeviceName,
		EFieldName_GamespyLoginName,
		EFieldName_GamespyLoginPassword,
		EFieldName_GameCenterID
	}

	public const string MainTableName = "MainTable";
	public const string FieldName_SaveVersion = "SaveVersion";
	public const string FieldName_DeviceID = "DeviceID";
	public const string FieldName_DeviceName = "DeviceName";
	public const string FieldName_GamespyLoginName = "GamespyLoginName";
	public const string FieldName_GamespyLoginPassword = "GamespyLoginPassword";
	public const string FieldName_GameCenterID = "GameCenterID";

	public string loginName;
	public string loginPassword;

	public bool IsDoingCloudPush { get; private set; }

	public static GripField MakeDefaultMainTableField(FieldNamesEnum field)
	{
		switch (field)
		{
			case FieldNamesEnum.EFieldName_SaveVersion:
				return new GripField(FieldName_SaveVersion, GripField.GripFieldType.Int, 0);
			case FieldNamesEnum.EFieldName_DeviceID:
				return new GripField(FieldName_DeviceID, GripField.GripFieldType.UnicodeString, string.Empty);
			case FieldNamesEnum.EFieldName_DeviceName:
				return new GripField(FieldName_DeviceName, GripField.GripFieldType.UnicodeString, string.Empty);
			case FieldNamesEnum.EFieldName_GamespyLoginName:
				return new GripField(FieldName_GamespyLoginName, GripField.GripFieldType.UnicodeString, string.Empty);
			case FieldNamesEnum.EFieldName_GamespyLoginPassword:
				return new GripField(FieldName_GamespyLoginPassword, GripField.GripFieldType.UnicodeString, string.Empty);
			default:
				return new GripField(FieldName_GameCenterID, GripField.GripFieldType.UnicodeString, string.Empty);
		}
	}

	public static GripField[] GetDefaultGripFields()
	{
		var fields = new GripField[Enum.GetValues(typeof(FieldNamesEnum)).Length];
		for (int i = 0; i < fields.Length; i++)
		{
			fields[i] = MakeDefaultMainTableField((FieldNamesEnum)i);
		}
		return fields;
	}

	public static string GetUniqueDeviceID()
	{
		return UnityEngine.SystemInfo.deviceUniqueIdentifier;
	}

	/// <summary>
	/// Credentials made on the device when the save holds none: a new account, its name and password random.
	/// </summary>
	public void GetDynamicLoginNameAndPassword(out string loginName, out string loginPassword)
	{
		loginName = Guid.NewGuid().ToString("N");
		loginPassword = Guid.NewGuid().ToString("N");
	}

	/// <summary>Signs in to the cloud with these credentials (a new name makes a new account).</summary>
	public void DynamicLogin(string loginName, string loginPassword)
	{
		this.loginName = loginName;
		this.loginPassword = loginPassword;
		GameSpyAccountManager.LogIn(loginName, loginPassword);
	}

	/// <summary>The main table of a save, as the conflict choice shows it.</summary>
	public class Record : SakeRecordObject
	{
		public int SaveVersion;
		public string DeviceID;
		public string DeviceName;
		public string GamespyLoginName;
		public string GamespyLoginPassword;
		public string GameCenterID;

		protected override void OnSerialize()
		{
			Serialize(ref SaveVersion, FieldName_SaveVersion);
			Serialize(ref DeviceID, FieldName_DeviceID);
			Serialize(ref DeviceName, FieldName_DeviceName);
			Serialize(ref GamespyLoginName, FieldName_GamespyLoginName);
			Serialize(ref GamespyLoginPassword, FieldName_GamespyLoginPassword);
			Serialize(ref GameCenterID, FieldName_GameCenterID);
		}
	}

	public enum EChoice
	{
		Ours,
		Other
	}

	private CloudFile download;

	public bool RequireSocialUserIDToUploadToCloud { get; set; }

	public string SocialUserID { get; set; }

	public bool IsCheckingForOtherSaveGames { get; private set; }

	public Record RecordOfOtherSaveGame { get; private set; }

	public GripSaveLoad.SaveLoadObject OtherSaveLoadObject { get; private set; }

	public bool HaveNewLoginCredentials { get; private set; }

	/// <summary>Polls the check's download; true once the check, or the choice after it, has ended.</summary>
	public bool IsDone
	{
		get
		{
			if (download != null && download.Download() == RequestState.Complete)
			{
				if (download.Result == Gamespy.Common.Result.CloudSpecificSuccess)
				{
					var saveLoadObject = FromBytes(download.Data);
					var record = new Record();
					record.SetFromGripFields(saveLoadObject.GetSingleRecord(MainTableName) ?? new GripField[0]);
					// A cloud save under this save's own login is its own copy, not another save.
					if (record.GamespyLoginName != loginName)
					{
						OtherSaveLoadObject = saveLoadObject;
						RecordOfOtherSaveGame = record;
					}
				}
				download = null;
			}
			return IsCheckingForOtherSaveGames && download == null && RecordOfOtherSaveGame == null;
		}
	}

	/// <summary>
	/// Only the first check of a save looks in the cloud: a save found there then is another save of the player.
	/// </summary>
	public void CheckForOtherSaveGames(string socialUserID, bool firstTimeCheck)
	{
		IsCheckingForOtherSaveGames = true;
		if (firstTimeCheck && GripNetwork.GripNetwork.Ready)
		{
			download = new CloudFile(GameSpyAccountManager.SecurityToken, GripSaveLoad.CreateFilename(socialUserID));
		}
	}

	/// <summary>Other: the other save comes down with its login. Ours: this save keeps its login and goes up later.</summary>
	public void ChooseSaveGame(EChoice choice)
	{
		if (choice == EChoice.Other)
		{
			DynamicLogin(RecordOfOtherSaveGame.GamespyLoginName, RecordOfOtherSaveGame.GamespyLoginPassword);
		}
		else
		{
			OtherSaveLoadObject = null;
			HaveNewLoginCredentials = loginName != null;
		}
		RecordOfOtherSaveGame = null;
	}

	/// <summary>Ends a check; keepSocialUserID keeps the link that lets pushes go up.</summary>
	public void Reset(bool keepSocialUserID)
	{
		IsCheckingForOtherSaveGames = false;
		download = null;
		RecordOfOtherSaveGame = null;
		OtherSaveLoadObject = null;
		HaveNewLoginCredentials = false;
		if (!keepSocialUserID)
		{
			SocialUserID = null;
		}
	}

	/// <summary>
	/// Sends the save up to the linked player's cloud file; nothing goes up during a check, nor without a linked
	/// player when one is required.
	/// </summary>
	public void DoCloudPush(GripSaveLoad.SaveLoadObject saveLoadObject, bool force)
	{
		if (IsCheckingForOtherSaveGames || (RequireSocialUserIDToUploadToCloud && string.IsNullOrEmpty(SocialUserID)))
		{
			return;
		}
		IsDoingCloudPush = true;
		var updater = new GameObject("GripNetwork_UpdateFile").AddComponent<GripNetwork_UpdateFile>();
		updater.UpdateFile(GripSaveLoad.CreateFilename(SocialUserID), ToBytes(saveLoadObject), result => IsDoingCloudPush = false);
	}

	private static byte[] ToBytes(GripSaveLoad.SaveLoadObject saveLoadObject)
	{
		string file = Path.Combine(Application.temporaryCachePath, "cloud_push.sav");
		bool dirty = saveLoadObject.IsDirty;
		saveLoadObject.Save(file);
		if (dirty)
		{
			saveLoadObject.SetAllDirty();
		}
		return File.ReadAllBytes(file);
	}

	private static GripSaveLoad.SaveLoadObject FromBytes(byte[] data)
	{
		string file = Path.Combine(Application.temporaryCachePath, "cloud_download.sav");
		Directory.CreateDirectory(Application.temporaryCachePath);
		File.WriteAllBytes(file, data);
		var saveLoadObject = new GripSaveLoad.SaveLoadObject();
		saveLoadObject.Load(file);
		return saveLoadObject;
	}
}
