using MobsterShootout.UI;

/// <summary>
/// The loading screen's status changed, loading toward an environment.
/// </summary>
public class LoadingEventData : GameEventData
{
	public LoadingScreen.LoadStatus mLoadStatus;
	public string mTargetEnvironment;

	public LoadingEventData(LoadingScreen.LoadStatus loadStatus, string targetEnvironment)
	{
		mLoadStatus = loadStatus;
		mTargetEnvironment = targetEnvironment;
	}
}
