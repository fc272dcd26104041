// Stand-in for the multiplayer service's player status: keeps the status that each lobby object sets and reports it.
using System.Collections.Generic;
using UnityEngine;

public static class MultiplayerStatus
{
	public enum PlayerStatus
	{
		Available,
		Busy
	}

	private static readonly Dictionary<MonoBehaviour, PlayerStatus> sStatus = new Dictionary<MonoBehaviour, PlayerStatus>();

	/// <summary>The player's status: Busy while any live lobby object says so.</summary>
	public static PlayerStatus Status
	{
		get
		{
			foreach (KeyValuePair<MonoBehaviour, PlayerStatus> entry in sStatus)
			{
				if (entry.Key != null && entry.Value == PlayerStatus.Busy)
				{
					return PlayerStatus.Busy;
				}
			}
			return PlayerStatus.Available;
		}
	}

	public static void SetStatus(MonoBehaviour source, PlayerStatus status)
	{
		sStatus[source] = status;
		ServiceReport.Report("MultiplayerStatus.SetStatus", source.name, status);
	}
}
