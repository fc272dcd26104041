using UnityEngine;

/// <summary>
/// Trigger that only sets its dynamic type name and adds no condition.
/// </summary>
public class TutorialTrigger_ArriveAtScreen : TutorialTrigger {
    public TutorialTrigger_ArriveAtScreen() {
        dynamicType = "TutorialTrigger_ArriveAtScreen";
    }
}
