/// <summary>
/// The base of every event sent through the GameEventBroker.
/// </summary>
public class GameEventData
{
}
