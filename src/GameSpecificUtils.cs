/*
 * Static helpers that log designer errors with an optional GameObject name, delete and save all
 * PlayerPrefs, reverse a string, and report whether a shootout is running.
 */
using UnityEngine;

public static class GameSpecificUtils
{
    public static void LogDesignerError(string errorMsg, GameObject objContext = null)
    {
        string prefix = "Designer Error: ";
        if (objContext != null)
        {
            prefix = "Designer Error: On GameObject (\"" + objContext.name + "\"): ";
        }
        string message = prefix + errorMsg;
        Debug.LogError(message);
    }

    public static void DestroyAllPlayerPrefs()
    {
        Debug.Log("!! (dps) DestroyAllPlayerPrefs!");
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
    }

    public static string ReverseString(string strText)
    {
        char[] chars = strText.ToCharArray();
        // Swaps mirror-image pairs up to the midpoint. For "abcde" the loop runs twice, swapping
        // a/e and b/d, and leaves the middle 'c' in place.
        for (int i = 0; i < (chars.Length / 2); i++)
        {
            int index = (chars.Length - 1) - i;
            char ch = chars[index];
            chars[index] = chars[i];
            chars[i] = ch;
        }
        return new string(chars);
    }

    public static bool IsCurrentlyInShootout()
    {
        // Returns false when no ShootoutManager exists, instead of reading Instance.
        if (!SingletonMonoBehaviour<ShootoutManager>.Exists)
        {
            return false;
        }
        return SingletonMonoBehaviour<ShootoutManager>.Instance.InShootout;
    }
}
