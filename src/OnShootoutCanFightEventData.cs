/// <summary>
/// The enemy's intro is over and the fight can begin.
/// </summary>
public class OnShootoutCanFightEventData : GameEventData
{
}
