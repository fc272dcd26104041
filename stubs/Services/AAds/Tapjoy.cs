// Stand-in for the AAds plug-in's Tapjoy offers: the offer wall opens when asked and the player closes it after one
// whole frame; points and actions are reported.
using UnityEngine;

namespace AAds
{
	public static class Tapjoy
	{
		private static int sFramesLeftOpen;

		public static bool isOfferWallOpen
		{
			get { return sFramesLeftOpen > 0; }
		}

		public static void OpenOfferWall()
		{
			ServiceReport.Report("Tapjoy.OpenOfferWall");
			if (sFramesLeftOpen == 0)
			{
				PlayerLoop.FrameEnded += CountFrame;
			}
			sFramesLeftOpen = 2;
		}

		private static void CountFrame()
		{
			if (--sFramesLeftOpen == 0)
			{
				PlayerLoop.FrameEnded -= CountFrame;
			}
		}

		public static void GetPoints()
		{
			ServiceReport.Report("Tapjoy.GetPoints");
		}

		public static void ActionComplete(string actionId)
		{
			ServiceReport.Report("Tapjoy.ActionComplete", actionId);
		}
	}
}
