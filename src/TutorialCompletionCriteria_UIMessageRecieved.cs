/*
 * Completes a step when a UI object selection event carries a message equal, ignoring case, to the
 * schema's string. The subscription lasts from Activate to Deactivate. Deactivate unsubscribes
 * before the base call and skips unsubscribing when the broker no longer exists.
 */
using UnityEngine;

public class TutorialCompletionCriteria_UIMessageRecieved : TutorialCompletionCriteria {
    public TutorialCompletionCriteria_UIMessageRecieved() {
        dynamicType = "TutorialCompletionCriteria_UIMessageRecieved";
    }

    public override void Activate() {
        base.Activate();
        SingletonMonoBehaviour<GameEventBroker>.Instance.SubscribeForEvent<OnUIObjectSelectedEventData>(OnUIObjectSelected);
    }

    public override void Deactivate() {
        if (SingletonMonoBehaviour<GameEventBroker>.Exists) {
            SingletonMonoBehaviour<GameEventBroker>.Instance.UnsubscribeForEvent<OnUIObjectSelectedEventData>(OnUIObjectSelected);
        }
        base.Deactivate();
    }

    public override void LogDetails() {
        base.LogDetails();
    }

    protected void OnUIObjectSelected(object sender, GameEventData eData) {
        if (schema == null) return;
        OnUIObjectSelectedEventData specData = (OnUIObjectSelectedEventData)eData;
        // Events with no message are ignored, so an empty message never matches.
        if (string.IsNullOrEmpty(specData.UIMessage)) { return; }
        if (specData.UIMessage.ToLower() == schema.stringRef.ToLower()) {
            complete = true;
        }
    }
}
