/*
 * Completes a tutorial step as soon as a shootout-loading event arrives while the criterion is
 * active. Activate subscribes the handler to the event broker and Deactivate removes it. The
 * handler ignores the event's contents and just sets complete.
 */
using UnityEngine;

public class TutorialCompletionCriteria_ShootoutLoading : TutorialCompletionCriteria {
    public TutorialCompletionCriteria_ShootoutLoading() {
        dynamicType = "TutorialCompletionCriteria_ShootoutLoading";
    }

    public override void Activate() {
        base.Activate();

        SingletonMonoBehaviour<GameEventBroker>.Instance.SubscribeForEvent<ShootoutLoadingEventData>(OnShootoutLoading);
    }

    public override void Deactivate() {
        base.Deactivate();

        SingletonMonoBehaviour<GameEventBroker>.Instance.UnsubscribeForEvent<ShootoutLoadingEventData>(OnShootoutLoading);
    }

    public override void LogDetails() {
        base.LogDetails();
    }

    protected void OnShootoutLoading(object sender, GameEventData eData) {
        complete = true;
    }
}
