/// <summary>
/// A calendar event's time ran out.
/// </summary>
public class OnEventTimerCompleteEventData : GameEventData
{
	public CalendarEventSchema mExpiredEvent;

	public OnEventTimerCompleteEventData(CalendarEventSchema expiredEvent)
	{
		mExpiredEvent = expiredEvent;
	}
}
