/// <summary>
/// Completes when the player's weapon reports leaving the reload state. Activate subscribes
/// OnReloadEvent to WeaponReloadEventData on the GameEventBroker, and Deactivate unsubscribes it.
/// Events for other characters or other reload states are ignored. A match sets the flag directly,
/// without calling OnCompletedCriteria.
/// </summary>
public class TutorialCompletionCriteria_ExitReload : TutorialCompletionCriteria
{
	public TutorialCompletionCriteria_ExitReload()
	{
		dynamicType = "TutorialCompletionCriteria_ExitReload";
	}
	
	public override void Activate ()
	{
		base.Activate ();
		
		SingletonMonoBehaviour<GameEventBroker>.Instance.SubscribeForEvent< WeaponReloadEventData >(OnReloadEvent);
	}

	public override void Deactivate ()
	{
		base.Deactivate ();
		
		SingletonMonoBehaviour<GameEventBroker>.Instance.UnsubscribeForEvent< WeaponReloadEventData >(OnReloadEvent);
	}
	
	public override void LogDetails ()
	{
		base.LogDetails ();
	}

	protected void OnReloadEvent( System.Object sender, GameEventData eData )
	{
		WeaponReloadEventData data = (WeaponReloadEventData)eData;
		
		if ( data.Character != Character.Type.Player )
		{
			return;
		}
		
		if ( data.mState != WeaponReloadEventData.ReloadState.OnReloadExit )
		{
			return;
		}

	    complete = true;
	}
}
