// Stand-in for the Unity engine's NetworkReachability and Application.internetReachability: this machine's network
// as the device reports it (settable; the services' stand-ins are on this machine, so reachable by default).
namespace UnityEngine
{
	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork
	}

	public static partial class Application
	{
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
	}
}
