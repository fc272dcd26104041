// Stand-in for the Grip network SDK's GripNetwork: the outcome of its requests, and whether the network side is ready
// (a GameSpy account is signed in).
namespace GripNetwork
{
	public enum Result
	{
		Success,
		Failed
	}

	public static class GripNetwork
	{
		public static bool Ready
		{
			get { return GameSpyAccountManager.SecurityToken != null; }
		}
	}
}
