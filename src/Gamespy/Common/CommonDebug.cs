/*
 * Sends log text to the Unity console, but the Conditional attribute removes every Log call unless
 * LOGGING_LEVEL_ERROR is defined.
 */
using System.Diagnostics;
using UnityEngine;

using Debug = System.Diagnostics.Debug;

namespace Gamespy.Common
{
    public static class CommonDebug
    {
        [Conditional("LOGGING_LEVEL_ERROR")]
        public static void Log(string logString)
        {
            UnityEngine.Debug.Log(logString);
        }
    }
}
