using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Acts as a container for all the comic strips. Handles most of the comic strip
/// interactions.
/// </summary>
public class ComicStripManager : SingletonMonoBehaviour<ComicStripManager>
{

	#region Class Variables

	/// <summary>
	/// Spawn(table, event) maps Environment, Gun and UI to cameras; Code has no camera there, so
	/// such strips spawn only through the overload that takes a Camera.
	/// </summary>
	public enum CameraType
	{
		Environment,
		Gun,
		UI,
		Code
	}

	/// <summary>
	/// Keyed by table name, then by event name. A later load for the same pair replaces the stored
	/// strip.
	/// </summary>
	private Dictionary<string, Dictionary<string, ComicStrip>> mComicStripSets;
	/// <summary>
	/// One entry per LoadAsset call, duplicates included, so ShutdownSet issues one UnloadAsset per
	/// load.
	/// </summary>
	private Dictionary<string, List<string>> mLoadedAssetPaths;
	/// <summary>
	/// Per table, the number of OnBegin events not yet matched by OnEnd, created at 0 with the
	/// table's first loaded strip. An OnEnd at 0 is clamped, so one begin and two ends leave 0, not
	/// -1.
	/// </summary>
	private Dictionary<string, int> mActiveSetCount;

	#endregion Class Variables

	#region Init/Destroy Functions

	protected override void Awake()
	{
		base.Awake();
		
		Initialize();	
	}
	
	/// <summary>
	/// Initializes this instance of the ComicStripManager.
	/// </summary>
	protected void Initialize()
	{		
		mComicStripSets = new Dictionary<string, Dictionary<string, ComicStrip>>();
		mLoadedAssetPaths = new Dictionary<string, List<string>>();
		mActiveSetCount = new Dictionary<string, int>();
		
		// Subscribed only after the dictionaries exist, since OnComicStripEvent reads
		// mActiveSetCount.
		RegisterEvents();
	}

	/// <summary>
	/// Shuts down this instance of ComicStripManager.
	/// </summary>
	public void Shutdown()
	{
		// Unsubscribe before tearing sets down so no event arrives mid-shutdown.
		UnregisterEvents();

		// Shutdown all ComicStrip sets
		foreach (KeyValuePair<string, Dictionary<string, ComicStrip>> kvp in mComicStripSets)
		{
			string tableName = kvp.Key;
			// ShutdownSet only clears inner collections and never removes keys, so enumerating
			// mComicStripSets here stays valid.
			ShutdownSet(tableName);
		}
		
		// Set tables to null. That way they are collected by the garbage collector
		mComicStripSets = null;
		mLoadedAssetPaths = null;
	}

	#endregion Init/Destroy Functions

	#region Pre-Defined Comic Strip Sets

	/// <summary>
	/// Preloads the global comic strips.
	/// </summary>
	public void PreloadGlobalComicStrips()
	{
		// Each call reads the record "Global.<event>"; the strip is stored under the record's
		// Event value, not the name passed here.
		AddToSet("Global", "OnShootoutWin");
		AddToSet("Global", "OnShootoutLose");
		AddToSet("Global", "HideScreen");
		AddToSet("Global", "SkipIntro");
	}
	
	#endregion Pre-Defined Comic Strip Sets

	#region Event/Callback Functions
	
	/// <summary>
	/// Registers the events for the ComicStripManager.
	/// </summary>
	protected void RegisterEvents()
	{
		// Subscribe to the ComicStripManager as need be...
		SingletonMonoBehaviour<GameEventBroker>.Instance.SubscribeForEvent<ComicStripEventData>(OnComicStripEvent);
	}

	/// <summary>
	/// Unregisters the events for the ComicStripManager.
	/// </summary>
	protected void UnregisterEvents()
	{
		// Unsubscribing is skipped when no broker exists.
		if (SingletonMonoBehaviour<GameEventBroker>.Exists == true)
		{
			// Unsubscribe to the ComicStripManager as need be...
			SingletonMonoBehaviour<GameEventBroker>.Instance.UnsubscribeForEvent<ComicStripEventData>(OnComicStripEvent);	
		}
	}
	
