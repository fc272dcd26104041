/*
 * Singleton that runs tutorial branches stored in the player save. Init runs once, after the data
 * bundle and save system are ready. It registers name-to-type maps for trigger, requirement and
 * completion components, and syncs saved branches with the "TutorialFlow" order table. It then
 * activates the next branch, loads the requirement lists that gate analytics and the inventory and
 * equip buttons, and removes unreviewed branches. Each frame, UpdateLogic updates the active
 * branch. HandleAction feeds actions to an optional menu tracker and then to the active branch, or
 * to every incomplete branch when none is active. Calls to the debug methods are compiled out
 * unless their symbol is defined.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MobsterShootout.UI;
using UnityEngine;

public class TutorialManager : SingletonSpawningMonoBehaviour<TutorialManager>
{
    /// <summary>
    /// Branch name keys. GetBranch compares names case-insensitively, so these can be passed
    /// whatever the stored name's casing.
    /// </summary>
    public const string Tutorial_WelcomeToTheGame = "WelcomeToTheGame";

    public const string Tutorial_Map = "MapIntro";

    public const string Tutorial_Inventory = "InventoryIntro";

    public const string Tutorial_Upgrade = "UpgradeTutorial";

    public const string Tutorial_Armor = "ArmorTutorial";

    public const string Tutorial_Events = "EventsTutorial";
    
    #region private vars
    /// <summary>
    /// At most one branch is current; null when none is.
    /// </summary>
    private TutorialBranch currentActiveBranch = null;

    /// <summary>
    /// Looked up by object name and cached on the first successful call to MenusInitialized.
    /// </summary>
    private GluiStackMachine menuPanelStateMachine;
    private MobsterShootout.UI.Popup_TutorialController popup = null;
    /// <summary>
    /// Null until ExecuteChecksum loads "TutorialFlow"; the ordering helpers return early when it
    /// is null or empty.
    /// </summary>
    private TutorialBranchOrderSchema[] BranchOrderList;

    /// <summary>
    /// Keys are enum member names produced with ToString; values are the component types. Each map
    /// is filled only when empty.
    /// </summary>
    private Dictionary<string, Type> TriggerTypeList = new Dictionary<string, Type>();
    private Dictionary<string, Type> RequirementTypeList = new Dictionary<string, Type>();
    private Dictionary<string, Type> CompletionTypeList = new Dictionary<string, Type>();
    #endregion

	/// <summary>
	/// Init pushes the save data at its end only when this is true.
	/// </summary>
	public bool needSave;

    #region Class_Properties

    public Dictionary<string, Type> TriggerTypes
    {
        get
        {
            return TriggerTypeList;
        }
    }
    public Dictionary<string, Type> RequirementTypes
    {
        get
        {
            return RequirementTypeList;
        }
    }
    public Dictionary<string, Type> CompletionTypes
    {
        get
        {
            return CompletionTypeList;
        }
    }

    public MobsterShootout.UI.Popup_TutorialController Popup
    {
        get
        {
            // Still returns null after logging, so callers must check the result.
            if (popup == null)
            {
                Debug.LogWarning("TutorialManager: no popup!");
            }

            return popup;
        }
    }

    /// <summary>
    /// True only when a branch is set, flagged active and not yet complete.
    /// </summary>
    public bool Active
    {
        get
        {
            if ((currentActiveBranch != null) && (currentActiveBranch.Active) && (currentActiveBranch.Complete == false))
            {
                return true;
            }
            return false;
        }
    }

    public string CurrentActiveBranchName
    {
        get
        {
            if((currentActiveBranch != null) && (!string.IsNullOrEmpty(currentActiveBranch.Name)))
            {
                return currentActiveBranch.Name;
            }            
            return null;
        }
    }

    public bool IsRunningATutorial
    {
        get
        {
            // Active is evaluated first, so currentActiveBranch is known to be non-null before it
            // is dereferenced.
            if (Active && currentActiveBranch.IsRunning)
            {
                return true;
            }
            return false;
        }
    }

    public bool IsControllingPlayerShooting
    {
        get
        {
            if (Active && (currentActiveBranch.CurrentStep != null) && currentActiveBranch.CurrentStep.IsControllingPlayerShooting)
            {
                return true;
            }
            return false;
        }
    }

    public float MinPlayerHealth { get; set; }

    #endregion

    /// <summary>
    /// Checked only by UpdateLogic and HandleAction; Init and the other methods run regardless.
    /// </summary>
    public bool Enabled = true;

    #region Class_Startup

    private void Start()
    {
    }

    /// <summary>
    /// Passing null clears the current branch without saving. Passing the branch that is already
    /// current clears its Active flag, deactivates it if incomplete, then activates it again and
    /// saves, restarting it.
    /// </summary>
    public void SetCurrentActiveBranch(TutorialBranch branch)
    {
        if(branch != null)
        {
            branch.Active = false;
        }
        // A completed previous branch is left as it is; only an unfinished one is deactivated.
        if ((currentActiveBranch != null) && (currentActiveBranch.Complete == false))
        {
            currentActiveBranch.Deactivate();            
        }
        currentActiveBranch = branch;
        if (currentActiveBranch != null)
        {          
            currentActiveBranch.Activate();
            // Each activation of a branch triggers a save through the auto-saver.
            SingletonMonoBehaviour<GripSaveLoad_AutoSaver>.Instance.Save();
        }
    }

    /// <summary>
    /// Linear, case-insensitive scan of the saved branches that returns the first match, or null.
    /// branchName must be non-null because ToLower is called on it.
    /// </summary>
    public TutorialBranch GetBranch(string branchName)
    {
        foreach (TutorialBranch branch in SaveData.Instance.playerSave.Tutorial.branches.list)
        {
            if (branch.Name.ToLower() == branchName.ToLower())
            {
                return branch;
            }
        }
        return null;
    }

    public bool IsTutorialBranchComplete(string branchName)
    {
        if(string.IsNullOrEmpty(branchName))
        {
            return false;
        }

        TutorialBranch desiredBranch = GetBranch(branchName);
        if(desiredBranch == null)
        {
            return false;
        }

        return desiredBranch.Complete;
    }

    /// <summary>
    /// Returns string.Empty when nothing is active, whereas CurrentActiveBranchName returns null in
    /// that case.
    /// </summary>
    public string GetActiveTutorialBranchName()
    {
        if(currentActiveBranch == null)
        {
            return string.Empty;
        }

        return currentActiveBranch.Name;
    }

    public void UpdateLogic()
    {
        if(!Enabled)
        {
            return;
        }

        UpdateActiveBranch();
    }

    /// <summary>
    /// Lets Init run its body only once. The flag is set only after the prerequisites are ready, so
    /// earlier calls to Init do nothing and can be retried.
    /// </summary>
    private bool checksumExecuted = false;
    /// <summary>
    /// Clears the guard so the whole Init sequence runs again. The requirement lists are appended
    /// to rather than rebuilt.
    /// </summary>
    public void ReInit()
    {
        checksumExecuted = false;
        Init();
    }

    public void Init()
    {
        if (checksumExecuted == false)
        {
            // Requires the data bundle (for the schema tables) and a save/load object to exist.
            // Otherwise Init returns without setting the flag.
            if(DataBundleRuntime.Instance != null && DataBundleRuntime.Instance.Initialized && GripSaveLoad.DefaultSaveLoadObject != null)
            {
                PopulateComponentMappings();
                checksumExecuted = true;
                // Runs before the requirement loaders because those look branches up in the saved
                // list, and ExecuteChecksum may add branches to it.
                ExecuteChecksum();

                LoadAnalyticsRequirements();
                LoadInventoryButtonRequirements();
                // Must follow LoadInventoryButtonRequirements, since it reads the list that method
                // fills.
                FixInventoryButtonState();
                LoadEquipButtonBranchReqs();

                // Runs after the branches have been added or validated from the order table.
                Cleanup();
                if (needSave == true)
                {
                    SaveData.Instance.Push();
                }
            }
        }
    }

    /// <summary>
    /// Returns true when the saved branch list is empty.
    /// </summary>
    public bool AllBranchesComplete()
    {
        foreach (TutorialBranch branch in SaveData.Instance.playerSave.Tutorial.branches.list)
        {
            if (branch.Complete == false)
            {
                return false;
            }
        }
        return true;
    }

    public void SetPopup(MobsterShootout.UI.Popup_TutorialController Popup)
    {
        popup = Popup;
    }

    /// <summary>
    /// The menu tracker sees every action while Enabled. An active, incomplete branch then receives
    /// the action exclusively; otherwise each incomplete saved branch receives it.
    /// </summary>
    public void HandleAction(string action, GameObject sender, object data)
    {
        if (Enabled == false)
        {
            return;
        }
        if(menuTracker != null)
        {
            menuTracker.HandleAction(action, sender, data);
        }

        if ((currentActiveBranch != null) && (!currentActiveBranch.Complete))
        {
            currentActiveBranch.HandleAction(action, sender, data);
        }
        else
        {
            foreach (TutorialBranch branch in SaveData.Instance.playerSave.Tutorial.branches.list)
            {
                if (branch.Complete == false)
                {
                    branch.HandleAction(action, sender, data);
                }
            }
        }
    }

    #endregion

    #region Class_Functionality

    private void UpdateActiveBranch()
    {
        if ((currentActiveBranch != null) && (!currentActiveBranch.Complete))
        {
            currentActiveBranch.Update();
        }
    }

    /// <summary>
    /// For each enabled entry in the order table, a missing branch is added to the save and an
    /// existing one is validated. The next branch to run is then chosen and the tutorial save is
    /// logged.
    /// </summary>
    private void ExecuteChecksum()
    {
        BranchOrderList = DataBundleRuntime.Instance.InitializeRecords<TutorialBranchOrderSchema>("TutorialFlow");
        foreach (TutorialBranchOrderSchema branchOrder in BranchOrderList)
        {
            if (branchOrder.Enabled == false)
            {
                continue;
            }
            string BranchTableName = branchOrder.TutorialBranch.RecordTable;
            if (SaveData.Instance.playerSave.Tutorial.ContainsTutorialBranch(BranchTableName) == false)
            {
                SaveData.Instance.playerSave.Tutorial.AddBranch(BranchTableName);
            }
            else
            {
                SaveData.Instance.playerSave.Tutorial.ValidateTutorialBranch(BranchTableName);
            }
        }
        SetNextActiveBranch();
        SaveData.Instance.playerSave.Tutorial.Log();
    }

    /// <summary>
    /// Returns the last enabled entry in table order whose branch is complete, not the most
    /// recently finished one. For example, with order A, B, C and only A and C complete, the result
    /// is C.
    /// </summary>
    protected TutorialBranchOrderSchema GetLastCompletedTutorialBranch()
    {
        // return the last completed tutorial branch
        TutorialBranchOrderSchema result = null;
        if (BranchOrderList == null || BranchOrderList.Length <= 0)
        {
            return result;
        }
        for (int i = 0; i < BranchOrderList.Length; i++)
        {
            TutorialBranchOrderSchema branchOrder = BranchOrderList[i];
            if (branchOrder.Enabled == false)
            {
                continue;
            }
            string TableName = branchOrder.TutorialBranch.RecordTable;
            TutorialBranch branch = SaveData.Instance.playerSave.Tutorial.GetTutorialBranch(TableName);
            if (branch == null)
            {
                continue;
            }
            if (branch.Complete)
            {
                result = branchOrder;
            }
        }
        return result;
    }

    /// <summary>
    /// Skips entries up to and including the last completed one, then activates the first
    /// incomplete branch after it. With A complete in A, B, C, B is activated. With A and C
    /// complete, nothing follows C, so no branch is activated and the current branch is unchanged.
    /// With none complete, the scan starts at the first entry.
    /// </summary>
    public void SetNextActiveBranch()
    {
        if (BranchOrderList == null || BranchOrderList.Length <= 0)
        {
            return;
        }
        TutorialBranchOrderSchema lastCompleted = GetLastCompletedTutorialBranch();
        bool done = true;
        // With nothing completed, skipping is off and the search starts at the beginning of the
        // table.
        if (lastCompleted == null)
        {
            done = false;
        }
        foreach (TutorialBranchOrderSchema branchOrder in BranchOrderList)
        {
            if (branchOrder.Enabled == false)
            {
                continue;
            }
            if (done)
            {
                // Reference comparison works because lastCompleted is an element of this same
                // array.
                if (object.ReferenceEquals(branchOrder, lastCompleted))
                {
                    done = false;
                }
                continue;
            }
            string BranchTableName = branchOrder.TutorialBranch.RecordTable;
            TutorialBranch branch = SaveData.Instance.playerSave.Tutorial.GetTutorialBranch(BranchTableName);
            if (branch == null)
            {
                continue;
            }
            if (branch.Complete == false)
            {
                SetCurrentActiveBranch(branch);
                // Gives the new branch its first update immediately rather than waiting for the
                // next UpdateLogic.
                UpdateActiveBranch();
                break;
            }
        }
    }

    /// <summary>
    /// Removes each saved branch whose Reviewed flag is false, logging it first.
    /// </summary>
    private void Cleanup()
    {
        for (int b = 0; b < SaveData.Instance.playerSave.Tutorial.branches.list.Count; b++)
        {
            if (SaveData.Instance.playerSave.Tutorial.branches.list[b].Reviewed == false)
            {
                SaveData.Instance.playerSave.Tutorial.branches.list[b].LogBranch();
                SaveData.Instance.playerSave.Tutorial.branches.list.RemoveAt(b);
                // Steps back after RemoveAt so the element shifted into index b is checked. For
                // example, removing index 2 of 5 moves the old index 3 to 2, and that element is
                // then examined.
                b--;
            }
        }
    }
    #endregion

    #region Initialize_Component_Mappings

    /// <summary>
    /// The Count guards stop Dictionary.Add from throwing on duplicate keys when Init runs again
    /// after ReInit.
    /// </summary>
    private void PopulateComponentMappings()
    {
        if (TriggerTypeList.Count <= 0)
        {
            TriggerTypeList.Add(TutorialTriggerType.UIMessageRecieved.ToString(), typeof(TutorialTrigger_UIMessageRecieved));
			TriggerTypeList.Add(TutorialTriggerType.ActivateImmediate.ToString(), typeof(TutorialTrigger_ActivateImmediate));
        }

        if (RequirementTypeList.Count <= 0)
        {
            RequirementTypeList.Add(TutorialRequirementType.TutorialBranchComplete.ToString(), typeof(TutorialRequirement_TutorialBranchComplete));
            RequirementTypeList.Add(TutorialRequirementType.UIButtonAvailable.ToString(), typeof(TutorialRequirement_UIButtonAvailable));
            RequirementTypeList.Add(TutorialRequirementType.CapmpaignMissionComplete.ToString(), typeof(TutorialRequirement_CampaignMissionComplete));
            RequirementTypeList.Add(TutorialRequirementType.AtMenu.ToString(), typeof(TutorialRequirement_AtMenu));
			RequirementTypeList.Add(TutorialRequirementType.InShootout.ToString(), typeof(TutorialRequirement_InShootout));
			RequirementTypeList.Add(TutorialRequirementType.LastFightCompleted.ToString(), typeof(TutorialRequirement_LastFightCompleted));
			RequirementTypeList.Add(TutorialRequirementType.NotPlayingAMapBossIntro.ToString(), typeof(TutorialRequirement_NotPlayingMapBossIntro));
        }

        if (CompletionTypeList.Count <= 0)
        {
            CompletionTypeList.Add(TutorialCompletionCriteriaType.TouchAnywhere.ToString(), typeof(TutorialCompletionCriteria_TouchAnywhere));
            CompletionTypeList.Add(TutorialCompletionCriteriaType.TouchObject.ToString(), typeof(TutorialCompletionCriteria_TouchObject));
            CompletionTypeList.Add(TutorialCompletionCriteriaType.PassThrough.ToString(), typeof(TutorialCompletionCriteria_PassThrough));
            CompletionTypeList.Add(TutorialCompletionCriteriaType.InShootout.ToString(), typeof(TutorialCompletionCriteria_InShootout));
            CompletionTypeList.Add(TutorialCompletionCriteriaType.MoveCamera.ToString(), typeof(TutorialCompletionCriteria_MoveCamera));
            CompletionTypeList.Add(TutorialCompletionCriteriaType.ShootXTimes.ToString(), typeof(TutorialCompletionCriteria_ShootXTimes));
			CompletionTypeList.Add(TutorialCompletionCriteriaType.ExitReload.ToString(), typeof(TutorialCompletionCriteria_ExitReload));
			CompletionTypeList.Add(TutorialCompletionCriteriaType.EnterReload.ToString(), typeof(TutorialCompletionCriteria_EnterReload));
			CompletionTypeList.Add(TutorialCompletionCriteriaType.ShootoutLoading.ToString(), typeof(TutorialCompletionCriteria_ShootoutLoading));
			CompletionTypeList.Add(TutorialCompletionCriteriaType.NoActiveComicStrips.ToString(), typeof(TutorialCompletionCriteria_NoActiveComicStrip));
			CompletionTypeList.Add(TutorialCompletionCriteriaType.LoadStatus.ToString(), typeof(TutorialCompletionCriteria_LoadStatus));
			CompletionTypeList.Add(TutorialCompletionCriteriaType.OnReloadedClip.ToString(), typeof(TutorialCompletionCriteria_OnReloadedClip));
			CompletionTypeList.Add(TutorialCompletionCriteriaType.UIMessageRecieved.ToString(), typeof(TutorialCompletionCriteria_UIMessageRecieved));
			CompletionTypeList.Add(TutorialCompletionCriteriaType.SelectMapIcon.ToString(), typeof(TutorialCompletionCriteria_SelectMapIcon));
			CompletionTypeList.Add(TutorialCompletionCriteriaType.OnMenuLoaded.ToString(), typeof(TutorialCompletionCriteria_OnMenuLoaded));
			CompletionTypeList.Add(TutorialCompletionCriteriaType.OnAmmoCountIsX.ToString(), typeof(TutorialCompletionCriteria_OnAmmoCountIsX));
			CompletionTypeList.Add(TutorialCompletionCriteriaType.InventoryItemSelected.ToString(), typeof(TutorialCompletionCriteria_InventoryItemSelected));
        }
    }
    #endregion

    #region DEBUG_FUNCTIONS

    /// <summary>
    /// Because of the Conditional attribute, calls to these methods are removed at compile time
    /// unless DEBUG_TUTORIAL_FUNCTINS_ENABLED is defined. The methods themselves still exist.
    /// </summary>
    [System.Diagnostics.Conditional("DEBUG_TUTORIAL_FUNCTINS_ENABLED")]
    public void CompleteBranch(string branchName)
    {
        foreach (TutorialBranch branch in SaveData.Instance.playerSave.Tutorial.branches.list)
        {
            if (branch.Name.ToLower() == branchName.ToLower())
            {
                branch.CompleteBranch();
            }
        }
    }

    [System.Diagnostics.Conditional("DEBUG_TUTORIAL_FUNCTINS_ENABLED")]
    public void CompleteAllBranches()
    {
        foreach (TutorialBranch branch in SaveData.Instance.playerSave.Tutorial.branches.list)
        {
            branch.CompleteBranch();
        }
        SaveData.Instance.Push();
        SingletonMonoBehaviour<GripSaveLoad_AutoSaver>.Instance.Save();
    }

    /// <summary>
    /// Completes each enabled branch in table order until it reaches the named one, which stays
    /// untouched. If the name never matches, every enabled branch is completed.
    /// </summary>
    [System.Diagnostics.Conditional("DEBUG_TUTORIAL_FUNCTINS_ENABLED")]
    public void CompleteAllBranchesBeforeThisBranch(string desiredBranchName)
    {
        desiredBranchName = desiredBranchName.ToLower();
        foreach (TutorialBranchOrderSchema branchOrder in BranchOrderList)
        {
            if (branchOrder.Enabled == false)
            {
                continue;
            }
            string BranchTableName = branchOrder.TutorialBranch.RecordTable;
            TutorialBranch branch = SaveData.Instance.playerSave.Tutorial.GetTutorialBranch(BranchTableName);
            if (branch.Name.ToLower() != desiredBranchName)
            {
                branch.CompleteBranch();
            }
            else
            {
                break;
            }
        }
        SaveData.Instance.Push();
        SingletonMonoBehaviour<GripSaveLoad_AutoSaver>.Instance.Save();
    }

    [System.Diagnostics.Conditional("DEBUG_TUTORIAL_FUNCTINS_ENABLED")]
    public void CompleteCurrentBranch()
    {
        if (currentActiveBranch == null)
        {
            return;
        }

        currentActiveBranch.CompleteBranch();
        SaveData.Instance.Push();
        SingletonMonoBehaviour<GripSaveLoad_AutoSaver>.Instance.Save();
    }

    [System.Diagnostics.Conditional("DEBUG_TUTORIAL_FUNCTINS_ENABLED")]
    public void ResetBranch(string branchName)
    {
        foreach (TutorialBranch branch in SaveData.Instance.playerSave.Tutorial.branches.list)
        {
            if (branch.Name.ToLower() == branchName.ToLower())
            {
                branch.Reset();
            }
        }
    }

    [System.Diagnostics.Conditional("DEBUG_TUTORIAL_FUNCTINS_ENABLED")]
    public void CompleteCurrentStep()
    {
        if (currentActiveBranch != null)
        {
            currentActiveBranch.CompleteCurrentStep();
        }
    }

    [System.Diagnostics.Conditional("DEBUG_TUTORIAL_FUNCTINS_ENABLED")]
    public void ActivateBranch(string branchName)
    {
        foreach (TutorialBranch branch in SaveData.Instance.playerSave.Tutorial.branches.list)
        {
            if (branch.Name.ToLower() == branchName.ToLower())
            {
                SetCurrentActiveBranch(branch);
            }
        }
    }
    #endregion

    /// <summary>
    /// Tracks the current menu. Any action starting with "menu" becomes the current menu, stored
    /// lowercase and marked true, and the previous menu is set to false.
    /// </summary>
    public class MenuTracker
    {
        private String current;
        private Dictionary<String, bool> menuStatus = new Dictionary<String, bool>();

        public MenuTracker()
        {

        }
        /// <summary>
        /// Unknown menus return false, because TryGetValue leaves the bool at its default.
        /// </summary>
        public bool AtMenu(String menu)
        {
            bool result = false;
            menuStatus.TryGetValue(menu, out result);
            return result;
        }
        public void HandleAction(string action, GameObject sender, object data)
        {
            string act = action.ToLower();
            if (act.ToLower().StartsWith("menu"))
            {
                if (current != null)
                {
                    menuStatus[current] = false;
                }
                current = act;
                menuStatus[current] = true;
            }
        }
    }
    /// <summary>
    /// Stays null until TrackMenus runs, so HandleAction skips it; AtMenu needs TrackMenus to have
    /// been called first.
    /// </summary>
    MenuTracker menuTracker = null;
    public void TrackMenus()
    {
        if (menuTracker == null)
        {
            menuTracker = new MenuTracker();
        }
    }

    /// <summary>
    /// Lowercases the name to match the lowercase keys stored by MenuTracker.
    /// </summary>
    public bool AtMenu(String menuName)
    {
        return menuTracker.AtMenu(menuName.ToLower());
    }
    /// <summary>
    /// Does nothing if the shootout manager, its game mode or the AI character is missing.
    /// </summary>
    public void SetAIPaused(bool paused)
    {
        if (SingletonMonoBehaviour<ShootoutManager>.Instance != null)
        {
            if (SingletonMonoBehaviour<ShootoutManager>.Instance.GameModeInst != null)
            {
                AICharacter ai = SingletonMonoBehaviour<ShootoutManager>.Instance.GameModeInst.GetAICharacter();
                if (ai != null)
                {
                    ai.mBrain.Pause(paused);
                }
            }
        }
    }

    /// <summary>
    /// Sends an event for the player's shooting feature rather than touching the weapon directly,
    /// and does nothing if no broker exists.
    /// </summary>
    public void EnablePlayerShooting(bool bEnable)
    {
        if (!SingletonMonoBehaviour<GameEventBroker>.Exists)
        {
            return;
        }
        SingletonMonoBehaviour<GameEventBroker>.Instance.OnEvent(this, new WeaponEnablerEvent(Character.Type.Player, WeaponEnablerEvent.WeaponFeature.Shooting, bEnable));
    }

    public bool MenusInitialized()
    {
        if (menuPanelStateMachine == null)
        {
            // Find is retried on every call until the object is found, after which the cached
            // component is reused.
            GameObject go = GameObject.Find("MenuPanelsStateMachine");

            if (go != null)
            {
                menuPanelStateMachine = go.GetComponent<GluiStackMachine>();
            }
        }
        if (menuPanelStateMachine != null)
        {
            return menuPanelStateMachine.Initialized;
        }

        return false;
    }

    /// <summary>
    /// Uses the same active-and-incomplete check as Active before asking the branch to test its
    /// current step.
    /// </summary>
    public void OnStepCompletion()
    {
        if ((currentActiveBranch != null) && (currentActiveBranch.Active) && (currentActiveBranch.Complete == false))
        {
            currentActiveBranch.CheckForCurrentStepComplete();
        }
    }
#region Handle External Triggers for Analytics Calls
    private List<TutorialBranch> requriedAnalyticsBranches = new List<TutorialBranch>();
    /// <summary>
    /// Fires the tutorial_complete tracking and PlayHaven event once per save. It stops at the
    /// first incomplete required branch and skips null entries. An empty requirement list fires
    /// immediately, unless the flag was already set.
    /// </summary>
    public void AttemptAnalyticsCall()
    {
        if (SaveData.Instance.playerSave.Tutorial.AnalyticsCallMade)
        {
            return;
        }
        foreach (TutorialBranch branch in requriedAnalyticsBranches)
        {
            if (branch == null)
            {
                continue;
            }
            if (branch.Complete == false)
            {
                return;
            }
        }

        LoggerSingleton<TutorialLogger>.Instance.Info("Attempting Analytics (MAT and Playhaven) call: tutorial_complete");
        Zenmetor.MobileAppTracking.MobileAppTracking.TrackAction("tutorial_complete");
        GSPlayHavenManager.Instance.InvokeEvent(PlayHavenPlacements.OnTutorialEnd);
        // Persisting the flag makes every later call return at the top.
        SaveData.Instance.playerSave.Tutorial.AnalyticsCallMade = true;
    }
#endregion
#region Inventory Button state
    private List<TutorialBranch> requriedInventoryBranches = new List<TutorialBranch>();

    /// <summary>
    /// Disables the inventory button while any required branch is incomplete. Otherwise it enables
    /// the button and records the unlock, so later calls return at once. An empty list unlocks
    /// straight away.
    /// </summary>
    public void FixInventoryButtonState()
    {
        if (SaveData.Instance.playerSave.Tutorial.InventoryUnlocked)
        {
            return;
        }

        // step 1 - if any reqs are incomplete, lock the inventory button
        foreach (TutorialBranch branch in requriedInventoryBranches)
        {
            if (branch == null)
            {
                continue;
            }
            if (branch.Complete == false)
            {
                BottomPersistentMenuController.SetInventoryDisabled(true);
                return;
            }
        }
        LoggerSingleton<TutorialLogger>.Instance.Info("Enabling Inventory button permenanntly");

        // step 2 - unlock the button
        BottomPersistentMenuController.SetInventoryDisabled(false);

        //make it unlocked from now on
        SaveData.Instance.playerSave.Tutorial.InventoryUnlocked = true;

    }
#endregion
#region Equip Button Visibility
    private List<TutorialBranch> requriedEquipBranches = new List<TutorialBranch>();

    /// <summary>
    /// Only sets the saved EquipUnlocked flag once all required branches are complete; it changes
    /// no button here. Init loads its list but does not call it.
    /// </summary>
    public void FixEquipButtonState()
    {
        if (SaveData.Instance.playerSave.Tutorial.EquipUnlocked)
        {
            return;
        }

        foreach (TutorialBranch branch in requriedEquipBranches)
        {
            if (branch == null)
            {
                continue;
            }
            if (branch.Complete == false)
            {
                return;
            }
        }

        LoggerSingleton<TutorialLogger>.Instance.Info("Enabling Equip button");
        //make it unlocked from now on
        SaveData.Instance.playerSave.Tutorial.EquipUnlocked = true;
    }
#endregion
    /// <summary>
    /// Reads one requirement table and adds, for each row, the first saved branch whose name
    /// matches exactly and case-sensitively, unlike GetBranch. Rows with no matching branch are
    /// dropped. All three tables are read with the analytics requirement schema.
    /// </summary>
    private void LoadBranchReqTable(string table, ref List<TutorialBranch> branchReqList, bool completed)
    {
        // When the unlock or call has already happened, the table is not read and the list stays
        // empty.
        if (completed == false)
        {
            TutorialAnalyticsRequirementSchema[] branchReqs = DataBundleRuntime.Instance.InitializeRecords<TutorialAnalyticsRequirementSchema>(table);
            foreach (TutorialAnalyticsRequirementSchema branchReq in branchReqs)
            {
                foreach (TutorialBranch branch in SaveData.Instance.playerSave.Tutorial.branches.list)
                {
                    if (branch.Name == branchReq.requiredTutorialBranch)
                    {
                        branchReqList.Add(branch);
                        break;
                    }
                }
            }
        }
    }

    private void LoadAnalyticsRequirements()
    {
        LoadBranchReqTable("default", ref requriedAnalyticsBranches, SaveData.Instance.playerSave.Tutorial.AnalyticsCallMade);
    }

    private void LoadInventoryButtonRequirements()
    {
        LoadBranchReqTable("InventoryEnabled", ref requriedInventoryBranches, SaveData.Instance.playerSave.Tutorial.InventoryUnlocked);
    }

    private void LoadEquipButtonBranchReqs()
    {
        LoadBranchReqTable("EquipEnabled", ref requriedEquipBranches, SaveData.Instance.playerSave.Tutorial.EquipUnlocked);
    }

    /// <summary>
    /// These loggers call LogBranch on each entry without a null check, unlike the Fix and Attempt
    /// methods, which skip null entries.
    /// </summary>
    public void LogAnalyticsReqs()
    {
        foreach (TutorialBranch branch in requriedAnalyticsBranches)
        {
            branch.LogBranch();
        }
    }

    public void LogInventoryUnlockedReqs()
    {
        foreach (TutorialBranch branch in requriedInventoryBranches)
        {
            branch.LogBranch();
        }
    }

    public void LogEquipUnlockedReqs()
    {
        foreach (TutorialBranch branch in requriedEquipBranches)
        {
            branch.LogBranch();
        }
    }
}
