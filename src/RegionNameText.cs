/*
 * When safely enabled, sets the text to the current region's name, leaving it unchanged if the
 * text or the region data is missing.
 */
using UnityEngine;

public class RegionNameText : SafeEnable_Monobehaviour 
{	
    public GluiText regionText;

    public override void OnSafeEnable()
    {
        if (regionText != null && Singleton<CombatContextManager>.Instance.CurrentRegionData != null)
        {
            regionText.Text = Singleton<CombatContextManager>.Instance.CurrentRegionData.GetName();
        }
    }
}
