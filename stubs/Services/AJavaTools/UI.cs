// Stand-in for the AJavaTools Android plug-in's native dialogs: each dialog asked for is reported; no one answers it.
namespace AJavaTools
{
	public static class UI
	{
		/// <summary>The Android string resource of that name; none are packaged here, so the name itself.</summary>
		public static string GetString(string name)
		{
			return name;
		}

		public static void ShowAlert(string gameObjectName, string callbackMethod, string title, string message, string button1, string button2, string button3)
		{
			ServiceReport.Report("UI.ShowAlert", gameObjectName, callbackMethod, title, message, button1, button2, button3);
		}

		public static void ShowExitPrompt(string title, string message)
		{
			ServiceReport.Report("UI.ShowExitPrompt", title, message);
		}
	}
}
