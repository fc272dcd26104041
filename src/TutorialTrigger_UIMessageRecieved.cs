using UnityEngine;

/// <summary>
/// Activates when an action's name equals the schema's listened-for message, ignoring case, and
/// only while the trigger is not complete.
/// </summary>
public class TutorialTrigger_UIMessageRecieved : TutorialTrigger {
    public TutorialTrigger_UIMessageRecieved() {
        dynamicType = "TutorialTrigger_UIMessageRecieved";
    }

    public override void HandleAction(string action, GameObject sender, object data) {
        if (schema == null) return;
        // An empty listened-for message means the trigger never activates.
        if (string.IsNullOrEmpty(schema.UIMessageListeningFor)) { return; }
        if (!Complete) {
            if (string.IsNullOrEmpty(schema.UIMessageListeningFor) || action.ToLower() == schema.UIMessageListeningFor.ToLower()) {
                Activate();
            }
        }
    }

    public override void Activate() {
        base.Activate();
    }
}
