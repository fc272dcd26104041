#define DEBUG_TUTORIAL_FUNCTINS_ENABLED

using UnityEngine;
using System;
using MobsterShootout.UI;

/// <summary>
/// A tutorial step activates once every requirement is active and at least one trigger is active.
/// It completes when every completion criterion is complete.
/// </summary>
public class TutorialStep : TutorialComponent {
    private string table = string.Empty;
    private int stepNumber = -1;

    private TutorialStepSchema schema;

    private RewardSchema[] rewards;
    private TutorialTriggerSchema[] triggerSchemas;
    private TutorialRequirementSchema[] reqSchemas;
    private TutorialCompletionCriteriaSchema[] criteriaSchemas;
    private TutorialCommand[] commands;
    
    /// <summary>
    /// These lists are serialized, so the state of each trigger, requirement and criterion
    /// persists. The Init*_internal methods keep them when they still match the schemas.
    /// </summary>
    private SerializableObject.SerList<TutorialTrigger> triggers = new SerializableObject.SerList<TutorialTrigger>(TutorialTrigger.CreateComponent);
    private SerializableObject.SerList<TutorialRequirement> reqs = new SerializableObject.SerList<TutorialRequirement>(TutorialRequirement.CreateComponent);
    private SerializableObject.SerList<TutorialCompletionCriteria> criterium = new SerializableObject.SerList<TutorialCompletionCriteria>(TutorialCompletionCriteria.CreateComponent);

    /// <summary>
    /// Captured in Activate and handed back to EnablePlayerShooting in CompleteStep, so shooting
    /// returns to its state from before the step.
    /// </summary>
    private bool previousPlayerShootValue;

    /// <summary>
    /// Reports true until a schema is loaded.
    /// </summary>
    public bool Enabled {
        get {
            if(schema == null) {
                return true;
            }
            return schema.Enabled;
        }
    }

    public bool IsControllingPlayerShooting {
        get {
            if(schema == null) {
                return false;
            }
            return schema.controlPlayerShooting;
        }
    }

    /// <summary>
    /// Starts true and is set back to true by Activate and Reset, so Update tries the forced level
    /// load after each activation. It stays true until a load goes through or no load is needed.
    /// </summary>
    private bool couldNotLoadLocation = true;

    public TutorialStep() {
        name = "TutorialStep_X";
    }

    /// <summary>
    /// Commands exist only after InitCommands has run through Init.
    /// </summary>
    public void InvokeCommand() {
        if(schema == null) {
            return;
        }

        foreach(TutorialCommand command in commands) {
            command.Invoke();
        }
    }

    public void LogStep() {
        foreach (TutorialTrigger trigger in triggers.list) {
            if (trigger != null) {
                trigger.LogTrigger();
            }
        }

        foreach (TutorialRequirement req in reqs.list) {
            if (req != null) {
                req.LogRequirement();
            }
        }

        foreach (TutorialCompletionCriteria criteria in criterium.list) {
            if (criteria != null) {
                criteria.LogCompletionCriteria();
            }
        }
    }

    /// <summary>
    /// Loaded once and cached. If no schema can be found by table and name, rewards stays null and
    /// null is returned.
    /// </summary>
    public RewardSchema[] RetrieveRewards() {
        if (rewards == null) {
            if(schema == null) {
                schema = DataBundleRuntime.Instance.InitializeRecord<TutorialStepSchema>(table, name);

            }

            if (schema != null) {
                rewards = DataBundleRuntime.Instance.InitializeRecords<RewardSchema>((string)schema.rewards);
            }
        }
        return rewards;
    }

    /// <summary>
    /// The schema and name must be set before RetrieveRewards, which falls back to looking the
    /// schema up by table and name.
    /// </summary>
    public void Init(TutorialStepSchema stepSchema, string tableName, int stepNum) {
        table = tableName;
        name = stepSchema.name;
        schema = stepSchema;
        stepNumber = stepNum;
        InitTriggers(stepSchema);
        InitReqs(stepSchema);
        InitCompletionCriteria(stepSchema);
        InitCommands(stepSchema);

        RetrieveRewards();

        // A disabled step has all its criteria forced complete. Activate then returns early, and
        // the step completes on the first completion check in Update. The call compiles only while
        // DEBUG_TUTORIAL_FUNCTINS_ENABLED is defined at the top of this file, because
        // SetStepComplete is conditional.
        if(!schema.Enabled) {
            SetStepComplete();
        }
    }

