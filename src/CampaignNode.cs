/*
 * Turns CombatContextManager's current flat node list into a tree. Each constructor runs
 * Initialize, which asks GetChildren for the child records of its own record and constructs a
 * CampaignNode for each, so the whole subtree is built during construction and the list is
 * rescanned once per node. ForEachNode and the ToString overloads then walk the finished tree.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
      
public class CampaignNode
{
    public string Name = string.Empty;
    public ICampaignDataNode ContextData { get; protected set; }

    public CampaignNode mParent { get; protected set; }
    public List<CampaignNode> mChildren;
    /// <summary>
    /// 1-based position of this node's record in CombatContextManager's current node list, or -1
    /// when the record is not in it; set from GetChildren.
    /// </summary>
    public int miCampaignIndex { get; protected set; }
    public bool mInTree;

    public int IconIndex { get; set; }
    public Vector3 SplineOffset { get; set; }
    public float iconRotation {get; set; }

    public Dictionary<string, object> MetaData = new Dictionary<string, object>();

    public CampaignNode(CampaignNode parent, ICampaignDataNode fightData)
    {
        Initialize(parent, fightData, -1);
    }

    public CampaignNode(CampaignNode parent, ICampaignDataNode fightData, int iRegion)
    {
        Initialize(parent, fightData, iRegion);
    }

    protected void Initialize(CampaignNode parent, ICampaignDataNode contextData, int iRegion)
    {
        mParent = parent;
        ContextData = contextData;
        Name = ContextData.GetName();

        int iIndex = -1;
        ICampaignDataNode[] children = GetChildren(ContextData, out iIndex);
        miCampaignIndex = iIndex;

        mChildren = new List<CampaignNode>();
        foreach( ICampaignDataNode fd in children )
        {
            mChildren.Add( new CampaignNode(this, fd) );
        }
    }

    /// <summary>
    /// Returns null when parent is null or has no children; otherwise returns the first of this
    /// node's own children whose branch is nonzero and differs from parent's branch, or null if
    /// there is none.
    /// </summary>
    public CampaignNode GetBranchedChildNode( CampaignNode parent )
    {
        if(parent == null || parent.mChildren.Count <= 0)
            return null;

        foreach(CampaignNode node in mChildren )
        {
            if(node.ContextData.GetBranch() != 0 && node.ContextData.GetBranch() != parent.ContextData.GetBranch())
            {
                return node ;
            }
        }
        return null;
    }

    /// <summary>
    /// Pre-order depth-first walk: calls the action on parent, then recurses into each child in
    /// list order, starting from the given node rather than from this instance.
    /// </summary>
    public void ForEachNode(CampaignNode parent, Action<CampaignNode> fightNodeFunc)
    {
        if (fightNodeFunc == null)
           return;

        fightNodeFunc(parent);
        if(parent.mChildren.Count == 0)
            return;

        foreach(CampaignNode node in parent.mChildren)
            ForEachNode(node, fightNodeFunc);
    }

    int GetRecordCount()
    {
        return Singleton<CombatContextManager>.Instance.CurrentNodeList.Count;
    }

    ICampaignDataNode GetRecord(int iIndex)
    { 
        return Singleton<CombatContextManager>.Instance.CurrentNodeList[iIndex];
    }

    ICampaignDataNode[] GetChildren( ICampaignDataNode parent, out int iParentIndex)
    {
        bool bSecondBranch = false;
        List<ICampaignDataNode> children = new List<ICampaignDataNode>();
        iParentIndex = -1;

        int iCountOffset = 1; // starts 1 based.
        // i runs from 1 to Count and reads record i-1, so iParentIndex comes out as the record's
        // 1-based position.
        for(int i = 1; i < GetRecordCount() + iCountOffset; i++) // scan entire list for the record.
        {
            ICampaignDataNode child = GetRecord(i-iCountOffset);
            if(child == parent) 
            {
                iParentIndex = i;
                continue;
            }
            else if ( iParentIndex == -1 ) // skip records until the parent has been found.
            {
                continue;
            }

            // Catch the Win/Loss determined branches
            if ( bSecondBranch == false 
                 && i > iParentIndex // Make sure they are found after the parent.
                 && parent.GetBranch() == child.GetBranch())
            {
                // Only the first record after the parent that passes this test is taken. Example:
                // records A(branch 0), B(branch 0), C(branch 1, parent = A's index) give A the
                // child B by this rule and C by the parent-index rule below.
                if ( child.GetBranch() != 0 || parent.GetBranch() == 0 )
                {
                    children.Add( child );
                    bSecondBranch = true;
                    continue;
                }
            }

            // Every later record whose parent field equals this record's index becomes a child,
            // whatever its branch.
            if (parent.GetIndex() == child.GetParent() )
            {
                children.Add(child);
            }
        }

        return children.ToArray();
    }

    /// <summary>
    /// Returns the root name, then each child subtree after \r\n; ToString(int) adds one dash per
    /// depth and joins deeper levels with \n. Root R, child A, grandchild B gives R, -A, --B on
    /// three lines.
    /// </summary>
    public override String ToString()
    {
        string str = ContextData.GetName();
        foreach(CampaignNode c in mChildren)
            str += "\r\n" + c.ToString(1);
        return str;
    }

    public string ToString(int iIndex )
    {
        string str = string.Empty;
        for(int i = 0; i < iIndex; i++)
            str += "-";
        str += ContextData.GetName();
        foreach(CampaignNode c in mChildren)
        {
            str += "\n";
            str += c.ToString(iIndex+1);
        }
        return str;
    }
}
