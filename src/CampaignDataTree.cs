/*
 * Builds a CampaignNode tree rooted at the first record of CombatContextManager's current node
 * list, and offers the root and a depth-first walk over every node.
 */
using System;
using UnityEngine;
      
public class CampaignDataTree
{
    CampaignNode mRoot;
    
    public CampaignDataTree()
    {
        // mRoot stays null when that list is null or empty, so GetRootNode then returns null and
        // ForEachNode does nothing.
        ICampaignDataNode root = GetRootRecord();
        if(root != null)
            mRoot = new CampaignNode(null, root);
    }

    public ICampaignDataNode GetRootRecord()
    {
        if(Singleton<CombatContextManager>.Instance.CurrentNodeList == null 
            || Singleton<CombatContextManager>.Instance.CurrentNodeList.Count <= 0)
            return null;
        return Singleton<CombatContextManager>.Instance.CurrentNodeList[0];
    }

    public CampaignNode GetRootNode()
    {
        return mRoot;
    }
    
    public void ForEachNode(Action<CampaignNode> fightNodeFunc)
    {
        if (fightNodeFunc == null || mRoot == null)
            return;
        mRoot.ForEachNode(mRoot, fightNodeFunc);
    }

    public override String ToString()
    {
        return mRoot.ToString();
    }
}
