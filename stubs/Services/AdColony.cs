// Stand-in for the AdColony plug-in's video-for-currency ads: a video asked for is reported and plays through the
// game's callbacks, with no reward since no one watched it.
public static class AdColony
{
	public delegate void VideoStartedDelegate();

	public delegate void VideoFinishedDelegate();

	public delegate void V4VCResultDelegate(bool success, string name, int amount);

	public static VideoStartedDelegate OnVideoStarted;

	public static VideoFinishedDelegate OnVideoFinished;

	public static V4VCResultDelegate OnV4VCResult;

	public static bool IsV4VCAvailable()
	{
		return true;
	}

	public static void ShowV4VC(bool showPrePopup)
	{
		ServiceReport.Report("AdColony.ShowV4VC", showPrePopup);
		if (OnVideoStarted != null)
		{
			OnVideoStarted();
		}
		if (OnVideoFinished != null)
		{
			OnVideoFinished();
		}
		if (OnV4VCResult != null)
		{
			OnV4VCResult(false, string.Empty, 0);
		}
	}
}
