using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Completes when the named object sends any action. While waiting, the object and every scrollable
/// ancestor hold exclusive input at priority 100.
/// </summary>
public class TutorialCompletionCriteria_TouchObject : TutorialCompletionCriteria {
    GameObject objectRef = null;
    List<GluiScrollable> scrollLists = new List<GluiScrollable>();

    public TutorialCompletionCriteria_TouchObject() {
        dynamicType = "TutorialCompletionCriteria_TouchObject";
    }

    public override bool Validate( TutorialCompletionCriteriaSchema Schema ) {
        return !base.Validate( Schema );
    }

    /// <summary>
    /// While the object is missing, it is looked up again every active frame until GameObject.Find
    /// returns it.
    /// </summary>
    public override void Update() {
        if (Active) {
            base.Update();
            if (objectRef == null) {
                RepairObjectRef();
            }
        }
    }

    public override void Activate() {
        base.Activate();

        if (schema == null) {
            LogDetails();
            return;
        }

        if (!string.IsNullOrEmpty(schema.gameObjectToFind)) {
            RepairObjectRef();
        } else {
            LogDetails();
        }
    }

    /// <summary>
    /// A step that ends, is skipped or is reset before the object sends an action gives the input
    /// back; the next Activate takes it again.
    /// </summary>
    public override void Deactivate() {
        base.Deactivate();
        SingletonMonoBehaviour<InputManager>.Instance.RemoveExclusiveInputContainer(objectRef, 100);
        foreach (GluiScrollable scroll in scrollLists) {
            SingletonMonoBehaviour<InputManager>.Instance.RemoveExclusiveInputContainer(scroll.gameObject, 100);
            scroll.SetExclusiveInputObject(null);
        }
        scrollLists.Clear();
    }

    public override void Reset() {
        Deactivate();
        base.Reset();
    }

    public override void LogDetails() {
        base.LogDetails();
    }

    public override void HandleAction(string action, GameObject sender, object data) {
        // Any action from the object counts, whatever its name or data.
        if (sender == objectRef) {
            complete = true;
            // Priority 100 must match the value used when adding, both here and for each scroll
            // list.
            SingletonMonoBehaviour<InputManager>.Instance.RemoveExclusiveInputContainer(objectRef, 100);
            foreach (GluiScrollable scroll in scrollLists) {
                SingletonMonoBehaviour<InputManager>.Instance.RemoveExclusiveInputContainer(scroll.gameObject, 100);
                scroll.SetExclusiveInputObject(null);
            }
        }
    }

    /// <summary>
    /// Walks one parent at a time up to the root, so that every nested scroll list is locked to the
    /// object and remembered for release.
    /// </summary>
    void RepairObjectRef() {
        objectRef = GameObject.Find(schema.gameObjectToFind);
        if (objectRef != null) {
            GameObject current = objectRef;
            SingletonMonoBehaviour<InputManager>.Instance.AddExclusiveInputContainer(objectRef, 100, InputLayerType.Exclusive);//might not be neccessary, but we are going to block potential backup dpad controll indcies
            while (current.transform.parent != null) {
                if (current.transform.parent.GetComponent<GluiScrollable>()) {
                    SingletonMonoBehaviour<InputManager>.Instance.AddExclusiveInputContainer(current.transform.parent.gameObject, 100, InputLayerType.Exclusive);
                    current.transform.parent.GetComponent<GluiScrollable>().SetExclusiveInputObject(objectRef);
                    scrollLists.Add(current.transform.parent.GetComponent<GluiScrollable>());
                }
                current = current.transform.parent.gameObject;//sets this back to beyond the current point for next iteration, because current.transform.parent will jump en masse and skip the object that uses the scrollable
            }
        } else {
            LogDetails();
        }
    }
}
