using System;
using UnityEngine;

/// <summary>
/// Small general helpers.
/// </summary>
public static class GenericUtils
{
	/// <summary>
	/// Calls the action if there is one; an exception it throws is logged, not passed on.
	/// </summary>
	public static void TryInvoke(Action action)
	{
		if (action == null)
		{
			return;
		}
		try
		{
			action();
		}
		catch (Exception e)
		{
			Debug.LogException(e);
		}
	}

	/// <summary>
	/// The caller's stack, as text.
	/// </summary>
	public static string StackTrace()
	{
		return new System.Diagnostics.StackTrace(1, true).ToString();
	}
}
