// Stand-in for the Grip SDK's GameSpy account sign-in: any name and password sign in (the sign-in service is not
// rebuilt); each name keeps the profile id it first got, lines "name<TAB>profile id" in accounts.txt of the cloud
// folder; each sign-in is reported.
using System.IO;
using System.Linq;
using Gamespy.CloudStorage;
using Gamespy.Common;

namespace GripNetwork
{
	public static class GameSpyAccountManager
	{
		/// <summary>The signed-in account's token, null when signed out.</summary>
		public static SecurityToken SecurityToken { get; private set; }

		public static void LogIn(string loginName, string password)
		{
			ServiceReport.Report("GameSpyAccountManager.LogIn", loginName);
			string file = Path.Combine(CloudFile.Folder, "accounts.txt");
			string[][] accounts = File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('\t')).ToArray() : new string[0][];
			string[] account = accounts.FirstOrDefault(a => a[0] == loginName);
			if (account == null)
			{
				account = new string[] { loginName, (accounts.Length + 1).ToString() };
				Directory.CreateDirectory(CloudFile.Folder);
				File.AppendAllText(file, string.Join("\t", account) + "\n");
			}
			SecurityToken = new SecurityToken(loginName, int.Parse(account[1]));
		}
	}
}
