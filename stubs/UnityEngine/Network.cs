// Stand-in for the Unity engine's built-in networking: NetworkView and RPCMode. There are no peers: an RPC reaches the
// local object only when its mode includes this player (All, AllBuffered).
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum RPCMode
	{
		Server = 0,
		Others = 1,
		OthersBuffered = 5,
		All = 2,
		AllBuffered = 6
	}

	public partial class NetworkView : Behaviour
	{
		/// <summary>Calls the [RPC] method of that name on this object's scripts when the mode includes this player.</summary>
		public void RPC(string name, RPCMode mode, params object[] args)
		{
			if (mode != RPCMode.All && mode != RPCMode.AllBuffered)
			{
				return;
			}
			foreach (MonoBehaviour mb in GetComponents<MonoBehaviour>())
			{
				MethodInfo m = mb.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.FirstOrDefault(x => x.Name == name && x.IsDefined(typeof(UnityEngine.RPC), true) && x.GetParameters().Length == args.Length);
				if (m != null)
				{
					m.Invoke(mb, args);
				}
			}
		}
	}
}
