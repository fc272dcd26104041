using UnityEngine;

/// <summary>
/// Trigger that only sets its dynamic type name and adds no branch check.
/// </summary>
public class TutorialTrigger_TutorialBranchComplete : TutorialTrigger {
    public TutorialTrigger_TutorialBranchComplete() {
        dynamicType = "TutorialTrigger_TutorialBranchComplete";
    }
}
