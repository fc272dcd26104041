/// <summary>
/// The event prizes popup is shown.
/// </summary>
public class OnShowPopupEventPrizesEventData : GameEventData
{
}
