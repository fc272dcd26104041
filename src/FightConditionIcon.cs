/*
 * Runs a map icon's attached IconAction only when the icon's campaign node passes every filter
 * flag that is set. Each time the icon is enabled with a node, the action is bound to that node
 * and reset. Each set flag is then checked in turn against the node's context data or location
 * schema. The first mismatch returns early, which leaves the action in its reset state and
 * MeetsCriteria false.
 */
using UnityEngine;
using System;

public class FightConditionIcon : MapIcon
{
    //if none of IsBossFight and IsNotBossfight is set, things seem to work fine
    public bool IsBossFight;
    public bool IsNotBossFight;
    public bool IsMoneyBagFight;
    public bool IsOnMainBranch;
    public bool IsOnSubBranch;
    public bool RequiresSpecificWeapon;
    /// <summary>
    /// True only after every set filter passed and the action ran on the last enable; it is cleared
    /// at the start of each check.
    /// </summary>
    public bool MeetsCriteria = false;

    public IconAction Action;
    public int IsMissionLevel = -1;

    public override void OnSafeEnable()
    {
        if (Action == null)
        {
            return;
        }

        LocationSchema location = this.CampaignNode.ContextData.GetSchema<LocationSchema>();
        Action.Initialize(this.CampaignNode);
        Action.ResetAction();
        MeetsCriteria = false;

        if (IsBossFight && !this.CampaignNode.ContextData.IsBossFight)
        {
            return;
        }

        if (IsNotBossFight && this.CampaignNode.ContextData.IsBossFight)
        {
            return;
        }

        if (IsMoneyBagFight && !location.IsMoney)
        {
            return;
        }

        if (IsOnMainBranch && !this.CampaignNode.ContextData.IsMainBranch())
        {
            return;
        }

        if (IsOnSubBranch && !this.CampaignNode.ContextData.IsSubBranch())
        {
            return;
        }

        if (RequiresSpecificWeapon && string.IsNullOrEmpty(location.Gun_Requirement))
        {
            return;
        }

        Action.DoAction();
        MeetsCriteria = true;
    }

    public override void ResetData()
    {
        base.ResetData();
        if (Action != null)
        {
            Action.ResetData();
        }
    }
}
