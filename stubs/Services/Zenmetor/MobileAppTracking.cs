// Stand-in for the Zenmetor MobileAppTracking plug-in: each tracked action is reported.
namespace Zenmetor.MobileAppTracking
{
	public static class MobileAppTracking
	{
		public static void TrackAction(string action)
		{
			ServiceReport.Report("MobileAppTracking.TrackAction", action);
		}
	}
}