    public override void Reset() {

        // complete is read before base.Reset runs, so rewards are taken back only from a step that
        // had finished.
        if (complete) {
            TakeBackPlayerReward();
        }
        base.Reset();
        couldNotLoadLocation = true;
        foreach (TutorialTrigger trigger in triggers.list) {
            trigger.Reset();
        }

        foreach (TutorialRequirement req in reqs.list) {
            req.Reset();
        }

        foreach (TutorialCompletionCriteria criteria in criterium.list) {
            criteria.Reset();
        }

    }

    public override void HandleAction(string action, GameObject sender, object data) {
        //We're active now, so just check for completion.
        if (Active) {
            foreach (TutorialCompletionCriteria criteria in criterium.list) {
                criteria.HandleAction(action, sender, data);
            }
            CheckForCompletion();
        }
        //Otherwise, Activate if we can.
        else {
            //Have we achieved our reqs for activation?
            foreach (TutorialRequirement req in reqs.list) {
                // Requirements get the action in order, and the first inactive one ends handling.
                // Later requirements and all triggers never see actions that arrive while a
                // requirement is unmet.
                req.HandleAction(action, sender, data);

                if(!req.Active) {
                    return;
                }
            }

            foreach (TutorialTrigger trigger in triggers.list) {
                trigger.HandleAction(action, sender, data);
            }

            CheckForActivation();
        }

        return;
    }

    /// <summary>
    /// With no criteria at all, the step completes on the first check.
    /// </summary>
    private void CheckForCompletion() {
        if (complete) {
            return;
        }

        foreach (TutorialCompletionCriteria criteria in criterium.list) {
            if (!criteria.Complete) {
                return;
            }
        }

        CompleteStep();
    }

    /// <summary>
    /// The schema must be loaded here, since controlPlayerShooting is read from it.
    /// OnStepCompletion runs last, so the manager sees AI, shooting and reload already restored.
    /// </summary>
    public void CompleteStep() {
        complete = true;

        SingletonSpawningMonoBehaviour<TutorialManager>.Instance.SetAIPaused(false);

        AnalyticsEvents.LogTutorialStep(SingletonSpawningMonoBehaviour<TutorialManager>.Instance.CurrentActiveBranchName, stepNumber);

        if(schema.controlPlayerShooting) {
            SingletonSpawningMonoBehaviour<TutorialManager>.Instance.EnablePlayerShooting(previousPlayerShootValue);
        }

        PlayerGun.BlockTransitionToReload = false;

        RewardPlayer();

        SingletonSpawningMonoBehaviour<TutorialManager>.Instance.OnStepCompletion();
    }

    /// <summary>
    /// An empty requirement list passes. An empty trigger list means this check never activates the
    /// step.
    /// </summary>
    private void CheckForActivation() {
        //Have we achieved our reqs for activation?
        foreach (TutorialRequirement req in reqs.list) {
            if (!req.Active) {
                return;
            }
        }

        //Activate if we're triggered.
        foreach (TutorialTrigger trigger in triggers.list) {
            if (trigger.Active) {
                Activate();
                return;
            }
        }
    }

