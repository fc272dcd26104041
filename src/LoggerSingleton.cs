using UnityEngine;

/// <summary>
/// A singleton logger: each line it writes is tagged with the name set by SetLoggerName.
/// </summary>
public class LoggerSingleton<T> : Singleton<T> where T : class, new()
{
	private static string sLoggerName = typeof(T).Name;

	public static void SetLoggerName(string loggerName)
	{
		sLoggerName = loggerName;
	}

	public void Info(string message)
	{
		Debug.Log("[" + sLoggerName + "] " + message);
	}
}
