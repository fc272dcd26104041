/*
 * On enable, fills the region number using the localized "Event_Region" format with the region
 * index, and fills the region name; missing text fields, or no current region data, are skipped.
 */
using UnityEngine;

public class LocalFightsMapHeader : SafeEnable_Monobehaviour
{
    public GluiText regionNumberText;
    public GluiText regionNameText;

    public override void OnSafeEnable()
    {
        RegionData data = Singleton<CombatContextManager>.Instance.CurrentRegionData ;
        if (data != null)
        {
            if (regionNumberText != null)
            {
                string regionStr = StringUtils.GetStringFromStringTag("Event_Region");
                regionNumberText.Text = string.Format(regionStr, data.GetIndex());
            }
            if (regionNameText != null)
            {
                regionNameText.Text = Singleton<CombatContextManager>.Instance.CurrentRegionData.GetName();
            }
        }
    }
}
