/// <summary>
/// The shootout was paused or resumed.
/// </summary>
public class OnPauseShootoutEventData : GameEventData
{
	public bool Paused;

	public OnPauseShootoutEventData(bool paused)
	{
		Paused = paused;
	}
}
