/*
 * Base for behaviours that a map icon triggers: it stores the campaign node, and subclasses
 * override reset and run.
 */
using UnityEngine;

public class IconAction : MonoBehaviour
{
    protected CampaignNode CampaignNode;
    public virtual void Initialize(CampaignNode node)
    {
        CampaignNode = node;
    }

    public virtual void ResetAction()
    {
    }

    public virtual void DoAction()
    {
    }

    public virtual void ResetData()
    {
        CampaignNode = null;
    }
}
