/*
 * Singleton logger whose output is named Update.
 */
using UnityEngine;

public class UpdateLogger : LoggerSingleton<UpdateLogger>
{
	public UpdateLogger()
	{
		SetLoggerName("Update");
	}
}
