/// <summary>
/// A map scroll started or finished.
/// </summary>
public class OnMapScrollEventData : GameEventData
{
	public enum EventType
	{
		Started,
		Done,
	}

	public EventType mEventType;

	public OnMapScrollEventData(EventType eventType)
	{
		mEventType = eventType;
	}
}
