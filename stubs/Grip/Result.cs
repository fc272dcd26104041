// Stand-in for the GameSpy SDK's request outcome (Gamespy.Common.Result).
namespace Gamespy.Common
{
	public enum Result
	{
		CloudSpecificSuccess,
		CloudSpecificNotFound,
		CloudSpecificError
	}
}
