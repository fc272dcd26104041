/*
 * Base for icons bound to a campaign node. OnSafeEnable runs only when a node is set and the
 * object is active, whichever of Initialize or OnEnable happens last, and disabling clears the
 * node.
 */
using UnityEngine;

public class MapIcon : MonoBehaviour
{
    public CampaignNode CampaignNode;

    public virtual void Initialize(CampaignNode node)
    {
        this.CampaignNode = node;

        if (this.gameObject.activeInHierarchy)
        {
            OnSafeEnable();
        }
    }

    public void OnEnable()
    {
        if (CampaignNode != null)
        {
            this.OnSafeEnable();
        }
    }

    public void OnDisable()
    {
        this.ResetData();
    }

    public virtual void ResetData()
    {
        this.CampaignNode = null;
    }

    public virtual void OnDestroy()
    {
        this.CampaignNode = null;
    }

    public virtual void OnSafeEnable()
    {
    }
}
