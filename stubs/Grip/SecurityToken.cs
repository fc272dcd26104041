// Stand-in for the GameSpy SDK's security token: the signed-in account's name and profile id.
namespace Gamespy.Common
{
	public class SecurityToken
	{
		public SecurityToken(string loginName, int profileId)
		{
			LoginName = loginName;
			ProfileId = profileId;
		}

		public string LoginName { get; private set; }

		public int ProfileId { get; private set; }
	}
}
