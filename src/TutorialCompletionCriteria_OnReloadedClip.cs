/// <summary>
/// Completes when the player's weapon reports the OnReloadedClip reload state. Activate subscribes
/// OnReloadEvent to WeaponReloadEventData on the GameEventBroker, and Deactivate unsubscribes it.
/// Other characters and other states are ignored, and a match sets the flag directly, without
/// calling OnCompletedCriteria.
/// </summary>
public class TutorialCompletionCriteria_OnReloadedClip : TutorialCompletionCriteria
{
	public TutorialCompletionCriteria_OnReloadedClip()
	{
		dynamicType = "TutorialCompletionCriteria_OnReloadedClip";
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
		
		if ( data.mState != WeaponReloadEventData.ReloadState.OnReloadedClip )
		{
			return;
		}

	    complete = true;
	}
}
