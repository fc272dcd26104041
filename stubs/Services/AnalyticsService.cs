// Stand-in for the analytics service behind the game's AnalyticsEvents (the game's code does not name it): each event
// and its values are reported.
public static class AnalyticsService
{
	public static void LogEvent(string name, params object[] values)
	{
		ServiceReport.Report("Analytics." + name, values);
	}
}
