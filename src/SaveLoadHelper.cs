// Functions to help with SaveLoadObject for locally loaded a save game for this device.
// (NOT cloud game functionality! -- that is ConnectionManager.
public class SaveLoadHelper
{
	public static GripSaveLoad.SaveLoadObject LoadAndValidateLocalSaveDataFromSocialUserID(string socialUserID)
	{
		return LoadAndValidateLocalSaveDataFromSocialUserIDImpl(socialUserID);
	}
	
	public static GripSaveLoad.SaveLoadObject LoadAndValidateLocalSaveData(string filename)
	{
		return LoadAndValidateLocalSaveDataImpl(filename);
	}
	
	public static void GetLoginNameAndPassword(GripSaveLoad.SaveLoadObject saveLoadObject, out string loginName, out string loginPassword)
	{
		loginName = saveLoadObject.GetString(ConnectionManager.MainTableName, ConnectionManager.FieldName_GamespyLoginName);
		// Both values come from the main table; an empty name switches to dynamic credentials.
		loginPassword = saveLoadObject.GetString(ConnectionManager.MainTableName, ConnectionManager.FieldName_GamespyLoginPassword);
		
		// dynamic login crapoli...
		if(string.IsNullOrEmpty(loginName))
		{
			// The password is replaced too, even if one was stored.
			ConnectionManager.Instance.GetDynamicLoginNameAndPassword(out loginName, out loginPassword);
		}
	}
	
	public static void SetLoginNameAndPassword(GripSaveLoad.SaveLoadObject saveLoadObject, string loginName, string loginPassword)
	{
		saveLoadObject.SetString(ConnectionManager.MainTableName, ConnectionManager.FieldName_GamespyLoginName, loginName);
		saveLoadObject.SetString(ConnectionManager.MainTableName, ConnectionManager.FieldName_GamespyLoginPassword, loginPassword);
	}
	
	// NOTE - try not to do this!!  Unless there really is a login issue...
	// so, get them and then set them is equivelent in behavior to not setting them.
	public static void DoDynamicLogin(GripSaveLoad.SaveLoadObject saveLoadObject)
	{
		string loginName, loginPassword;
		GetLoginNameAndPassword(saveLoadObject, out loginName, out loginPassword);
		// Writing back persists dynamic credentials; stored ones are just rewritten unchanged.
		SetLoginNameAndPassword(saveLoadObject, loginName, loginPassword);
		
		ConnectionManager.Instance.DynamicLogin(loginName, loginPassword);
	}
	
	
	private static GripSaveLoad.SaveLoadObject LoadAndValidateLocalSaveDataFromSocialUserIDImpl(string socialUserID)
	{
		// One local file per social user ID.
		var filename = GripSaveLoad.CreateFilename(socialUserID);
		UnityEngine.Debug.Log("SaveLoadHelper: Load. SocialUserID: " + socialUserID + "  filename:" + filename);
		
		return LoadAndValidateLocalSaveData(filename);
	}
	
	
	// NOTE - this can take as long as 800ms to load the file (due to the cleanup algorithm I wrote).
	private static GripSaveLoad.SaveLoadObject LoadAndValidateLocalSaveDataImpl(string filename)
	{
		// we need this to already be configured...
		
		
		var ret = new GripSaveLoad.SaveLoadObject();
		ret.Load(filename);
		
		// Must run before the version and device ID are stamped below, or the check would compare
		// the file with itself and always pass.
		DoExtraSaveLoadValidation(ret);
		
		
		var td = new GripSaveLoad.TableDescriptor(ConnectionManager.MainTableName, ConnectionManager.GetDefaultGripFields());
		
		
		ret.SetTableDescriptors(td);
		
		// Ensure that the save version is up to date in the main table!
		var gf = new GripField(ConnectionManager.FieldName_SaveVersion, GripField.GripFieldType.Int, GeneralConfig.SaveLoadVersion);
		// Stamped so the next load on this build passes the version check.
		ret.UpdateSingleRecord(ConnectionManager.MainTableName, new GripField[]{gf});
		
		
		
		// Note - we need to always guarantee the latest info is stored here, for cloud save...
		var deviceIDGF = ConnectionManager.MakeDefaultMainTableField(ConnectionManager.FieldNamesEnum.EFieldName_DeviceID);
		deviceIDGF.mString = ConnectionManager.GetUniqueDeviceID();
		var deviceNameGF = ConnectionManager.MakeDefaultMainTableField(ConnectionManager.FieldNamesEnum.EFieldName_DeviceName);
		deviceNameGF.mString = UnityEngine.SystemInfo.deviceName;
		
		// Refreshed on every load; the same file loaded on another device then fails the device
		// check and is wiped.
		ret.UpdateSingleRecord(ConnectionManager.MainTableName, new GripField[]{deviceIDGF, deviceNameGF});
		
		
		return ret;
	}
	
	
	private static void DoExtraSaveLoadValidation(GripSaveLoad.SaveLoadObject saveLoadObject)
	{
		// A missing main table or missing field passes, so a new or empty file is kept.
		var validatedSaveLoad = true;
		
		
		// first - check for "Out must be updated" code.
		if(saveLoadObject.TableExists(ConnectionManager.MainTableName))
		{
			var gf = saveLoadObject.GetSingleRecord_Field(ConnectionManager.MainTableName, ConnectionManager.FieldName_SaveVersion);
			if(gf != null)
			{
				if(gf.mInt != GeneralConfig.SaveLoadVersion)
				{
					UnityEngine.Debug.Log("!Out of date version for save file, starting new save. expected:" + GeneralConfig.SaveLoadVersion + " found:" + gf.mInt);
					validatedSaveLoad = false;
				}
			}
		}
		

		
		// next - check for 'devices don't match' code!
		if(validatedSaveLoad)
		{
			var gf = saveLoadObject.GetSingleRecord_Field(ConnectionManager.MainTableName, ConnectionManager.FieldName_DeviceID);
			if(gf != null)
			{
				if(gf.mString != ConnectionManager.GetUniqueDeviceID())
				{
					UnityEngine.Debug.LogError("Device Id from save file doesn't match actual device id!!  YOU CHEATER!!!");
					
					validatedSaveLoad = false;
				}
			}
		}
		
		if(!validatedSaveLoad)
		{
			// Data is wiped, but the caller still gets the object, which then gets descriptors,
			// version and device ID as a fresh save.
			saveLoadObject.Clear();
		}
	}
}
