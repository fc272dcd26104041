// Stand-in for the outside services' own consoles (ads, offers, tracking, sign-in, device plug-ins): the record of what the game asked of them.
using System.Collections.Generic;
using UnityEngine;

public static class ServiceReport
{
	/// <summary>Each request as "Service.Call argument ...", in order.</summary>
	public static readonly List<string> Requests = new List<string>();

	public static void Report(string service, params object[] args)
	{
		string request = service + (args.Length > 0 ? " " + string.Join(" ", args) : string.Empty);
		Requests.Add(request);
		Debug.Log("[service] " + request);
	}
}
