using UnityEngine;
using System;

/// <summary>
/// Runs an ordered list of steps one at a time. currentStep indexes the running step and equals the
/// step count once all steps are done.
/// </summary>
public class TutorialBranch : TutorialComponent {

    public int currentStep = 0;

    bool reviewed; //true any time we load the tutorial data anew, to clean up the states of any Serlialized data that the system thinks it still has.

    SerializableObject.SerList<TutorialStep> steps = new SerializableObject.SerList<TutorialStep>();

    public TutorialBranch() {
        name = "TutorialBranchName";
    }

    /// <summary>
    /// True only after the first step has advanced.
    /// </summary>
    public bool IsRunning {
        get {
            if (currentStep > 0) { return true; }
            return false;
        }
    }

    /// <summary>
    /// Null when every step is done, or when the current step has completed but the branch has not
    /// yet advanced.
    /// </summary>
    public TutorialStep CurrentStep {
        get {
            if (steps != null && currentStep < steps.list.Count) {
                if (!steps.list[currentStep].Complete) {
                    return steps.list[currentStep];
                }
            }
            return null;
        }
    }

    public bool Reviewed {
        get {
            return reviewed;
        }
    }

    protected override void OnSerialize() {
        base.OnSerialize();
        Serialize(steps, "steps");
    }

    public void AddStep( TutorialStepSchema stepSchema, string branchTableName) {
        TutorialStep step = new TutorialStep();
        step.Init( stepSchema, branchTableName, steps.list.Count );
        steps.list.Add( step );
    }

    /// <summary>
    /// Steps are loaded from the data table named after the branch, indexed in table order.
    /// </summary>
    public void Initialize(string branchTableName) {
        reviewed = true;
        name = branchTableName;
        TutorialStepSchema[] stepSchemas = DataBundleRuntime.Instance.InitializeRecords<TutorialStepSchema>( branchTableName );
        foreach ( TutorialStepSchema stepSchema in stepSchemas ) {
            AddStep( stepSchema, branchTableName );
        }
    }

    /// <summary>
    /// A completed branch only drops its steps. Any other branch is reset and rebuilt from its
    /// table, which discards saved step state.
    /// </summary>
    public void Validate( TutorialStepSchema [] uSteps ) {
        Log();
        
        reviewed = true;
        if ( Complete ) {
            steps.list.Clear();
            return;
        }
        
        Reset();
        steps.list.Clear();
        Initialize( name );
    }

    public void LogBranch() {
        foreach (TutorialStep step in steps.list) {
            if (step != null) {
                step.LogStep();
            }
        }
    }

    /// <summary>
    /// Order matters: the completion check runs first, then step advance, then the current step's
    /// own update. An inactive branch still updates its current step.
    /// </summary>
    public override void Update() {
        if (Complete) {
            return;
        }

        if (Active) {
            if (CheckForCompletion()) {
                return;
            }
            CheckForCurrentStepComplete(); //another way to update step... bad placement?
        }

        if (currentStep < steps.list.Count) {
            steps.list[currentStep].Update();
        }
    }

    public override void HandleAction( string action, GameObject sender, object data ) {
        if ( Complete || currentStep >= steps.list.Count ) { return; }

        //A step can complete multiple requirements before it completes.  BUT a step can not complete two steps at once.
        //Because checkstep sets next step and then checks to complete that step before letting the previous step handle this event, we're in our step after one moment, 
        //and given more time that step will handle our event.
        steps.list[currentStep].HandleAction( action, sender, data );

        // The first time the current step turns active, the branch becomes active and registers as
        // the current active branch. Step completion is not checked in that same call.
        if ( !Active && steps.list[currentStep].Active ) {//begin at first activation
            Active = true;
            SingletonSpawningMonoBehaviour<TutorialManager>.Instance.SetCurrentActiveBranch( this );
        } else {
            CheckForCurrentStepComplete(); //must happen out of order from above code because nested curr step data
        }

        CheckForCompletion();
    }

    public bool CheckForCompletion() {
        if (currentStep >= steps.list.Count) {
            CompleteBranch();
            return true;
        }
        return false;
    }

    public override void Reset() {
        Active = false;
        currentStep = 0;
        foreach (TutorialStep step in steps.list) {
            step.Reset();
        }
    }

