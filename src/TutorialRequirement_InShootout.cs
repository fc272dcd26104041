/*
 * Mirrors the shootout state each frame: Update activates while a shootout is running and
 * deactivates otherwise.
 */
using UnityEngine;

public class TutorialRequirement_InShootout : TutorialRequirement {
    public TutorialRequirement_InShootout() {
        dynamicType = "TutorialRequirement_InShootout";
    }

    public override void Update() {
        if (GameSpecificUtils.IsCurrentlyInShootout()) {
            Activate();
        } else {
            Deactivate();
        }
    }
}
