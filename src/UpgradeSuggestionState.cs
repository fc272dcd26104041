/*
 * Progression state that offers a Yes/No popup sending the player to the inventory after a streak
 * of losses. A menu-loaded handler arms bCanInvoke when the campaign fights map opens with a loss
 * streak that is a positive multiple of the configured limit. ShouldInvoke consumes that flag
 * once. Entering the state shows the popup, and any answer queues the Arbiter state.
 */
using UnityEngine;
using MobsterShootout.UI;

public class UpgradeSuggestionState : ProgressionState
{
    private bool bCanInvoke = false;
    private FSM mFsm;
    /// <summary>
    /// Holds the streak value that last armed the popup, so each count triggers only once; -1 means
    /// none.
    /// </summary>
    private int iLastTriggerLoss = -1;
    private int iMaxLossesInARow = 3;
    private const string strHeaderRef = "popup_upgrade_header";
    private const string strBodyRef = "popup_upgrade_body";
    private string strHeaderMsg = string.Empty;
    private string strBodyMsg = string.Empty;

    public override void Init(FSM fsm)
    {
        SingletonMonoBehaviour<GameEventBroker>.Instance.SubscribeForEvent<OnMenuLoadedEventData>(OnEnterFightsMap);
        SingletonSpawningMonoBehaviour<DesignerVariables>.Instance.TryGetVariable<int>("Tutorials", "MaxLossInRowForUpgradeSugesstion", out iMaxLossesInARow, 3);

        mFsm = fsm;
        
        strHeaderMsg = StringUtils.GetStringFromStringRef(@"LocalizedStrings." + strHeaderRef);
        strBodyMsg = StringUtils.GetStringFromStringRef(@"LocalizedStrings." + strBodyRef);
    }

    public override void Shutdown(FSM fsm)
    {
        if (SingletonMonoBehaviour<GameEventBroker>.Exists)
        {
            SingletonMonoBehaviour<GameEventBroker>.Instance.UnsubscribeForEvent<OnMenuLoadedEventData>(OnEnterFightsMap);
        }
    }

    private void OnEnterFightsMap(object sender, GameEventData eData)
    {
        OnMenuLoadedEventData lastMenuScene = (OnMenuLoadedEventData)eData;
        if (lastMenuScene.menu != OnMenuLoadedEventData.Menu.CampaignLocalFightsMap)
        {
            return;
        }

        int iTotalLossesInARow = SaveData.Instance.playerSave.TotalLossesInARow;

        // A lower streak means it was reset and rebuilt, so the last trigger is forgotten; for
        // example, last 3 and now 2 allows 3 to trigger again.
        if (iTotalLossesInARow < iLastTriggerLoss)
        {
            iLastTriggerLoss = -1;
        }

        // With a limit of 3, streaks of 3, 6 and 9 arm the flag, but a repeat visit at 3 does not.
        if (iTotalLossesInARow != 0 &&
            iTotalLossesInARow % iMaxLossesInARow == 0 &&
            iTotalLossesInARow != iLastTriggerLoss)
        {
            iLastTriggerLoss = iTotalLossesInARow;
            bCanInvoke = true;
        }
    }

    public override void OnEnter(FSM fsm, int prevState)
    {
        Popup.Show(strHeaderMsg,
                   strBodyMsg, 
                   Popup.ButtonOptions.YesNo,
                   OnPopupResponseAction);
    }

    public override void OnExit(FSM fsm, int nextState)
    {
    }

    protected void OnPopupResponseAction(Popup.PopupResult response)
    {
        if (response == Popup.PopupResult.Yes)
        {
            GotoInventoryMenu();
        }

        mFsm.QueueState(ProgressionStateManager.States.Arbiter);
    }

    protected void GotoInventoryMenu()
    {
        GluiActionSender.SendGluiAction("Menu_Inventory", null, null);
    }

    public override bool ShouldInvoke()
    {
        if (SaveData.Instance.playerSave.TotalLossesInARow <= 0)
        {
            bCanInvoke = false;
            iLastTriggerLoss = -1;
        }

        // The suggestion is held back until the upgrade tutorial branch is complete, and an armed
        // flag is discarded rather than kept for later.
        if (!SingletonSpawningMonoBehaviour<TutorialManager>.Instance.IsTutorialBranchComplete("UpgradeTutorial"))
        {
            bCanInvoke = false;
        }

        // Returning true clears the flag, so one trigger yields one popup.
        if (bCanInvoke)
        {
            bCanInvoke = false;
            return true;
        }

        return false;
    }
}
