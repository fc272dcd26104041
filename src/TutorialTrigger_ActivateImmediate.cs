/*
 * Trigger that is always active. Its Active getter returns true whatever the stored flag holds,
 * and Update and HandleAction call Activate on every frame and action.
 */
using UnityEngine;

public class TutorialTrigger_ActivateImmediate : TutorialTrigger {
    public TutorialTrigger_ActivateImmediate() {
        dynamicType = "TutorialTrigger_ActivateImmediate";
    }

    public override bool Active {
        get { 
            return true;
        }
    }

    public override void Update() {
        Activate();
    }

    public override void HandleAction(string action, GameObject sender, object data) {
        Activate();
    }

    public override void Activate() {
        base.Activate();
    }
}