    public override void Activate() {
        // The base activation happens before the schema checks, so the step counts as active even
        // when its schema is missing or disabled.
        base.Activate();
        couldNotLoadLocation = true;

        if (schema == null) {
            schema = DataBundleRuntime.Instance.InitializeRecord<TutorialStepSchema>(table, name);
        }
        if(schema == null) {
            return;
        }

        if(!schema.Enabled) {
            return;
        }

        //Setup comic strip!
        if (!string.IsNullOrEmpty(schema.comicStripEvent.Key)) {
            SingletonMonoBehaviour<ComicStripManager>.Instance.Spawn(schema.comicStripEvent.Table, schema.comicStripEvent.Key);
        }

        if (schema.blockExittingReload) {
            PlayerGun_Base_State.BlockTransitionFromReload = true;
        }

        if(schema.blockEnteringReload) {
            PlayerGun.BlockTransitionToReload = true;
        }

        if (schema.disablePauseButton && Menu_ShootoutController.Exists) {
            Menu_ShootoutController.Instance.ShowPauseButton = false;
        }

        if(schema.forceEquipOriginalWeapon) {
            // Takes the first gun in the saved combat items. List.Find returns null when there is
            // none.
            CombatItemData foundSlotItem = SaveData.Instance.playerSave.CombatItems.Find(
                delegate(CombatItemData item) {
                    return item.GetItemType() == ItemData.ItemTypeEnum.Gun;
                });
            foundSlotItem.Equip(foundSlotItem.DefaultLoadoutSlot);
        }

        if(schema.shouldUnlockInventory) {
            MobsterShootout.UI.BottomPersistentMenuController.SetInventoryDisabled(false);
        }

        if(schema.pauseAI) {
            SingletonSpawningMonoBehaviour<TutorialManager>.Instance.SetAIPaused(true);
        }

        //Sets up the popup here if this step needs one.
        if(!string.IsNullOrEmpty((string)schema.stringRefFooter) && !string.IsNullOrEmpty((string)schema.stringRefBody)) {
            SingletonSpawningMonoBehaviour<TutorialManager>.Instance.Popup.Show(
                StringUtils.GetStringFromStringRef(schema.stringRefFooter),
                StringUtils.GetStringFromStringRef(schema.stringRefBody),
                schema.PopupPosition());
        } else {
            SingletonSpawningMonoBehaviour<TutorialManager>.Instance.Popup.Hide();
        }

        if(schema.controlPlayerShooting) {
            // Defaults to false when there is no shootout or player character to read from.
            previousPlayerShootValue = false;

            if(ShootoutManager.Exists && 
               ShootoutManager.Instance.GameModeInst != null &&
               ShootoutManager.Instance.GameModeInst.GetPlayerCharacter() != null) {
                previousPlayerShootValue = ShootoutManager.Instance.GameModeInst.GetPlayerCharacter().ShootingEnabled;
            }

            SingletonSpawningMonoBehaviour<TutorialManager>.Instance.EnablePlayerShooting(!schema.preventPlayerShooting);
        }

        //Activate all completion criteria that has not been activated yet.
        foreach (TutorialCompletionCriteria criteria in criterium.list) {
            if (!criteria.Complete) {
                criteria.Activate();
            }
        }
    }

    public override void Deactivate() {
        if(criterium != null && criterium.list != null) {
            foreach (TutorialCompletionCriteria criteria in criterium.list) {
                criteria.Deactivate();
            }
        }
        base.Deactivate();
    }

    /// <summary>
    /// The trigger schemas are loaded once and reused on later calls and by ValidateTriggers.
    /// </summary>
    private void InitTriggers(TutorialStepSchema stepSchema) {
        if(triggerSchemas == null) {
            triggerSchemas = DataBundleRuntime.Instance.InitializeRecords<TutorialTriggerSchema>((string)stepSchema.triggers);
        }
        InitTriggers_internal(triggerSchemas);
    }

    private void InitTriggers_internal(TutorialTriggerSchema[] triggerSchemas) {
        // A count mismatch empties the list, so the match check below fails and the list is
        // rebuilt from the schemas.
        if (triggerSchemas.GetLength(0) != this.triggers.list.Count) {
            this.triggers.list.Clear();
        }

        //Ok, next we check to see if we already have a list of trigger objects we need to update
        //so those serialized states persist rather then recreating them every time we load this component.
        //So, making sure our schema types match our loaded components:

        bool listMatches = false;
        foreach (TutorialTriggerSchema schema in triggerSchemas) {
            listMatches = false;
            foreach (TutorialTrigger trigger in triggers.list) {
                if (schema != null && trigger.UsesSchema(schema)) {
                    listMatches = true;
                    break;
                }
            }
            //If we didn't break here that means we didn't find a matching trigger in our list, so just clear our list.
            if (!listMatches) {
                break;
            }
        }

        //In this case the triggers we want to activate our next step aren't what we think we should have
        //loaded up, or we don't have any at all.
        if (!listMatches) {
            triggers.list.Clear();
            foreach (TutorialTriggerSchema schema in triggerSchemas) {
                // The schema's type name must be a key in TutorialManager.TriggerTypes.
                Type type = SingletonSpawningMonoBehaviour<TutorialManager>.Instance.TriggerTypes[schema.type.ToString()];
                TutorialTrigger trigger = Activator.CreateInstance(type) as TutorialTrigger;
                trigger.Init(schema);
                triggers.list.Add(trigger);
            }
        }
    }

    private void InitReqs(TutorialStepSchema stepSchema) {
        if(reqSchemas == null) {
            reqSchemas = DataBundleRuntime.Instance.InitializeRecords<TutorialRequirementSchema>((string)stepSchema.requirements);
        }
        InitReqs_internal(reqSchemas);
    }

