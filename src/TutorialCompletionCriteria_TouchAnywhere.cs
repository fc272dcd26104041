/*
 * Completes a step when the tutorial popup is pressed and then released. Activate gives the popup
 * input focus. HandleAction arms completeOnRelease on a press that the popup reports while no load
 * is running. Update then completes once finger 0 is up and clears the focus again.
 */
using UnityEngine;

public class TutorialCompletionCriteria_TouchAnywhere : TutorialCompletionCriteria {
    bool completeOnRelease = false;

    public TutorialCompletionCriteria_TouchAnywhere() {
        dynamicType = "TutorialCompletionCriteria_TouchArea";
    }

    /// <summary>
    /// Returns the inverse of the base check, so it is false exactly when the base Validate returns
    /// true.
    /// </summary>
    public override bool Validate( TutorialCompletionCriteriaSchema Schema ) {
        return !base.Validate( Schema );
    }

    public override void Update() {
        if (!complete && completeOnRelease && SingletonMonoBehaviour<InputManager>.Exists) {
            FingerInfo info = SingletonMonoBehaviour<InputManager>.Instance.GetFingerInfo(0);
            if (!info.IsFingerDown) {
                complete = true;
                SingletonMonoBehaviour<InputManager>.Instance.SetFocusedObject(null);
            }
        }
    }

    public override void Activate() {
        base.Activate();

        // Without a schema, focus is not taken and only the details are logged.
        if (schema == null) {
            LogDetails();
            return;
        }

        if (SingletonMonoBehaviour<InputManager>.Exists) {
            SingletonMonoBehaviour<InputManager>.Instance.SetFocusedObject(SingletonSpawningMonoBehaviour<TutorialManager>.Instance.Popup.gameObject);
        }
    }

    public override void LogDetails() {
        base.LogDetails();
    }

    public override void HandleAction(string action, GameObject sender, object data) {
        if (sender == SingletonSpawningMonoBehaviour<TutorialManager>.Instance.Popup.gameObject) {
            if (SingletonMonoBehaviour<MobsterShootout.UI.LoadingScreen>.Exists && !SingletonMonoBehaviour<MobsterShootout.UI.LoadingScreen>.Instance.LoadInProgress) {
                if (action == "TUTORIAL_POPUP_PRESSED") {
                    completeOnRelease = true;
                }
            }
        }
    }
}
