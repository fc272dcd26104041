/// <summary>
/// The level-up popup is shown.
/// </summary>
public class OnShowLevelUpPopupEventData : GameEventData
{
}