    private void InitReqs_internal(TutorialRequirementSchema[] reqSchemas) {
        if (reqSchemas.GetLength(0) != this.reqs.list.Count) {
            this.reqs.list.Clear();
        }

        //Ok, next we check to see if we already have a list of req objects we need to update
        //so those serialized states persist rather then recreating them every time we load this component.
        //So, making sure our schema types match our loaded components:

        bool listMatches = false;
        foreach (TutorialRequirementSchema schema in reqSchemas) {
            listMatches = false;
            foreach (TutorialRequirement req in reqs.list) {
                if (schema != null && req.UsesSchema(schema)) {
                    listMatches = true;
                    break;
                }
            }
            //If we didn't break here that means we didn't find a matching requirement in our list, so just clear our list.
            if (!listMatches) {
                break;
            }
        }

        //In this case the requirements we want to activate our next step aren't what we think we should have
        //loaded up, or we don't have any at all.
        if (!listMatches) {
            reqs.list.Clear();
            foreach (TutorialRequirementSchema schema in reqSchemas) {
                // The schema's type name must be a key in TutorialManager.RequirementTypes.
                Type type = SingletonSpawningMonoBehaviour<TutorialManager>.Instance.RequirementTypes[schema.type.ToString()];
                TutorialRequirement req = Activator.CreateInstance(type) as TutorialRequirement;
                req.Init(schema);
                reqs.list.Add(req);
            }
        }
    }

    private void InitCompletionCriteria(TutorialStepSchema stepSchema) {
        if(criteriaSchemas == null) {
            criteriaSchemas = DataBundleRuntime.Instance.InitializeRecords<TutorialCompletionCriteriaSchema>((string)stepSchema.completionCriteria);
        }
        InitCompletionCriteria_internal(criteriaSchemas);
    }

    /// <summary>
    /// Unlike triggers, requirements and criteria, commands are rebuilt on every call.
    /// </summary>
    private void InitCommands(TutorialStepSchema stepSchema) {
        if(stepSchema == null) {
            return;
        }

        TutorialCommandSchema[] commandSchemas = stepSchema.command.InitializeRecords<TutorialCommandSchema>();
        commands = new TutorialCommand[commandSchemas.Length];

        for(int i = 0; i < commands.Length; i++) {
            TutorialCommandType type = commandSchemas[i].command;
            string typeName = type.ToString();
            // The enum member name must match a command class name that Type.GetType can resolve,
            // and that class needs a constructor taking the command schema.
            Type cmdType = Type.GetType(typeName);
            commands[i] = Activator.CreateInstance(cmdType, new object[] { commandSchemas[i] }) as TutorialCommand;
        }
    }

    private void InitCompletionCriteria_internal(TutorialCompletionCriteriaSchema[] criteriaSchemas) {
        if (criteriaSchemas.GetLength(0) != this.criterium.list.Count) {
            this.criterium.list.Clear();
        }

        //Ok, next we check to see if we already have a list of completion criteria objects we need to update
        //so those serialized states persist rather then recreating them every time we load this component.
        //So, making sure our schema types match our loaded components:

        bool listMatches = false;
        foreach (TutorialCompletionCriteriaSchema schema in criteriaSchemas) {
            listMatches = false;
            foreach (TutorialCompletionCriteria crit in criterium.list) {
                if (schema != null && crit.UsesSchema(schema)) {
                    listMatches = true;
                    break;
                }
            }
            //If we didn't break here that means we didn't find a matching criteria in our list, so just clear our list.
            if (!listMatches) {
                break;
            }
        }

        //In this case the completion criteria we want to activate our next step aren't what we think we should have
        //loaded up, or we don't have any at all.
        if (!listMatches) {
            criterium.list.Clear();
            foreach (TutorialCompletionCriteriaSchema schema in criteriaSchemas) {
                // The schema's type name must be a key in TutorialManager.CompletionTypes.
                Type type = SingletonSpawningMonoBehaviour<TutorialManager>.Instance.CompletionTypes[schema.type.ToString()];
                TutorialCompletionCriteria criteria = Activator.CreateInstance(type) as TutorialCompletionCriteria;
                criteria.Init(schema);
                criterium.list.Add(criteria);
            }
        }
    }

    protected override void OnSerialize() {
    }

