using System;

/// <summary>
/// The cloud side of the save: the main table of the save (its fields and their defaults), the device's identity
/// and the login that the cloud save uses.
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
	/// Credentials made on the device when the save holds none: the device ID as the name and a new random password.
	/// </summary>
	public void GetDynamicLoginNameAndPassword(out string loginName, out string loginPassword)
	{
		loginName = GetUniqueDeviceID();
		loginPassword = Guid.NewGuid().ToString("N");
	}

	public void DynamicLogin(string loginName, string loginPassword)
	{
		this.loginName = loginName;
		this.loginPassword = loginPassword;
	}

	/// <summary>
	/// Only called while GripNetwork.Ready; the cloud save comes with the cloud stand-in.
	/// </summary>
	public void DoCloudPush(GripSaveLoad.SaveLoadObject saveLoadObject, bool force)
	{
		throw new NotSupportedException("no cloud session");
	}
}
