using UnityEngine;

/// <summary>
/// Whether the device can reach the internet, as the device reports it; asked before opening ads, offers and the bank.
/// </summary>
public class InternetReachability : SingletonSpawningMonoBehaviour<InternetReachability>
{
	public bool InternetReachable
	{
		get { return Application.internetReachability != NetworkReachability.NotReachable; }
	}
}
