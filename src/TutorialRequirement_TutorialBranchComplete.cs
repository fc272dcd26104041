using UnityEngine;

/// <summary>
/// Activates once the branch named by stringRef is complete. The branch is looked up once and then
/// cached.
/// </summary>
public class TutorialRequirement_TutorialBranchComplete : TutorialRequirement {
    TutorialBranch branch = null;
    bool aboutToActivate = false;

    public TutorialRequirement_TutorialBranchComplete() {
        dynamicType = "TutorialRequirement_TutorialBranchComplete";
    }

    public override void Update() {
        base.Update();
        //below, at startup we want to evaluate whether or not this sucker has already fired
        if (!Active && CheckBranchForCompletion()) {
            // Update needs two passing checks in a row: the first only arms aboutToActivate.
            // HandleAction activates on the first pass.
            if (aboutToActivate) {
                Activate();
            }
            aboutToActivate = true;
        }
    }

    public override void HandleAction(string action, GameObject sender, object data) {
        if (!Active && CheckBranchForCompletion()) {
            Activate();
        }
    }

    public bool CheckBranchForCompletion() {
        if (Active) {
            return true;
        }

        if (schema == null) { return false; }//we can't do anything if we don't have the info we need.

        if (branch == null) {
            // A failed lookup stays null and is retried on every check.
            branch = SingletonSpawningMonoBehaviour<TutorialManager>.Instance.GetBranch(schema.stringRef);
        }
        if (branch != null && branch.Complete) {
            return true;
        }

        return false;
    }
}
