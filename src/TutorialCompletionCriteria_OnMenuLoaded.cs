/// <summary>
/// Completes when an OnMenuLoadedEventData event carries the menu held in schema.menu. Activate
/// subscribes OnMenuLoaded, and Deactivate unsubscribes it. A match sets the flag directly without
/// calling OnCompletedCriteria, and a null schema ignores every event.
/// </summary>
public class TutorialCompletionCriteria_OnMenuLoaded : TutorialCompletionCriteria
{
	public TutorialCompletionCriteria_OnMenuLoaded()
	{
		dynamicType = "TutorialCompletionCriteria_OnMenuLoaded";
	}
	
	public override void Activate()
	{
		base.Activate();
		
		SingletonMonoBehaviour<GameEventBroker>.Instance.SubscribeForEvent< OnMenuLoadedEventData >( OnMenuLoaded );
	}

	public override void Deactivate()
	{
		base.Deactivate();
		
		SingletonMonoBehaviour<GameEventBroker>.Instance.UnsubscribeForEvent< OnMenuLoadedEventData >( OnMenuLoaded );
	}
	
	public override void LogDetails()
	{
		base.LogDetails();
	}

	protected void OnMenuLoaded( System.Object sender, GameEventData eData )
	{
		// Make sure we are valid.
		if ( schema == null )
		{
			return;
		}
		
		OnMenuLoadedEventData data = (OnMenuLoadedEventData)eData;
		if ( schema.menu == data.menu )
		{
			complete = true;
		}
	}
}
