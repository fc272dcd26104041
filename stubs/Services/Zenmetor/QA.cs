// Stand-in for the Zenmetor QA plug-in: the game imports its namespace and calls nothing in it.
namespace Zenmetor.QA
{
	internal static class QATools
	{
	}
}
