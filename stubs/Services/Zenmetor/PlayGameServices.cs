// Stand-in for the Zenmetor social plug-in's Play Game Services: signed in when the GAME_SOCIAL_USER setting names a
// player; scores are reported.
using System;

namespace Zenmetor.Plugins.ASocial
{
	public static class PlayGameServices
	{
		public static bool IsSignedIn
		{
			get { return !string.IsNullOrEmpty(PlayerId); }
		}

		/// <summary>The signed-in player's id, null when no one is signed in.</summary>
		public static string PlayerId
		{
			get { return Environment.GetEnvironmentVariable("GAME_SOCIAL_USER"); }
		}

		public static void SubmitScore(string leaderboardId, int score)
		{
			ServiceReport.Report("PlayGameServices.SubmitScore", leaderboardId, score);
		}
	}
}
