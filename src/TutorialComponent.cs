/*
 * Base state for tutorial branches, requirements and triggers: a name, a complete flag and an
 * active flag, plus virtual Update and HandleAction hooks that subclasses override. OnSerialize
 * saves these fields, and Reset clears only the two flags, keeping the name.
 */
using UnityEngine;

public class TutorialComponent : SerializableObject {
    protected string name;
    protected bool complete;
    protected bool mActive;

    /// <summary>
    /// Each subclass constructor overwrites this default with its own type string, which
    /// OnSerialize saves under "dynamicType".
    /// </summary>
    protected string dynamicType = "TutorialComponent";

    public TutorialComponent() {
    }

    public bool Complete {
        get {
            return complete;
        }
    }

    public virtual bool Active {
        get {
            return mActive;
        }
        set {
            mActive = value;
        }
    }

    public virtual void Activate() {
        Active = true;
    }

    public virtual void Deactivate() {
        Active = false;
    }

    public string Name {
        get {
            return name;
        }
    }

    protected override void OnSerialize() {
        Serialize(ref name, "name", string.Empty);
        Serialize(ref dynamicType, "dynamicType", string.Empty);
        Serialize(ref complete, "complete", false);
        Serialize(ref mActive, "mActive", false);
    }

    public virtual void Reset() {
        complete = false;
        mActive = false;
    }

    public virtual void Log() {
    }

    public virtual void LogDetails() {
        Log();
    }


    public virtual void Update() {
    }

    public virtual void HandleAction(string action, GameObject sender, object data) {
    }
}
