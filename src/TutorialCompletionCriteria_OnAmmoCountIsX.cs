/*
 * Completes when a given character's gun ammo count changes to an exact value. schema.stringRef
 * names a Character.Type, and schema.stringRef2, expanded by DesignerVariables, gives the count.
 * Activate parses both and subscribes to GunAmmoChangeEvent, and Deactivate unsubscribes. A match
 * calls OnCompletedCriteria, so TutorialManager updates at once.
 */
using System;

public class TutorialCompletionCriteria_OnAmmoCountIsX : TutorialCompletionCriteria
{
	private int miDesiredAmmoCount;
	private Character.Type mDesiredCharacter;
	
	public TutorialCompletionCriteria_OnAmmoCountIsX()
	{
		dynamicType = "TutorialCompletionCriteria_OnAmmoCountIsX";
	}
	
	public override void Activate()
	{
		base.Activate();
		
		SingletonMonoBehaviour<GameEventBroker>.Instance.SubscribeForEvent< GunAmmoChangeEvent >( OnAmmoCountChange );
		
		// Grab our desired ammo count.
		string strAmmoCount = SingletonSpawningMonoBehaviour<DesignerVariables>.Instance.ParseString( schema.stringRef2 );
		miDesiredAmmoCount = 0;
		// The subscription is already in place, so a failed parse here still leaves the handler
		// receiving events, with TryParse having set the count to 0.
		if(!int.TryParse(strAmmoCount, out miDesiredAmmoCount))
		{
			GameSpecificUtils.LogDesignerError("Failed to parse \"" + strAmmoCount + "\" as an integer and proper ammo count.");
			return;
		}
		
		mDesiredCharacter = (Character.Type)Enum.Parse(typeof(Character.Type), schema.stringRef);
	}

	public override void Deactivate()
	{
		base.Deactivate();
		
		SingletonMonoBehaviour<GameEventBroker>.Instance.UnsubscribeForEvent< GunAmmoChangeEvent >( OnAmmoCountChange );
	}
	
	public override void LogDetails()
	{
		base.LogDetails();
	}

	protected void OnAmmoCountChange( System.Object sender, GameEventData eData )
	{
		// Make sure we are valid.
		if ( schema == null )
		{
			return;
		}
		
		// Grab our actual ending that we got.
		GunAmmoChangeEvent data = (GunAmmoChangeEvent)eData;
		
		// Make sure we have what we need
		if(String.IsNullOrEmpty( schema.stringRef ) || String.IsNullOrEmpty( schema.stringRef2 ) )
		{
			GameSpecificUtils.LogDesignerError("You must specify a stringRef <AI|Player> and a stringRef2 <AmmoCount>.");
			return;
		}
		
		if(mDesiredCharacter != data.Character)
			return;
		
		// Only exact equality counts: with "Player" and "0", an event reporting 1 does nothing,
		// and one reporting 0 completes.
		if(data.NewAmmoCount == miDesiredAmmoCount)
		{
			OnCompletedCriteria();
		}
	}
}
