using System;
using UnityEngine;

/// <summary>
/// The time the server vouches for. Until a server time is set the time
/// is unknown and read as DateTime.MinValue; once set it runs on with the real time of the game.
/// Handlers hear when it becomes trusted.
/// </summary>
public static class ServerTime
{
	public delegate void OnServerTimeValidationChanged(bool isTimeTrusted);

	private static OnServerTimeValidationChanged sHandlers;
	private static bool sbTrusted;
	private static DateTime sServerUTCTime;
	private static float sfSetAtRealTime;

	public static void AddOnServerTimeValidationChangedHandler(OnServerTimeValidationChanged handler)
	{
		sHandlers += handler;
	}

	public static void RemoveOnServerTimeValidationChangedHandler(OnServerTimeValidationChanged handler)
	{
		sHandlers -= handler;
	}

	/// <summary>
	/// A time answer from the server, in UTC.
	/// </summary>
	public static void SetServerTime(DateTime utcTime)
	{
		sServerUTCTime = utcTime.ToUniversalTime();
		sfSetAtRealTime = Time.realtimeSinceStartup;
		if (!sbTrusted)
		{
			sbTrusted = true;
			if (sHandlers != null)
			{
				sHandlers(true);
			}
		}
	}

	public static DateTime GetCurrentUTCTime()
	{
		if (!sbTrusted)
		{
			return DateTime.MinValue;
		}
		return sServerUTCTime.AddSeconds(Time.realtimeSinceStartup - sfSetAtRealTime);
	}

	public static DateTime GetCurrentLocalTime()
	{
		DateTime utc = GetCurrentUTCTime();
		return utc == DateTime.MinValue ? DateTime.MinValue : utc.ToLocalTime();
	}
}
