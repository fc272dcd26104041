/// <summary>
/// The single-player fight against one enemy on rails.
/// </summary>
public class SPSingleGameMode : GameMode
{
	public override EGameModeType GetGameModeType()
	{
		return EGameModeType.SPSingle;
	}
}
