/*
 * Builds one region for each calendar event that names a valid campaign record. Save keys use the
 * event name, so two events sharing a campaign record keep separate progress. RefreshCurrentData
 * runs at construction and rebuilds the active list from server time: first running events, then
 * those in preview. It also resets progress when an event starts a new occurrence and renumbers
 * ActiveMapIndex. The cheat methods only set CHEAT_FORCE_ACTIVE on events.
 */
using System.Collections.Generic;
using System;

public class EventRegionManager : CombatRegionManager
{
	public List<CalendarEventSchema> CalendarEventRecords;
	
	public EventRegionManager() : base()
	{
		var eventsDataBundle = new DataBundleRecordTable("CalendarEvents");
		CalendarEventRecords = new List<CalendarEventSchema>(eventsDataBundle.InitializeRecords<CalendarEventSchema>());
		var csDataBundle = new DataBundleRecordTable("EventCampaign");
		var csRecords = new List<CampaignSchema>(csDataBundle.InitializeRecords<CampaignSchema>());
		var validRegions = new List<CampaignSchema>();
		regions = new List<RegionData>();
		regionSaveData = new Dictionary<string, RegionSaveData>();
		fightSaveData = new Dictionary<string, FightSaveData>();
		

		foreach(var eventSchema in CalendarEventRecords)
		{
			if(!DataBundleRecordKey.IsNullOrEmpty(eventSchema.EventRegion))
			{
				CampaignSchema region;
				// The region record is linked to its event, so later lookups can match on the
				// event name as well as on Index.
				region = eventSchema.EventRegion.InitializeRecord<CampaignSchema>();
				if(region != null)
				{
					region.EventSchema = eventSchema;
					validRegions.Add(region);
				}
				else
				{
					UnityEngine.Debug.LogWarning("invalid region in event: "+ eventSchema.name);
				}
			}
		}
		
		int regionMapIndex = 0;
		//Use the found campaigns to pull the correct cam/loc pairs
		foreach(var region in validRegions)
		{
			

			#region V Region Data Setup V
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

			// Regions with no branch-0 location are dropped. "EventCampaign" records whose
			// BranchRegion equals this region's Index add their locations to it.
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

			// For an event named "Heist" with region Index 2, the key is "Heist_2".
			string regionKey = region.EventSchema.name + "_" + region.Index.ToString();
			RegionSaveData rSD = new RegionSaveData();
			rSD.SaveDictionaryKey = regionKey;
			regionSaveData.Add(regionKey, rSD);
			#endregion
			
			#region V Fight Data Setup V
			foreach(var location in locationSchemaList)
			{
				string fightKey = GenerateFightDataSaveKey(region.EventSchema.name, location.Branch.ToString(), location.Fight.ToString());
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
			#endregion
			
			#region V Corral All This Data in RegionData Object V
			RegionData r = new RegionData(region, locationSchemaList, regionSaveData[regionKey], fightSaveData, region.EventSchema.name);
			r.IsStartOfGroup = true;
			regions.Add(r);
			regionMapIndex++;
			#endregion
		}
		RefreshCurrentData();
		
		{
			CurrentRegion = null;
			CurrentFight = null;
		}
	}
	
	public override int MaxRegionDifficultyTierReached
	{
		// The tier comes from the selected region's own save data, so CurrentRegion must be set;
		// casting a null CurrentRegion throws InvalidOperationException.
		get { return regions[(int)CurrentRegion].DifficultyReached; }
	}
	
	public override void RefreshCurrentData()
	{
		activeRegions = new List<RegionData>();
		var secondaryActiveRegions = new List<RegionData>();
		DateTime testTime = ServerTime.GetCurrentLocalTime();
		foreach(var eventSchema in CalendarEventRecords)
		{
			eventSchema.calculateStartAndEnd();
			if(!DataBundleRecordKey.IsNullOrEmpty(eventSchema.EventRegion))
			{
				// Windows are half-open: an event runs from StartTime up to, but not including,
				// EndTime. It is in preview from PreviewStartTime until StartTime. The else-if
				// keeps an event out of both lists at once.
				if(testTime >= eventSchema.StartTime && testTime < eventSchema.EndTime)
				{
					//Add Region data
					RegionData activeEventRegion = regions.Find(rd => eventSchema.EventRegion.Key == rd.regionRecord.Index.ToString() && eventSchema.name == rd.regionRecord.EventSchema.name);
					if (activeEventRegion != null)
					{
						// A saved start time that differs from the event's current one marks a new
						// occurrence. Every fight's attempts and wins at every tier are zeroed,
						// then the new start time is stored.
						if(activeEventRegion.EventSchema.StartTime != activeEventRegion.SavedEventStartTime)
						{
							foreach(var fightData in activeEventRegion.FightData)
							{
								fightData.ResetSaveData();
							}
							activeEventRegion.SavedEventStartTime = activeEventRegion.EventSchema.StartTime;
						}
						activeRegions.Add(activeEventRegion);
					}
				}
				else if(testTime >= eventSchema.PreviewStartTime && testTime < eventSchema.StartTime)
				{
					RegionData previewEventRegion = regions.Find(rd => eventSchema.EventRegion.Key == rd.regionRecord.Index.ToString() && eventSchema.name == rd.regionRecord.EventSchema.name);
					if(previewEventRegion != null)
					{
						secondaryActiveRegions.Add(previewEventRegion);
					}
				}
			}
		}
		//Apply Sorting
		activeRegions.Sort(
			delegate(RegionData x, RegionData y)
			{
				// Comparing y with x sorts by descending sortPriority. List.Sort is not stable, so
				// events with equal priority may come in either order.
				return y.EventSchema.sortPriority.CompareTo(x.EventSchema.sortPriority);
			}
			);
		
		secondaryActiveRegions.Sort(
			delegate(RegionData x, RegionData y)
			{
				return y.EventSchema.sortPriority.CompareTo(x.EventSchema.sortPriority);
			}
			);
		// Running events come first, then preview events, and ActiveMapIndex numbers this combined
		// list from 0.
		activeRegions.AddRange(secondaryActiveRegions);
		
		int mapIndex = 0;
		foreach(RegionData region in activeRegions)
		{
			region.ActiveMapIndex = mapIndex;
			region.RecomputeRegionData();
			mapIndex++;
		}
	}
	
	//Cheat function to always have an event given a certain key
	public void CheatAlwaysActive(string key, bool forceActive)
	{
		foreach(var eventSchema in CalendarEventRecords)
		{
			if(string.Compare(key, eventSchema.name, System.StringComparison.OrdinalIgnoreCase) == 0)
			{
				if(forceActive)
				{
					eventSchema.CHEAT_FORCE_ACTIVE = true;
				}
				else
				{
					// Turning an event off sets null rather than false. The count-based overload
					// below instead sets false on every event past the first numToMakeActive.
					eventSchema.CHEAT_FORCE_ACTIVE = null;
				}
			}
		}
	}
	
	public void CheatAlwaysActive(int numToMakeActive)
	{
		for(int i = 0; i < CalendarEventRecords.Count; i++)
		{
			if(i < numToMakeActive)
			{
				CalendarEventRecords[i].CHEAT_FORCE_ACTIVE = true;
			}
			else
			{
				CalendarEventRecords[i].CHEAT_FORCE_ACTIVE = false;	
			}
		}
	}
	
	public void CheatAlwaysActiveAll(bool forceActive)
	{
		foreach(var eventSchema in CalendarEventRecords)
		{
			if(forceActive)
			{
				eventSchema.CHEAT_FORCE_ACTIVE = forceActive;
			}
			else
			{
				eventSchema.CHEAT_FORCE_ACTIVE = null;
			}
		}
	}
}
