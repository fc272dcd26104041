/// <summary>
/// The awards popup is shown.
/// </summary>
public class OnShowPopupAwardEventData : GameEventData
{
}
