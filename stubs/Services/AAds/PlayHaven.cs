// Stand-in for the AAds plug-in's PlayHaven placements: a placement shown is reported, no ad content is served.
namespace AAds
{
	public static class PlayHaven
	{
		public static void Show(string placement)
		{
			ServiceReport.Report("PlayHaven.Show", placement);
		}
	}
}