    public override void Update() {
        if(Active) {
            foreach(TutorialCompletionCriteria criteria in criterium.list) {
                criteria.Update();
            }

            // A missionIndexToLoad of -1 means no forced load. Otherwise ForceShootoutLoad is
            // retried every frame until it succeeds.
            if(couldNotLoadLocation) {
                //Force load a level if we need to!
                if(schema != null && schema.missionIndexToLoad != -1) {
                    ForceShootoutLoad();
                }
                //Otherwise, we don't care!
                else {
                    couldNotLoadLocation = false;
                }
            }
        }
        //Otherwise, Activate if we can.
        else {
            //Have we achieved our reqs for activation?
            foreach (TutorialRequirement req in reqs.list) {
                req.Update();

                if(!req.Active) {
                    return;
                }
            }

            foreach (TutorialTrigger trigger in triggers.list) {
                trigger.Update();
            }

            CheckForActivation();
        }

        // Runs in the same frame as an activation from the branch above.
        if(Active && !Complete) {
            CheckForCompletion();
        }

        return;
    }

    public void RewardPlayer() {
        RetrieveRewards();
        foreach(RewardSchema reward in rewards) {
            reward.GiveToPlayer();
        }

        // Saves right away. TakeBackPlayerReward only flags needSave and leaves the saving to the
        // manager.
        SaveData.Instance.Push();
    }

    public void TakeBackPlayerReward() {
        RetrieveRewards();
        foreach(RewardSchema reward in rewards) {
            reward.TakeBackFromPlayer();

            // A save is flagged only for rewards with positive SC or HC amounts.
            if(reward.SC > 0 || reward.HC > 0) {
                SingletonSpawningMonoBehaviour<TutorialManager>.Instance.needSave = true;
            }
        }
    }
    
    /// <summary>
    /// The tables are used only when no schemas are cached yet. Otherwise the cached schemas are
    /// checked against the live lists again.
    /// </summary>
    public void Validate(TutorialStepSchema schema) {
        ValidateTriggers(schema.triggers);
        ValidateRequirements(schema.requirements);
        ValidateCriterium(schema.completionCriteria);
    }

    public void ValidateTriggers(DataBundleRecordTable table) {
        if (triggerSchemas == null) {
            triggerSchemas = DataBundleRuntime.Instance.InitializeRecords<TutorialTriggerSchema>((string)table);
        }
        InitTriggers_internal(triggerSchemas);
    }

    public void ValidateRequirements(DataBundleRecordTable table) {
        if (reqSchemas == null) {
            reqSchemas = DataBundleRuntime.Instance.InitializeRecords<TutorialRequirementSchema>((string)table);
        }
        InitReqs_internal(reqSchemas);
    }

    public void ValidateCriterium(DataBundleRecordTable table) {
        if (criteriaSchemas == null) {
            criteriaSchemas = DataBundleRuntime.Instance.InitializeRecords<TutorialCompletionCriteriaSchema>((string)table);
        }
        InitCompletionCriteria_internal(criteriaSchemas);
    }

    private void ForceShootoutLoad() {
        // If combat context, menus or the popup object are not ready, the flag stays true and
        // Update tries again next frame.
        if(CombatContextManager.Exists && 
            SingletonSpawningMonoBehaviour<TutorialManager>.Instance.MenusInitialized() &&
            SingletonSpawningMonoBehaviour<TutorialManager>.Instance.Popup.gameObject != null) {
            // Region and fight are reset before CurrentFightData is read, so the level loaded is
            // always the first fight of region 0.
            CombatContextManager.Instance.CurrentRegion = 0;
            CombatContextManager.Instance.CurrentFight = 0;

            // Listeners hear of the forced load before LoadLevel starts.
            SingletonMonoBehaviour<GameEventBroker>.Instance.OnEvent(this, new OnTutorialForceLevelLoadEventData(schema));
            //Load Level!!!!
            SingletonMonoBehaviour<LoadingScreen>.Instance.LoadLevel(CombatContextManager.Instance.CurrentFightData.fightRecord.Environment,
                "Menu_Shootout", SingletonSpawningMonoBehaviour<TutorialManager>.Instance.Popup.gameObject, false, null);
            couldNotLoadLocation = false;
        } else {
            couldNotLoadLocation = true;
        }
    }

    /// <summary>
    /// Calls to this method compile only where DEBUG_TUTORIAL_FUNCTINS_ENABLED is defined. It
    /// completes the criteria but leaves the step's own complete flag to CheckForCompletion.
    /// </summary>
    [System.Diagnostics.Conditional("DEBUG_TUTORIAL_FUNCTINS_ENABLED")]
    public void SetStepComplete() {
        foreach(TutorialCompletionCriteria criteria in criterium.list) {
            if(!criteria.Complete) {
                criteria.CompleteCriteria();
            }
        }
    }
}
