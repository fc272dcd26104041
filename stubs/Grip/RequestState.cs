// Stand-in for the GameSpy SDK's request state, which a caller polls until Complete.
namespace Gamespy.Common
{
	public enum RequestState
	{
		Beginning,
		Pending,
		Complete
	}
}
