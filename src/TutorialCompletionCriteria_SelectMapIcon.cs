/*
 * Completes a tutorial step when the player selects a map icon. Activate subscribes
 * OnMapIconSelect to the event broker and Deactivate unsubscribes it, so selections count only
 * while the criterion is active. A match compares the schema's string, after DesignerVariables
 * parsing, with the selected node's name, ignoring case.
 */
#define DEBUG_TUTORIAL_FUNCTINS_ENABLED

using UnityEngine;

public class TutorialCompletionCriteria_SelectMapIcon : TutorialCompletionCriteria {
    public TutorialCompletionCriteria_SelectMapIcon() {
        dynamicType = "TutorialCompletionCriteria_SelectMapIcon";
    }

    public override void Activate() {
        base.Activate();

        SingletonMonoBehaviour<GameEventBroker>.Instance.SubscribeForEvent<OnSelectMapIconEventData>(OnMapIconSelect);
    }

    public override void Deactivate() {
        base.Deactivate();

        SingletonMonoBehaviour<GameEventBroker>.Instance.UnsubscribeForEvent<OnSelectMapIconEventData>(OnMapIconSelect);
    }

    public override void LogDetails() {
        base.LogDetails();
    }

    protected void OnMapIconSelect(object sender, GameEventData eData) {
        OnSelectMapIconEventData specData = (OnSelectMapIconEventData)eData;
        // An empty schema string, or an event without a node, completes on any selection.
        if (string.IsNullOrEmpty(schema.stringRef) || specData.mNode == null) {
            complete = true;
        } else {
            string stringRef = SingletonSpawningMonoBehaviour<DesignerVariables>.Instance.ParseString(schema.stringRef);

            if (stringRef.ToLower() == specData.mNode.ContextData.GetName().ToLower()) {
                complete = true;
            }
        }
    }
}
