/// <summary>
/// The event difficulty popup is shown.
/// </summary>
public class OnShowEventDifficultyPopupEventData : GameEventData
{
}
