/*
 * Whenever the icon is enabled with a node, sets a meter to the completion percentage of the
 * region at the node's map index.
 */
using UnityEngine;

public class RegionCompletionIcon : MapIcon
{
    public GluiMeter Meter;

    public override void OnSafeEnable()
    {
        if (Meter == null)
        {
            return;
        }

        Meter.Value = Singleton<CombatContextManager>.Instance.FullRegionDataList[this.CampaignNode.ContextData.MapIndex].percentageComplete;
        Meter.Refresh_Full();
    }
}
