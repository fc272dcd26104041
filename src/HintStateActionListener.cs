/*
 * Component that accepts Glui actions but handles none of them.
 */
using UnityEngine;

public class HintStateActionListener : MonoBehaviour, IGluiActionHandler
{
    /// <summary>
    /// It returns false for every action, sender and data.
    /// </summary>
    public bool HandleAction(string action, GameObject sender, object data)
    {
        return false;
    }
}
