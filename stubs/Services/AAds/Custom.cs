// Stand-in for the AAds plug-in's custom overlay buttons: keeps which are shown and where, and reports each change.
using System.Collections.Generic;

namespace AAds
{
	public static class Custom
	{
		private static readonly HashSet<string> sShown = new HashSet<string>();

		public static bool IsActive(string id)
		{
			return sShown.Contains(id);
		}

		public static void Show(string id, int width, int height, int gravity)
		{
			sShown.Add(id);
			ServiceReport.Report("Custom.Show", id, width, height, gravity);
		}

		public static void Hide(string id)
		{
			sShown.Remove(id);
			ServiceReport.Report("Custom.Hide", id);
		}

		public static void SetPadding(string id, int left, int top, int right, int bottom)
		{
			ServiceReport.Report("Custom.SetPadding", id, left, top, right, bottom);
		}
	}
}
