/*
 * Completes when an inventory item whose UID begins with a wanted prefix is selected. Activate
 * reads the prefix from schema.stringRef through DesignerVariables and subscribes to
 * OnInventoryItemSelectedEventData. Deactivate unsubscribes if the broker still exists. A match
 * calls OnCompletedCriteria, so TutorialManager updates at once.
 */
using System;

public class TutorialCompletionCriteria_InventoryItemSelected : TutorialCompletionCriteria
{
	string mstrDesiredUID = String.Empty;
	
	public TutorialCompletionCriteria_InventoryItemSelected()
	{
		dynamicType = "TutorialCompletionCriteria_InventoryItemSelected";
	}
	
	public override void Activate()
	{
		// Without a schema, Activate returns before base.Activate and never subscribes.
		if ( schema == null )
		{
			return;
		}
		
		base.Activate();

		mstrDesiredUID = SingletonSpawningMonoBehaviour<DesignerVariables>.Instance.ParseString( schema.stringRef );
		SingletonMonoBehaviour<GameEventBroker>.Instance.SubscribeForEvent< OnInventoryItemSelectedEventData >( OnInventoryItemSelected );
	}

	public override void Deactivate()
	{
		if ( SingletonMonoBehaviour<GameEventBroker>.Exists )
		{
			SingletonMonoBehaviour<GameEventBroker>.Instance.UnsubscribeForEvent< OnInventoryItemSelectedEventData >( OnInventoryItemSelected );
		}
		
		base.Deactivate();
	}
	
	public override void LogDetails()
	{
		base.LogDetails();
	}

	protected void OnInventoryItemSelected( System.Object sender, GameEventData eData )
	{
		// Make sure we are valid.
		if ( schema == null )
		{
			return;
		}
		
		// Grab our actual ending that we got.
		OnInventoryItemSelectedEventData data = (OnInventoryItemSelectedEventData)eData;
		if ( String.IsNullOrEmpty( data.strItemUID ) ) 
		{
			return;
		}
		
		// This is a prefix match, so a wanted "rifle" accepts "rifle_03".
		if ( data.strItemUID.StartsWith( mstrDesiredUID ) )
		{
			OnCompletedCriteria();
		}
	}
}
