// Stand-in for the Zenmetor advertising plug-in: "free credits" opens the Tapjoy offer wall, "more games" is reported.
namespace Zenmetor.Plugins.AAds
{
	public static class Advertising
	{
		public static void LaunchGetFreeCredits()
		{
			ServiceReport.Report("Advertising.LaunchGetFreeCredits");
			global::AAds.Tapjoy.OpenOfferWall();
		}

		public static void LaunchGetMoreGames()
		{
			ServiceReport.Report("Advertising.LaunchGetMoreGames");
		}
	}
}
