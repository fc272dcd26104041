/// <summary>
/// The enemy's intro animation started or ended.
/// </summary>
public class IntroAnimationEvent : GameEventData
{
	public enum EventType
	{
		OnStart,
		OnEnd,
	}

	public EventType EventTypeName;

	public IntroAnimationEvent(EventType eventType)
	{
		EventTypeName = eventType;
	}
}
