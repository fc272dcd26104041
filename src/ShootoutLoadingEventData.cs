/// <summary>
/// A shootout of a game mode is being loaded in an environment.
/// </summary>
public class ShootoutLoadingEventData : GameEventData
{
	public EGameModeType mGameModeType;
	public string mTargetEnvironment;

	public ShootoutLoadingEventData(EGameModeType gameModeType, string targetEnvironment)
	{
		mGameModeType = gameModeType;
		mTargetEnvironment = targetEnvironment;
	}
}
