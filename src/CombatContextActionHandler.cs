/*
 * Routes three GLUI menu actions to a map screen, choosing by campaign or event context and by
 * whether a region is selected. Before routing, each action consumes one-shot completion flags
 * from the persistent data cache. Consuming these flags can clear the current selection and send
 * the player up to the top-level map. Any other action returns false.
 */
using UnityEngine;
using System;

public class CombatContextActionHandler : MonoBehaviour, IGluiActionHandler 
{
    public bool HandleAction(string action, GameObject sender, object data)
    {
		if (action == "Menu_EnterMap")
		{
			// Analytics events are skipped while a tutorial runs. A sender equal to the loading
			// screen's object counts as a return from a fight, and any other sender counts as a
			// return from menus.
			if(!TutorialManager.Exists || !TutorialManager.Instance.IsRunningATutorial)	
			{
				if(SingletonMonoBehaviour<MobsterShootout.UI.LoadingScreen>.Instance.gameObject == sender)
				{
					PlayHavenEvents.OnReturnFromFight();
				}
				else
				{
					PlayHavenEvents.OnReturnToMapFromMenus();
				}
			}
			// Runs before the routing below because it may null CurrentRegion, which changes which
			// map is chosen.
			HandleRegionCompletion();
			if(CombatContextManager.Instance.CurrentRegionContext == CombatContextManager.CombatContext.Event)
			{
				if(CombatContextManager.Instance.CurrentRegion != null)
				{
					if(!CombatContextManager.Instance.CurrentEventWithinTimeRange)
					{
						CombatContextManager.Instance.CurrentRegion = null;
						// The "EventNoLongerActive" flag is saved only when the current UTC time
						// is not DateTime.MinValue.
						if(ServerTime.GetCurrentUTCTime() != System.DateTime.MinValue)
						{
							GluiPersistentDataCache.Instance.Save("EventNoLongerActive", true);
						}
						GluiActionSender.SendGluiAction("Menu_EventsMap", gameObject);
					}
					else
					{
						GluiActionSender.SendGluiAction("Menu_LocalEventsMap", gameObject);
					}
				}
				else
				{
					GluiActionSender.SendGluiAction("Menu_EventsMap", gameObject);
				}
			}
			else
			{
				if(CombatContextManager.Instance.CurrentRegion != null)
				{
					GluiActionSender.SendGluiAction("Menu_LocalFightsMap", gameObject);
				}
				else
				{
					GluiActionSender.SendGluiAction("Menu_RegionMap", gameObject);
				}
			}
            return true;
		}
		else if (action == "CombatContextEvent")
		{
			HandleRegionCompletion();
			// Switching context clears both region and fight, so the new map opens with nothing
			// selected.
			CombatContextManager.Instance.CurrentRegionContext = CombatContextManager.CombatContext.Event;
			CombatContextManager.Instance.CurrentRegion = null;
			CombatContextManager.Instance.CurrentFight = null;
			GluiActionSender.SendGluiAction("Menu_EventsMap", gameObject);
			
			//Events appear in campaign menus, so we need to do this
			SingletonMonoBehaviour<GameEventBroker>.Instance.OnEvent(this, new OnUIObjectSelectedEventData(sender));
			return true;
		}
		else if (action == "CombatContextCampaign")
		{
			HandleRegionCompletion();
			CombatContextManager.Instance.CurrentRegionContext = CombatContextManager.CombatContext.Campaign;
			CombatContextManager.Instance.CurrentRegion = null;
			CombatContextManager.Instance.CurrentFight = null;
			GluiActionSender.SendGluiAction("Menu_RegionMap", gameObject);
            return true;
		}
        return false;
    }
	
	private void HandleRegionCompletion()
	{
		// Both values are cast to bool, so anything stored under these names must be a bool or the
		// cast throws.
		object objLast 			= GluiPersistentDataCache.Instance.GetData("UnlockedNewRegion");
		object objLastEventReg 	= GluiPersistentDataCache.Instance.GetData("LastEventRegionFightComplete");
		
		bool unlockNewRegion = false;
		if(objLast != null)
		{
			unlockNewRegion = (bool)objLast;
			// The unlock flag is consumed whenever it is present. The event flag is read and
			// consumed only in event context when no unlock was pending.
			GluiPersistentDataCache.Instance.Save("UnlockedNewRegion", false);
		}
		
		if(CombatContextManager.Instance.CurrentRegionContext == CombatContextManager.CombatContext.Event
			&& !unlockNewRegion 
			&& objLastEventReg != null)
		{
			unlockNewRegion = (bool)objLastEventReg;
			GluiPersistentDataCache.Instance.Save("LastEventRegionFightComplete", false);
		}
		
		if(unlockNewRegion)
		{
			if(CombatContextManager.Instance.CurrentRegionContext == CombatContextManager.CombatContext.Event)
			{
				// Saved before CurrentRegion is cleared, because CurrentRegionData returns null
				// once it is.
				GluiPersistentDataCache.Instance.Save("CompletedEventRegionData", CombatContextManager.Instance.CurrentRegionData);
			}
			CombatContextManager.Instance.CurrentRegion = null;
			CombatContextManager.Instance.CurrentFight = null;
		}
	}
}
