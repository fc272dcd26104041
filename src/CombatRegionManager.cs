/*
 * Base store for the region list, the per-region and per-fight save entries, and the current
 * region and fight selection, held as indices into the full region list. Subclass constructors
 * fill regions and both save dictionaries. On save, OnSerialize writes every entry. On load, it
 * copies each saved entry into the pre-built entry with the same key, then recomputes every
 * region's derived state.
 */
using System.Collections.Generic;

/// <summary>
/// Class to hold region + fight data while navigating the GLUI menus
/// </summary>
public class CombatRegionManager : SerializableObject
{
	#region Logger
	protected class Logger : LoggerSingleton<Logger>
	{
		public Logger() : base()
		{
			SetLoggerName("RegionManager");
		}
	}
	#endregion

	public System.Nullable<int> CurrentRegion
	{
		get{ return currentRegion;}
		// A non-null value must be a valid index into regions, the full list and not the active
		// one, because CurrentRegionData indexes it to refresh LastSelectedRegion. Setting null
		// keeps the last selection.
		set
		{
			currentRegion = value;
			if(currentRegion != null)
			{
				LastSelectedRegion = CurrentRegionData;
			}
		}
	}
	private System.Nullable<int> currentRegion = null;

	public System.Nullable<int> CurrentFight
	{
		get{ return currentFight;}
		// Set CurrentRegion first: while no region is selected, CurrentFightData is null and
		// LastSelectedFight becomes null.
		set
		{
			currentFight = value;
			if(currentFight != null)
			{
				LastSelectedFight = CurrentFightData;
			}
		}
	}
	private System.Nullable<int> currentFight = null;

	public RegionData LastSelectedRegion
	{
		get;
		set;
	}
	
	public FightData LastSelectedFight
	{
		get;
		set;
	}
	
	public virtual int TimesCompleted
	{
		get;set;
	}
	
	public virtual int MaxRegionDifficultyTierReached
	{
		get
		{
			return 0;
		}
	}
	
	public virtual List<RegionData> FullRegionDataList
	{
		get 
		{ 
			return regions; 
		}
	}
	
	public virtual List<RegionData> ActiveRegionDataList
	{
		get 
		{ 
			return activeRegions; 
		}
	}
	
	public virtual RegionData CurrentRegionData
	{
		get 
		{
			if(CurrentRegion == null)
			{
				return null;
			}
			else
			{
				return regions[(int)CurrentRegion];
			}
		}
	}
	
	public virtual List<FightData> FightDataList
	{
		get 
		{ 
			if(CurrentRegion == null)
			{
				return null;
			}
			else
			{
				return CurrentRegionData.FightData;
			}
		}
	}
	
	public virtual FightData CurrentFightData
	{
		get 
		{ 
			if(CurrentRegion == null || CurrentFight == null)
			{
				return null;
			}
			else
			{
				return regions[(int)CurrentRegion].FightData[(int)CurrentFight];
			}
		}
	}
	
	protected List<RegionData> regions;
	protected List<RegionData> activeRegions;
	protected Dictionary<string, RegionSaveData> regionSaveData;
	protected Dictionary<string, FightSaveData> fightSaveData;
	
	public virtual void RefreshCurrentData()
	{
	
	}
	
	protected override void OnSerialize()
	{
		if(SaveData.Instance.IsReading)
		{
			int regionListSize = 0;
			Serialize(ref regionListSize, "RegionSaveCount");
			for(int i = 0; i < regionListSize; i++)
			{
				RegionSaveData regionSave = new RegionSaveData();
				Serialize(regionSave, "region" + i);
				// Saved entries whose key no longer exists are dropped. Names like "region0" and
				// "region1" only number the entries, so matching is by SaveDictionaryKey and not
				// by order.
				if(regionSaveData.ContainsKey(regionSave.SaveDictionaryKey))
				{
					regionSaveData[regionSave.SaveDictionaryKey].Copy(regionSave);
				}
			}
			
			int fightListSize = 0;
			Serialize(ref fightListSize, "FightSaveCount");
			for(int i = 0; i < fightListSize; i++)
			{
				FightSaveData fightSave = new FightSaveData();
				Serialize(fightSave, "fight" + i);
				if(fightSaveData.ContainsKey(fightSave.SaveDictionaryKey))
				{
					fightSaveData[fightSave.SaveDictionaryKey].Copy(fightSave);
				}
			}
		}
		else
		{
			int regionSaveCount = regionSaveData.Count;
			Serialize(ref regionSaveCount, "RegionSaveCount");
			int count = 0;
			foreach(var regionSave in regionSaveData.Values)
			{
				Serialize(regionSave, "region" + count);
				count++;
			}
			
			int fightSaveCount = fightSaveData.Count;
			Serialize(ref fightSaveCount, "FightSaveCount");
			count = 0;
			foreach(var fightSave in fightSaveData.Values)
			{
				Serialize(fightSave, "fight" + count);
				count++;
			}
		}
		
		// Runs after both loading and saving, so lock, unlock and completion flags match the save
		// data.
		foreach(var region in regions)
		{
			region.RecomputeRegionData();
		}
	}

	/// <summary>
	/// For example, ("Campaign", "0", "3") gives "Campaign_0_3", the same form RegionData builds to
	/// look up its fights.
	/// </summary>
	public static string GenerateFightDataSaveKey(string campaignIdentifier, string branchIdentifier, string fightIdentifier)
	{
		return string.Format("{0}_{1}_{2}", campaignIdentifier, branchIdentifier, fightIdentifier);
	}
}
