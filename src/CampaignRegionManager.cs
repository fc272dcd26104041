/*
 * Builds the campaign's region list from the "StandardCampaign" bundle and tracks one
 * campaign-wide difficulty tier. The constructor creates a save entry for every region and fight
 * before any loading happens, so the base serializer has entries to copy loaded data into.
 * OnSerialize reads or writes the tier and completion count, then hands the region and fight
 * entries to the base class.
 */
using System.Collections.Generic;

public class CampaignRegionManager : CombatRegionManager
{
	/// <summary>
	/// Campaign-wide tier that campaign FightData objects use to choose which per-difficulty
	/// attempts and wins to read.
	/// </summary>
	private int difficultyReached = 0;
	private int timesCompleted = 0;
	

	public CampaignRegionManager() : base()
	{
		var csDataBundle = new DataBundleRecordTable("StandardCampaign");
		var csRecords = new List<CampaignSchema>(csDataBundle.InitializeRecords<CampaignSchema>());
		regionSaveData = new Dictionary<string, RegionSaveData>();
		fightSaveData = new Dictionary<string, FightSaveData>();
		regions = new List<RegionData>();
		activeRegions = regions;

		foreach(var region in csRecords)
		{
			var locationRecords = region.LocationSchema.InitializeRecords<LocationSchema>();
			var locationSchemaList = new List<LocationSchema>(locationRecords);

			bool hasRegion0 = false;
			foreach(var locationRecord in locationSchemaList)
			{
				if(locationRecord.Branch == 0)
				{
					hasRegion0 = true;
					break;
				}
			}

			if(!hasRegion0)
			{
				continue;
			}
			
			foreach(var csRecord in csRecords)
			{
				if(csRecord.BranchRegion == region.Index)
				{
					locationSchemaList.AddRange(csRecord.LocationSchema.InitializeRecords<LocationSchema>());
				}
			}
			
			
			string regionKey = region.Index.ToString();
			RegionSaveData rSD = new RegionSaveData();
			rSD.SaveDictionaryKey = regionKey;
			// Every campaign fight key uses this prefix, so a key such as "Campaign_0_3" depends
			// only on branch and fight, and a key already added for an earlier region reuses that
			// FightSaveData.
			string regionString = "Campaign";
			regionSaveData.Add(regionKey, rSD);
			
			foreach(var location in locationSchemaList)
			{
				string fightKey = GenerateFightDataSaveKey(regionString, location.Branch.ToString(), location.Fight.ToString());
				if(!fightSaveData.ContainsKey(fightKey))
				{
					FightSaveData fSD = new FightSaveData();
					fSD.SaveDictionaryKey = fightKey;
					fightSaveData.Add(fightKey, fSD);
				}
				else 
				{
				
				}
			}
			
			regions.Add(new RegionData(region, locationSchemaList, regionSaveData[region.Index.ToString()], fightSaveData, regionString));
		}

		{
			CurrentRegion = null;
			CurrentFight = null;
		}
	}	
	
	public override int MaxRegionDifficultyTierReached
	{
		get 
		{ 
			return difficultyReached;
		}
	}
	
	public override int TimesCompleted
	{
		get 
		{ 
			return timesCompleted; 
		}
		set 
		{ 
			// Each assignment raises the tier by one, whatever value is stored, until it reaches
			// DifficultyCount - 1. With three tiers, the second assignment reaches tier 2 and
			// later ones leave it there.
			timesCompleted = value; 
			if(difficultyReached < CombatContextManager.DifficultyCount - 1)
			{
				difficultyReached++;
			}
		}
	}
	
	protected override void OnSerialize()
	{
		Serialize(ref timesCompleted, "timesCompleted");
		Serialize(ref difficultyReached, "difficultyReached");
		// Clamps a loaded tier that exceeds the current number of difficulties so it stays a valid
		// tier index.
		if(difficultyReached > CombatContextManager.DifficultyCount - 1)
		{
			difficultyReached = CombatContextManager.DifficultyCount - 1;
		}
		base.OnSerialize();
	}
}
