// Stand-in for the Grip SDK's GameSpy account sign-in: accounts are lines "name<TAB>password<TAB>profile id" in
// accounts.txt of the cloud folder; a new name makes a new account; each sign-in is reported.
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

		public static Gamespy.Common.Result LogIn(string loginName, string password)
		{
			ServiceReport.Report("GameSpyAccountManager.LogIn", loginName);
			SecurityToken = null;
			string file = Path.Combine(CloudFile.Folder, "accounts.txt");
			string[][] accounts = File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('\t')).ToArray() : new string[0][];
			string[] account = accounts.FirstOrDefault(a => a[0] == loginName);
			if (account == null)
			{
				account = new string[] { loginName, password, (accounts.Length + 1).ToString() };
				Directory.CreateDirectory(CloudFile.Folder);
				File.AppendAllText(file, string.Join("\t", account) + "\n");
			}
			if (account[1] != password)
			{
				return Gamespy.Common.Result.LoginFailed;
			}
			SecurityToken = new SecurityToken(loginName, int.Parse(account[2]));
			return Gamespy.Common.Result.CloudSpecificSuccess;
		}

		public static void LogOut()
		{
			SecurityToken = null;
		}
	}
}
