using UnityEngine;

/// <summary>
/// Activates on the first ExitShootoutEvent action seen while inactive with a schema. It never
/// deactivates itself.
/// </summary>
public class TutorialRequirement_CampaignMissionComplete : TutorialRequirement {
    bool startupCheck;

    public TutorialRequirement_CampaignMissionComplete() {
        dynamicType = "TutorialRequirement_CampaignMissionComplete";
    }

    public override void Update() {
        base.Update();
        //below, at startup we want to evaluate whether or not this sucker has already fired
        if (!Active && !startupCheck && Singleton<CombatContextManager>.Exists) {
            startupCheck = true;
        }
    }

    public override void HandleAction(string action, GameObject sender, object data) {
        if (!Active && CheckCampaignMissionForCompletion(action)) {
            Activate();
        }
    }

    /// <summary>
    /// Only the action name is checked; no mission data from the schema is compared.
    /// </summary>
    bool CheckCampaignMissionForCompletion(string action) {
        if (Active) {
            return false;
        }

        if (schema == null) { return false; }//we can't do anything if we don't have the info we need.

        if (action == "ExitShootoutEvent") {
            return true;
        }

        return false;
    }
}
