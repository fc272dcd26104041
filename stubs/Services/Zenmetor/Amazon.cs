// Stand-in for the Zenmetor social plug-in's Amazon game services: scores and syncs are reported.
namespace Zenmetor.Plugins.ASocial
{
	public static class Amazon
	{
		public static void SubmitScore(string leaderboardId, long score)
		{
			ServiceReport.Report("Amazon.SubmitScore", leaderboardId, score);
		}

		public static void Sync(string key, string value)
		{
			ServiceReport.Report("Amazon.Sync", key, value);
		}
	}
}
