using UnityEngine;

/// <summary>
/// Trigger that only sets its dynamic type name and adds no condition of its own.
/// </summary>
public class TutorialTrigger_ButtonAvailable : TutorialTrigger {
    public TutorialTrigger_ButtonAvailable() {
        dynamicType = "TutorialTrigger_ButtonAvailable";
    }
}
