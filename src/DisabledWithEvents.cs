/*
 * On each safe enable, activates or deactivates every listed object depending on whether
 * CombatContextManager reports events disabled; null entries are skipped.
 */
using UnityEngine;

public class DisabledWithEvents : SafeEnable_Monobehaviour 
{
    public GameObject[] objectsToDisable;
    
    public override void OnSafeEnable()
    {
        foreach(GameObject g in objectsToDisable)
        {
            if(g != null)
            {
                if(Singleton<CombatContextManager>.Instance.EventsDisabled)
                {
                    g.SetActive(false);
                }
                else
                {
                    g.SetActive(true);
                }
            }
        }
    }
}