	/// <summary>
	/// Listen for a ComicStripEvent on start/end and keep count
	/// using the dictionary of counters. Make sure we don't go negative. 
	/// </summary>
	/// <param name='sender'>
	/// Sender.
	/// </param>
	/// <param name='eData'>
	/// Data.
	/// </param>
	protected void OnComicStripEvent(object sender, GameEventData eData)
	{
		// This handler is subscribed only for ComicStripEventData; any other payload would throw
		// InvalidCastException here.
		ComicStripEventData comicData = (ComicStripEventData)eData;
		
		// We only care about sets which have been set up before hand.
		if (mActiveSetCount.ContainsKey(comicData.mstrTableName) == false)
		{
			// Events for tables with no loaded strip are ignored and never create a counter.
			return;
		}
		
		// Grab the current value of the counter
		int count = mActiveSetCount[comicData.mstrTableName];
		
		// If this was a begining event for the comic strip, increase the count by 1
		if (comicData.mContext == ComicStripEventData.Context.OnStart)
		{
			// Increase the counter
			count++;
		}
		// If this was an end event, decrement the count by 1
		else if (comicData.mContext == ComicStripEventData.Context.OnEnd)
		{
			// Decrease the counter since this comic strip is dying
			count--;
		}
		
		// Make sure we don't go negative and store the value
		// back in the dictionary
		mActiveSetCount[comicData.mstrTableName] = Mathf.Max(count, 0);
	}
	
