// Stand-in for the PrivetorLogger library: the game imports its API namespace and calls nothing in it.
namespace PrivetorLogger.API
{
	internal static class LoggerApi
	{
	}
}
