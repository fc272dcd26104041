using UnityEngine;
using System;

// does for a GripSaveLoad.SaveLoadObject what AutoSaver.cs does
// for last.sav only.



public class GripSaveLoad_AutoSaver : SingletonMonoBehaviour<GripSaveLoad_AutoSaver>
{
	public System.Func<GripSaveLoad.SaveLoadObject> SaveLoadObject;
	
	public string Filename;
	public bool AlsoSaveToCloud;
	
	private float lastSaveTime = 0f;
	public float SaveInterval = 5f;
	
	public bool AutoSaveEnabled = true;
	
	public bool DestroyedSaveViaClearCheat = false;

	private void Awake()
	{
		base.Awake();
		DontDestroyOnLoad( gameObject );
		
		
		DestroyedSaveViaClearCheat = false;
	}
	
	private void Update()
	{
		if(AutoSaveEnabled == false || DestroyedSaveViaClearCheat == true)
			return;
		
		// lastSaveTime only moves when a dirty object is written, so a clean object is checked
		// every frame until it changes; realtimeSinceStartup ignores timeScale and pauses.
		if(Time.realtimeSinceStartup - lastSaveTime < SaveInterval)
			return;
		
		Save();
		
	}
	
	// can return false if there was valid reason not to save.
	// this is useful for things like async saving, we want to avoid
	// doing operations that might conflict.
	public bool Save()
	{
		// After DestroySaveFile the flag blocks every later save, so in-memory progress never
		// overwrites the file; Awake resets it.
		if(DestroyedSaveViaClearCheat == true)
			return false;
		
		// make sure save/load is active...
		
		if(SaveLoadObject == null)
		{
			return false;
		}
		
		var saveLoadObject = SaveLoadObject();
		
		if(saveLoadObject == null)
		{
			return false;
		}
		
		if(saveLoadObject.IsDirty)
		{
			// doing the local save
			var lastRunTime = DateTime.UtcNow;
			SaveData.Instance.LastRunTime = lastRunTime;
			
			saveLoadObject.Save(Filename);
			
			lastSaveTime = Time.realtimeSinceStartup;
			
			
			// A push already running is not queued; the next dirty save tries again.
			if(AlsoSaveToCloud && GripNetwork.GripNetwork.Ready && !ConnectionManager.Instance.IsDoingCloudPush)
			{
				ConnectionManager.Instance.DoCloudPush(saveLoadObject, true);
			}
			
			return true;
		}
		
		return false;
		
	}
	


	// NOTE - we do this 'clear save' crap because at this time (AM-234)
	// there might be important core things going on elsewhere in the game
	// (leaderboards/matchmaking?), and we don't want to change the 'pre-release' code at this time.
	// So - just use a simple 'wipe the user save and we die hack' for clearing save files from multiuser logins.
	// (and still "keep the game running" until they decide to exit).
	
	// WE DO NOT WANT TO SAVE OVER A LOADED SAKE OBJECT!! ... sure its saved at launch, but really dangerous for cheaters if we do.
	public bool DestroySaveFile()
	{
		// make sure save/load is active...
		
		if(SaveLoadObject == null)
		{
			return false;
		}
		
		var saveLoadObject = SaveLoadObject();
		
		if(saveLoadObject == null)
		{
			return false;
		}
		
		
		// The current object is written once, then the flag stops Update and Save for the rest of
		// the session.
		saveLoadObject.Save(Filename);
		
		lastSaveTime = Time.realtimeSinceStartup;
		
		DestroyedSaveViaClearCheat = true;
		return true;
		
	}
}
