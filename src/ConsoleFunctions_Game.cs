/*
 * Static class whose register method has an empty body and does nothing when called.
 */
using UnityEngine;

public static class ConsoleFunctions_Game
{
    public static void register()
    {
    }
}
