/*
 * Groups one campaign record's fights for the menus and links each FightData to its shared
 * FightSaveData through a key built from the region string, branch and fight. RecomputeRegionData
 * derives each fight's lock, latest-unlock and group-start flags, plus the completion percentage,
 * from the save data. It must be rerun after save data changes; the managers do this after loading
 * and when refreshing active events.
 */
using System.Collections.Generic;
using System;

public class RegionData : ICampaignDataNode
{
	public CampaignSchema regionRecord;
	public float percentageComplete;
	
	
	public RegionData(CampaignSchema record, List<LocationSchema> locations, RegionSaveData regionSaveData, Dictionary<string, FightSaveData> fightSaveData, string regionString) : base()
	{
		regionRecord = record;
		ExtraRegionInfoString = regionString;
		saveData = regionSaveData;
		fights = new List<FightData>();
		
		foreach(LocationSchema location in locations)
		{
			// The dictionary must already hold this key, such as "Campaign_0_3", or the indexer
			// throws KeyNotFoundException. The region managers add every key before they construct
			// regions.
			string fightKey = ExtraRegionInfoString + "_" + location.Branch.ToString()  + "_" + location.Fight.ToString();
			fights.Add(new FightData(location, fightSaveData[fightKey], this));
		}
	}
	
	public CalendarEventSchema EventSchema
	{
		get
		{
			return regionRecord.EventSchema;
		}
	}
	
	public DateTime SavedEventStartTime
	{
		get
		{
			return saveData.StartTime;
		}
		set
		{
			saveData.StartTime = value;
		}
	}
	
	public List<FightData> FightData
	{
		get { return fights; }
	}
	
	/// <summary>
	/// Walks the fights in list order. branchLastFightComplete maps each branch to whether the previous fight in that
	/// branch is complete.
	/// </summary>
	public void RecomputeRegionData()
	{
		Dictionary<string, bool> branchLastFightComplete = new Dictionary<string, bool>();
		int complete = 0;
		bool isStart = true;
		int numMainFights = 0;
		int mapIndex = 0;
		
		foreach(FightData fight in fights)
		{
			fight.MapIndex = mapIndex;
			if(branchLastFightComplete.ContainsKey(fight.GetBranch().ToString()))
			{
				// A later fight in an already-seen branch is locked unless the previous fight in
				// that branch is complete. On the main branch, a fight that is unlocked but not
				// yet complete is flagged as the latest unlock.
				fight.IsLocked = !branchLastFightComplete[fight.GetBranch().ToString()];
				if(fight.IsMainBranch())
				{
					if(branchLastFightComplete[fight.GetBranch().ToString()] && !fight.IsComplete)
					{
						fight.IsLatestUnlock = true;
					}
				}
				branchLastFightComplete[fight.GetBranch().ToString()] = fight.IsComplete;
			}
			else if(fight.IsMainBranch())
			{
				fight.IsLocked = false;
				if(!fight.IsComplete)
				{
					fight.IsLatestUnlock = true;
				}
				branchLastFightComplete.Add(fight.GetBranch().ToString(), fight.IsComplete);
			}
			else
			{
				// A sub-branch's first fight is locked unless its parent, found by matching
				// GetIndex to ParentFight, is complete. If no parent matches, the lock flag keeps
				// its earlier value and the branch stays unrecorded, so the next fight in that
				// branch searches again.
				int parent = fight.GetParent();
				foreach(FightData parentFight in fights)
				{
					if(parentFight.GetIndex() == parent)
					{
						fight.IsLocked = !parentFight.IsComplete;
						
						branchLastFightComplete.Add(fight.GetBranch().ToString(), fight.IsComplete);
						break;
					}
				}
			}
			
			if(fight.IsComplete)
			{
				complete++;
			}
			
			if(fight.IsMainBranch())
			{
				// A main fight starts a group if it is the first main fight or comes right after a
				// boss. For main fights A, B (boss), C, the flags are true, false, true.
				fight.IsStartOfGroup = isStart;
				isStart = fight.IsBossFight;
				numMainFights++;
			}
			mapIndex++;
		}
		
		// Takes the first numMainFights entries as the main branch, which holds when main fights
		// come before branch fights. With five main fights, index 4 is flagged if it is complete.
		if(fights.Count > 0 && numMainFights > 0 && fights[numMainFights -1].IsComplete)
		{
			fights[numMainFights -1].IsLatestUnlock = true;
		}
		// Branch fights count too: 3 complete out of 8 gives 37.5.
		percentageComplete = ((float)complete / (float)fights.Count) * 100.0f;
	}
	
	public int DifficultyReached 
	{
		get
		{
			return saveData.DifficultyReached;
		}
		set
		{
			saveData.DifficultyReached = value;
		}
	}
	
	public string ExtraRegionInfoString{get; set;}
	public int MapIndex{get; set;}
	public int ActiveMapIndex{get; set;}
	
	public bool IsNew
	{
		get
		{
			if(IsLocked)
			{
				return false;
			}
			foreach(var fight in fights)
			{
				if(fight.Attempts > 0)
				{
					return false;
				}
			}
			return true;
		}
	}
	
	public bool IsLocked
	{
		get
		{
			if(CombatContextManager.FORCE_UNLOCK)
			{
				return false;
			}
			return isLocked;
		}
		set
		{
			isLocked = value;
		}
	}
	
	public bool IsLatestUnlock
	{
		get; set;
	}
	
	public bool IsComplete
	{
		get
		{
			// Only main-branch fights count, so a region with no fights reports complete.
			foreach(FightData fight in fights)
			{
				if(fight.IsMainBranch() && !fight.IsComplete)
				{
					return false;
				}
			}
			return true;
		}
	}
	
	public bool IsBossFight
	{
		get
		{
			return false;
		}
	}
	
	public bool IsStartOfGroup
	{
		get;
		set;
	}
	
	//Methods to fulfill ICampaignDataNode
	public int GetIndex()
	{
		return regionRecord.Index;
	}

	public int GetRelativeIndex()
	{
		return regionRecord.Index;
	}

	public int GetBranch()
	{
		return regionRecord.Branch;
	}

	public bool IsMainBranch()
	{
		return GetBranch() == 0;
	}

	public bool IsSubBranch()
	{
		return !IsMainBranch();
	}

	public int GetParent()
	{
		return regionRecord.Parent;
	}

	public string GetPosition()
	{
		return regionRecord.Position;
	}

	public string GetName()
	{
		return StringUtils.GetStringFromStringRef(regionRecord.Name);
	}
	
	public T GetSchema<T>()
	{
		return (T)(object)regionRecord;
	}
	
	private RegionSaveData saveData;
	private List<FightData> fights;
	private bool isLocked = false;
}
