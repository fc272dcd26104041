/*
 * Opens a map menu after setting the region context from mData.combatContext. When ParamA is set,
 * it is parsed as a region number and selects a local map. The campaign context gets the fights
 * map, and any other context gets the events map.
 */
using System;

public class GotoMapMenu : TutorialCommand
{
	public GotoMapMenu( TutorialCommandSchema data )
	: base( data )
	{
	}
	
	public override void Invoke ()
	{
		if ( mData == null )
		{
			return;
		}
		
		base.Invoke ();
		
		Singleton<CombatContextManager>.Instance.CurrentRegionContext = mData.combatContext;
		// Without a region number the wide map opens: the campaign picks the region map, any other
		// context the events map.
		if( String.IsNullOrEmpty( mData.ParamA ) )
		{
			if( Singleton<CombatContextManager>.Instance.CurrentRegionContext == CombatContextManager.CombatContext.Campaign )
			{
				GluiActionSender.SendGluiAction("Menu_RegionMap", null, null);
			}
			else
			{
				GluiActionSender.SendGluiAction("Menu_EventsMap", null, null);
			}
		}
		else
		{
			int iRegionNumber = 0;
			// A non-numeric ParamA stops here with the context already changed, so no menu opens
			// and CurrentRegion keeps its old value.
			if( !int.TryParse( mData.ParamA, out iRegionNumber) )
			{
				return;
			}
			
			Singleton<CombatContextManager>.Instance.CurrentRegion = iRegionNumber;
			if( Singleton<CombatContextManager>.Instance.CurrentRegionContext == CombatContextManager.CombatContext.Campaign )
			{
				GluiActionSender.SendGluiAction("Menu_LocalFightsMap", null, null);
			}
			else
			{
				GluiActionSender.SendGluiAction("Menu_LocalEventsMap", null, null);
			}
		}
	}
}