    /// <summary>
    /// The current step is marked complete only if the branch is active. Saving happens before
    /// SetNextActiveBranch, so the completion is stored before another branch starts.
    /// </summary>
    public void CompleteBranch() {
        if (Active && currentStep < steps.list.Count) {
            steps.list[currentStep].SetStepComplete();
        }
        complete = true;
        // After clearing, currentStep can exceed the empty list. Every indexed access in this
        // class is checked against Count.
        steps.list.Clear();

        AnalyticsEvents.LogTutorialComplete(name);
        SingletonSpawningMonoBehaviour<TutorialManager>.Instance.AttemptAnalyticsCall(); ///this method submits iff new tutorial completed available - because we can't guarrantee event delivery - we will simply send up the tutorial completions as they come with the next completion

        SingletonSpawningMonoBehaviour<TutorialManager>.Instance.SetAIPaused(false);

        SingletonSpawningMonoBehaviour<TutorialManager>.Instance.Popup.Hide();

        PlayerGun.BlockTransitionToReload = false; //because we may have been in a reload forced tutorial.

        SaveData.Instance.Push();//we want to save this here, because after this point any reply dependent tutorials will C-S-I when the player retriggers them via polling
        if (SingletonMonoBehaviour<GripSaveLoad_AutoSaver>.Exists) {
            SingletonMonoBehaviour<GripSaveLoad_AutoSaver>.Instance.Save();
            SingletonMonoBehaviour<GripSaveLoad_AutoSaver>.Instance.AutoSaveEnabled = true;//turn this back on after saving
        }

        SingletonSpawningMonoBehaviour<TutorialManager>.Instance.SetNextActiveBranch();
    }

    /// <summary>
    /// A finished branch ignores Activate. The save's branch-activated hook runs before the flag is
    /// set.
    /// </summary>
    public override void Activate() {
        if (currentStep >= steps.list.Count) { 
            return;
        } 
        SaveData.Instance.playerSave.Tutorial.TutorialBranchActivated();
        base.Activate();
    }

    /// <summary>
    /// Also deactivates the current step, unless every step is done.
    /// </summary>
    public override void Deactivate() {
        if (currentStep >= steps.list.Count) { 
            return;
        }
        base.Deactivate();
        steps.list[currentStep].Deactivate();
    }

    /// <summary>
    /// Marks the step complete without advancing. The branch advances on its next
    /// CheckForCurrentStepComplete.
    /// </summary>
    public void CompleteCurrentStep() {
        if (!Complete) {
            if (currentStep < steps.list.Count) {
                if (!steps.list[currentStep].Complete) {
                    steps.list[currentStep].SetStepComplete();
                }
            }
        }
    }

    /// <summary>
    /// &amp;&amp; binds tighter than ||, so a disabled step is skipped even while the branch is
    /// inactive. An enabled step advances only when the branch is active and the step is complete.
    /// </summary>
    public void CheckForCurrentStepComplete() {
        if (currentStep >= steps.list.Count) { return; }
        bool completed = steps.list[currentStep].Complete;
        if (Active && currentStep < steps.list.Count && completed || !steps.list[currentStep].Enabled ) {
            CompleteStep();
        }
    }

    /// <summary>
    /// Invokes the step's command, deactivates it, then activates the next one. Advancing past the
    /// last step leaves currentStep equal to Count, which CheckForCompletion needs.
    /// </summary>
    void CompleteStep() {
        if (currentStep < steps.list.Count) {
            steps.list[currentStep].InvokeCommand(); //keeping these two calls explicitly seperate here, because invoke command could be called at a time that is not upon completing the step
            steps.list[currentStep].Deactivate();
        }

        // Only the first advance saves and then disables autosave. CompleteBranch saves and turns
        // autosave back on.
        if (currentStep == 0) {//we disable autosaves while tutorial is enabled
            SingletonMonoBehaviour<GripSaveLoad_AutoSaver>.Instance.Save();
            SingletonMonoBehaviour<GripSaveLoad_AutoSaver>.Instance.AutoSaveEnabled = false;
        }

        currentStep++;
        if (currentStep < steps.list.Count) {
            steps.list[currentStep].Activate();
        }
    }
}