	/// <summary>
	/// Determines whether this instance is playing from a particular
	/// set of comic strips.
	/// </summary>
	/// <returns>
	/// <c>true</c> if this instance is playing from a set of comic strips; otherwise, <c>false</c>.
	/// </returns>
	public bool IsPlayingFromASet(string strTableName)
	{
		// If the set doesn't exist, return false
		if (mActiveSetCount.ContainsKey(strTableName) == false)
		{
			return false;
		}
		
		// True while at least one OnBegin has no matching OnEnd.
		if (mActiveSetCount[strTableName] > 0)
		{
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Determines how long a comic strip animation is going to take
	/// to animate.
	/// </summary>
	/// <param name='tableName'>
	/// Table name.
	/// </param>
	/// <param name='eventName'>
	/// Event name.
	/// </param>
	public float GetComicStripAnimationTime(string tableName, string eventName)
	{
		ComicStrip strip = GetComicStripByName(tableName, eventName);
		if ((strip != null) && (strip.IsActive))
		{
			return strip.GetAnimationTime();
		}
		
		// -1 means no strip for the pair or the strip is not active; callers must test for it
		// before using the result as a duration.
		return -1.0f;
	}
	
	/// <summary>
	/// Determines whether this instance is playing from any set of comic strip.
	/// </summary>
	/// <returns>
	/// <c>true</c> if this instance is playing from any set of comic strip; otherwise, <c>false</c>.
	/// </returns>
	public bool IsPlayingFromAnySet()
	{
		// An empty dictionary returns false.
		foreach (KeyValuePair<string, int> set in mActiveSetCount)
		{
			if (set.Value > 0)
			{
				return true;
			}
		}
		
		return false;
	}

	#endregion Event/Callback Functions

	#region Comic Strip Management Functions

	public string AddToSet(DataBundleRecordKey key)
	{
		string strTableName = key.Table;
		string strComicStripEventName = key.Key;

		AddToSet (strTableName, strComicStripEventName);

		// Returns the requested key even when no record or prefab was loaded.
		return key.Key;
	}

	/// <summary>
	/// Adds the specified comic strip to this manager under the specified table name.
	/// The table name is essentially a collection name to group multiple comic strip
	/// effects together.
	/// </summary>
	/// <param name="strTableName">The table name.</param>
	/// <param name="strComicStripEventName">Name of comic strip event.</param>
	public void AddToSet(string strTableName, string strComicStripEventName)
	{
		string strKey = strTableName + "." + strComicStripEventName;
		ComicStripSchema data = DataBundleRuntime.Instance.InitializeRecord<ComicStripSchema>(strKey);
		// The stored event name comes from data.Event, which the schema overload passes on.
		AddToSet(strTableName, data);
	}

	/// <summary>
	/// Allows for a comic strip to be added based off of the passed ComicStripSchema. This is
	/// used for special comic strips, such as weapon based comic strips by the level designer.
	/// </summary>
	/// <param name="strTablename">String table name.</param>
	/// <param name="data">Comic strip data</param>
	public void AddToSet(string strTableName, ComicStripSchema data)
	{
		// Do nothing if null was passed in
		if (data == null)
		{
			return;
		}
		
		// Enemy specific intros get handled differently so see if this one is one of them
		if (data.IsSpecificToEnemy == true)
		{
			// Enemy-specific strips ignore strTableName and are always stored under "Shootout".
			LoadEnemyComicStripPrefab(data.Event, data);
		}
		// Otherwise, just add the comic strip
		else
		{
			LoadComicStripPrefab(data.Event, strTableName, data);
		}
	}

	/// <summary>
	/// Loads the comic strip prefab as per determined by the comic strip data.
	/// </summary>
	/// <param name="data">Comic strip data for determining which prefab needs to be loaded.</param>
	public void LoadComicStripPrefab(string strComicStripEventName, string strTableName, ComicStripSchema data)
	{
		// Skip out of null passed in data, since we have no quality and prefab to work
		// off of.
		if (data == null)
		{
			return;
		}

		// Attempt to load the prefab
		string strPrefabDataBundleElement = "HighEndPrefab";
		// Only Low picks the low-end prefab; every other quality level uses the high-end one.
		if (PortableQualitySettings.GetQuality() == EPortableQualitySetting.Low)
		{
			strPrefabDataBundleElement = "LowEndPrefab";
		}

		// A null or empty path makes LoadPrefab do nothing, so the strip is never registered and
		// later calls for it are no-ops.
		string strAssetPath = DataBundleRuntime.Instance.GetValue<string>(typeof(ComicStripSchema), strTableName, strComicStripEventName, strPrefabDataBundleElement);
		LoadPrefab(strComicStripEventName, strTableName, data, strAssetPath);
	}

	/// <summary>
	/// Loads the enemy comic strip prefab.
	/// </summary>
	/// <param name="strComicStripEventName">String comic strip event name.</param>
	/// <param name="data">The ComicStripSchema data about this ComicStrip..</param>
	public void LoadEnemyComicStripPrefab(string strComicStripEventName, ComicStripSchema data)
	{
		// Skip out of null passed in data, since we have no quality and prefab to work
		// off of.
		if (data == null)
		{
			return;
		}
		
		// Attempt to load the prefab
		string strPrefabDataBundleElement = "HighEndIntroPrefab";
		if (PortableQualitySettings.GetQuality() == EPortableQualitySetting.Low)
		{
			strPrefabDataBundleElement = "LowEndIntroPrefab";
		}
		
		// The prefab path comes from the current AI's row in the AI table, not from the comic
		// strip record; without current AI data nothing loads.
		AISchema aiData = Singleton<CombatContextManager>.Instance.CurrentAIData;
		if (aiData == null)
		{
			return;
		}
		
		string strAssetPath = DataBundleRuntime.Instance.GetValue<string>(typeof(AISchema), "AI", aiData.AIName, strPrefabDataBundleElement);
		LoadPrefab(strComicStripEventName, "Shootout", data, strAssetPath);
	}

	public void LoadPrefab(string strComicStripEventName, string strTableName, ComicStripSchema data, string strAssetPath)
	{
		// Attempt to load the prefab
		if ((strAssetPath != null) && (strAssetPath.Length > 0))
		{
			SharedResourceLoader.SharedResource loadedAsset = SharedResourceLoader.LoadAsset(strAssetPath);
			// The asset must be a GameObject prefab; otherwise the cast yields null and
			// Instantiate throws.
			GameObject assetPrefab = loadedAsset.Resource as GameObject;
			GameObject assetComicStrip = Instantiate(assetPrefab) as GameObject;

			ComicStrip newComicStrip = new ComicStrip(strComicStripEventName, strTableName, data, assetComicStrip, data.AnimationName);
			if (mComicStripSets.ContainsKey(strTableName) == false)
			{
				mComicStripSets[strTableName] = new Dictionary<string, ComicStrip>();
				// The counter starts only with a table's first strip; a table reloaded after
				// ShutdownSet keeps its old count because its key is still present.
				mActiveSetCount[strTableName] = 0;
			}

			mComicStripSets[strTableName][strComicStripEventName] = newComicStrip;
			
			// Make sure we know how to unload the asset when we are done
			if (mLoadedAssetPaths.ContainsKey(strTableName) == false)
			{
				mLoadedAssetPaths[strTableName] = new List<string>();
			}
			
			// Paths are recorded per table so ShutdownSet unloads exactly what this table loaded.
			mLoadedAssetPaths[strTableName].Add(strAssetPath);
		}
	}

	/// <summary>
	/// Loads a set of ComicStrip prefabs referenced under
	/// a certain table name.
	/// </summary>
	/// <param name="strTableName">The table name.</param>
	public void LoadSet(string strTableName)
	{
		// Each record goes through AddToSet, so enemy-specific records land in "Shootout", not in
		// this table.
		ComicStripSchema[] arrComicStripData = DataBundleRuntime.Instance.InitializeRecords<ComicStripSchema>(strTableName);

		foreach (ComicStripSchema comicStripData in arrComicStripData)
		{
			AddToSet(strTableName, comicStripData);
		}
	}
	
	/// <summary>
	/// Shutdowns all comic strips referenced under the specified table.
	/// </summary>
	/// <param name="strTableName">The table name.</param>
	public void ShutdownSet(string strTableName)
	{
		// Shutdown all spawned comic strips
		if (mComicStripSets.ContainsKey(strTableName))
		{
			// Strips are shut down before their prefab assets are unloaded.
			Dictionary<string, ComicStrip> comicStrips = mComicStripSets[strTableName];
			foreach (KeyValuePair<string, ComicStrip> kvp in comicStrips)
			{
				// We should no longer alter this comic strip
				kvp.Value.Shutdown();
			}
			
			// Drop all comic strip references. That way they are collected by the garbage
			// collector
			comicStrips.Clear();
		}
		
		// Unload prefab objects
		if (mLoadedAssetPaths.ContainsKey(strTableName))
		{
			List<string> loadedAssetPaths = mLoadedAssetPaths[strTableName];
			foreach (string strPath in loadedAssetPaths)
			{
				SharedResourceLoader.UnloadAsset(strPath);
			}
			
			// Table keys stay in all three dictionaries and the counter is not reset; the table
			// remains known but empty.
			loadedAssetPaths.Clear();
		}
	}

	/// <summary>
	/// Pauses the comic strip animation(s) from playing. This will cause all particles to freeze and animations to pause.
	/// </summary>
	/// <param name="dataReference">The DataBundleRecordKey reference of the Comic Strip</param>
	/// <param name="bPause"><c>True</c> to pause animation, <c>False</c> to resume animation.</param>
	public void Pause(DataBundleRecordKey dataReference, bool bPause)
	{
		string strTableName = dataReference.Table;
		string strComicStripEventName = dataReference.Key;
		Pause (strTableName, strComicStripEventName, bPause);
	}
	
	/// <summary>
	/// Pauses the comic strip animation(s) from playing. This will cause all particles to freeze and animations to pause.
	/// </summary>
	/// <param name="strTableName">Name of the data bundle table containing this ComicStrip data.</param>
	/// <param name="strComicStripEventName">Name of the comic strip event name.</param>
	/// <param name="bPause"><c>True</c> to pause animation, <c>False</c> to resume animation.</param>
	public void Pause(string strTableName, string strComicStripEventName, bool bPause)
	{
		if (mComicStripSets.ContainsKey(strTableName))
		{
			Dictionary<string, ComicStrip> comicStrips = mComicStripSets[strTableName];
			if (comicStrips.ContainsKey(strComicStripEventName))
			{
                // A missing table or event is ignored.
                comicStrips[strComicStripEventName].Pause = bPause;
			}
		}
	}

	/// <summary>
	/// Gets the comic strip by the name of the keyed passed as a DataBundleRecordKey.
	/// </summary>
	/// <returns>The ComicStrip specified by the key.</returns>
	/// <param name="dataReference">DataBundleRecordKey reference of this comic strip.</param>
	public ComicStrip GetComicStripByName(DataBundleRecordKey dataReference)
	{
		string strTableName = dataReference.Table;
		string strComicStripEventName = dataReference.Key;
		return GetComicStripByName (strTableName, strComicStripEventName);
	}

	/// <summary>
	/// Gets the comic strip by name under specified table.
	/// </summary>
	/// <returns>The comic strip by name.</returns>
	/// <param name="strTableName">String table name.</param>
	/// <param name="strComicStripEventName">String comic strip event name.</param>
	public ComicStrip GetComicStripByName(string strTableName, string strComicStripEventName)
	{
		if (mComicStripSets.ContainsKey(strTableName))
		{
			Dictionary<string, ComicStrip> comicStrips = mComicStripSets[strTableName];
			if (comicStrips.ContainsKey(strComicStripEventName))
			{
				return comicStrips[strComicStripEventName];
			}
		}
		
		return null;
	}

	/// <summary>
	/// Spawn the specified comic strip under the apropriate camera. The comic strip should have
	/// already been added to the manager.
	/// </summary>
	/// <param name="dataReference">The DataBundleRecordKey reference of the Comic Strip.</param>
	public void Spawn(DataBundleRecordKey dataReference)
	{
		string strTableName = dataReference.Table;
		string strComicStripEventName = dataReference.Key;
		Spawn (strTableName, strComicStripEventName);
	}

	/// <summary>
	/// Spawn the specified comic strip under the apropriate camera offered by name. The 
	/// comic strip should have already been added to the manager.
	/// </summary>
	/// <param name="string strTableName">Name of the data bundle table.</param>
	/// <param name="strComicStripEventName">
	/// The name of the comic strip event name, such as OnAcquire.
	/// </param>
	public void Spawn(string strTableName, string strComicStripEventName)
	{
		Camera cameraToAttachTo = null;	
		
		if (mComicStripSets.ContainsKey(strTableName) == false)
		{
			return;
		}
		
		Dictionary<string, ComicStrip> comicStrips = mComicStripSets[strTableName];
		if (comicStrips.ContainsKey(strComicStripEventName) == false)
		{
			return;
		}

		// Code, or any value without a case, leaves the camera null and the method returns without
		// spawning.
		switch (comicStrips[strComicStripEventName].Data.CameraType)
		{
		case CameraType.Environment:
			cameraToAttachTo = SingletonMonoBehaviour<EnvironmentCameraController>.Instance.EnvironmentCamera;
			break;
		case CameraType.Gun:
			cameraToAttachTo = SingletonMonoBehaviour<EnvironmentCameraController>.Instance.GunCamera;
			break;
		case CameraType.UI:
			cameraToAttachTo = GluiCore.Camera;
			break;
		}

		// If we are trying to attach to a camera and it is null, skip
		// adding this comic strip... else spawn the apropriate comic strip
		// with the specified camera
		if (cameraToAttachTo == null)
		{
			return;
		}
		
		Spawn(strTableName, strComicStripEventName, cameraToAttachTo);
	}

	/// <summary>
	/// Spawn the specified comic strip under the apropriate camera offered by name. The 
	/// comic strip should have already been added to the manager.
	/// </summary>
	/// <param name="string strTableName">Name of the data bundle table.</param>
	/// <param name="strComicStripEventName">
	/// The name of the comic strip event name, such as OnAcquire.
	/// </param>
	/// <param name="camera">The Camera to spawn the comic strip under</param>
	public void Spawn(string strTableName, string strComicStripEventName, Camera camera)
	{
		if (mComicStripSets.ContainsKey(strTableName) == false)
		{
			return;
		}
		
		Dictionary<string, ComicStrip> comicStrips = mComicStripSets[strTableName];
		if (comicStrips.ContainsKey(strComicStripEventName) == false)
		{
			return;
		}
		
		ComicStrip strip = comicStrips[strComicStripEventName];
		// The camera goes straight to the strip; unlike the two-argument overload, null is not
		// filtered here.
		strip.Spawn(camera);
	}

	/// <summary>
	/// Stop playing the specified comic strip. The comic strip should have
	/// already been added to the manager and should be playing.
	/// </summary>
	/// <param name="string strTableName">Name of the data bundle table.</param>
	/// <param name="strComicStripEventName">
	/// The name of the comic strip event name, such as OnAcquire.
	/// </param>
	public void Stop(string strTableName, string strComicStripEventName)
	{
		if (mComicStripSets.ContainsKey(strTableName) == false)
		{
			return;
		}
		
		Dictionary<string, ComicStrip> comicStrips = mComicStripSets[strTableName];
		if (comicStrips.ContainsKey(strComicStripEventName) == false)
		{
			return;
		}
		
		ComicStrip strip = comicStrips[strComicStripEventName];
		strip.Stop();
	}

	/// <summary>
	/// Stops all comic strips registered to this manager from playing. 
	/// </summary>
	public void StopAll()
	{
		foreach(KeyValuePair<string, Dictionary<string, ComicStrip>> kvp in mComicStripSets)
		{ 
			foreach (KeyValuePair<string, ComicStrip> comicStripSet in kvp.Value)
			{
				comicStripSet.Value.Stop();
			}
		}
	}

	/// <summary>
	/// Update this instance of the ComicStripManager.
	/// </summary>
	public void Update()
	{
		// Loop through each comic strip set
		foreach(KeyValuePair<string, Dictionary<string, ComicStrip>> kvp in mComicStripSets)
		{ 
			Dictionary<string, ComicStrip> comicStrips = kvp.Value;
			
			// Now loop through the set
			foreach (KeyValuePair<string, ComicStrip> oKVPComicStrip in comicStrips)
			{
				ComicStrip comicStrip = oKVPComicStrip.Value;
				
				// Inactive strips get no OnUpdate calls.
				if (comicStrip.IsActive == true)
				{
					comicStrip.OnUpdate();
				}
			}
		}
	}
		
	#endregion Comic Strip Management Functions
}
