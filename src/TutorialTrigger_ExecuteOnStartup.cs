using UnityEngine;

/// <summary>
/// Trigger that only sets its dynamic type name and adds no startup check.
/// </summary>
public class TutorialTrigger_ExecuteOnStartup : TutorialTrigger {
    public TutorialTrigger_ExecuteOnStartup() {
        dynamicType = "TutorialTrigger_ExecuteOnStartup";
    }
}
