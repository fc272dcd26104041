/// <summary>
/// Data Representation for GLUI Menus of Individual Fight Displays
/// </summary>
public class FightData : ICampaignDataNode
{
	/// <summary>
	/// Location record whose Fight, Branch and ParentFight values drive locking in
	/// RegionData.RecomputeRegionData.
	/// </summary>
	public LocationSchema fightRecord;
	
	public FightData(LocationSchema record, FightSaveData fightSaveData, RegionData region) : base()
	{
		fightRecord = record;
		saveData = fightSaveData;
		regionData = region;
	}

	/// <summary>
	/// Attempts and wins are read and written at the current difficulty tier, so one fight shows
	/// different counts after the tier changes. A tier outside the stored range reads 0 and ignores
	/// writes.
	/// </summary>
	public int Attempts
	{
		get 
		{
			return saveData.GetDifficultyAttempts(DifficultyReached);
		}
		set
		{
			saveData.SetDifficultyAttempts(DifficultyReached, value);
		}
	}
	public int Wins
	{
		get 
		{
			return saveData.GetDifficultyWins(DifficultyReached);
		}
		set
		{
			saveData.SetDifficultyWins(DifficultyReached, value);
		}
	}
	private int DifficultyReached
	{
		get 
		{
			// Campaign fights use the campaign's global tier, while event fights use the current
			// region's tier. regionManager[Campaign] must be the CampaignRegionManager, or the as-cast
			// yields null.
			if(regionData.EventSchema == null)
			{
				CampaignRegionManager campaignMgr = Singleton<CombatContextManager>.Instance.regionManager[(int)CombatContextManager.CombatContext.Campaign] as CampaignRegionManager;
				return campaignMgr.MaxRegionDifficultyTierReached;
			}
			else
			{
				return Singleton<CombatContextManager>.Instance.CurrentRegionDifficultyTier;
			}
		}
	}
	public int MapIndex{get; set;}

	public bool IsNew
	{
		get
		{
			// New means unlocked and not yet attempted at the current tier.
			return (Attempts <= 0 && !IsLocked);
		}
	}

	public bool IsLocked
	{
		get
		{
			// FORCE_UNLOCK overrides only the getter; the stored flag is kept and applies again
			// once FORCE_UNLOCK is off.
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
			// Completion is per tier: a fight won only at tier 0 is not complete once the tier
			// moves to 1.
			return Wins > 0;
		}
	}
	
	public bool IsBossFight
	{
		get
		{
			return fightRecord.IsBoss;
		}
	}
	
	public bool IsStartOfGroup{get;set;}
	
	//Methods to fulfill ICampaignDataNode
	public int GetIndex()
	{
		return fightRecord.Fight;
	}

	public int GetRelativeIndex()
	{
		return fightRecord.RelativeFight;
	}

	public int GetBranch()
	{
		return fightRecord.Branch;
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
		return fightRecord.ParentFight;
	}

	public string GetPosition()
	{
		return fightRecord.Position;
	}

	public string GetName()
	{
		return fightRecord.Name.Key;
	}
	
	public T GetSchema<T>()
	{
		// Throws InvalidCastException unless T is a type that LocationSchema converts to by
		// reference.
		return (T)(object)fightRecord;
	}
	
	public void ResetSaveData()
	{
		for(int i = 0; i < CombatContextManager.DifficultyCount; i++)
		{
			saveData.SetDifficultyAttempts(i, 0);
			saveData.SetDifficultyWins(i, 0);
		}
	}
	
	public FightData GetNextBossFight()
	{
		if(IsBossFight)
		{
			return this;
		}
		
		if(Singleton<CombatContextManager>.Exists)
		{
			CombatRegionManager regionManager = Singleton<CombatContextManager>.Instance.CurrentRegionManager;
			if(regionManager != null)
			{
				// The search runs over the selected region of the current region manager, not over
				// this fight's own region. It finds this fight by save key and walks forward from
				// there. If the fight is not found, FindIndex returns -1, the loop never runs, and
				// null is returned.
				int myIndex = regionManager.FightDataList.FindIndex(fight => fight.saveData.SaveDictionaryKey == saveData.SaveDictionaryKey);
				for(int i = myIndex; i >= 0 && i < regionManager.FightDataList.Count; i++)
				{
					if(regionManager.FightDataList[i].IsBossFight)
					{
						return regionManager.FightDataList[i];
					}
				}
			}
		}
		return null;
	}
	
	private FightSaveData saveData;
	private RegionData regionData;
	private bool isLocked = false;
}
