/*
 * Base for tutorial triggers, components configured by a TutorialTriggerSchema that switch their
 * Active flag on when their condition is met. Init takes a schema's name and reference. UsesSchema
 * rematches an existing trigger to a schema and refreshes the reference. CreateComponent builds an
 * instance from a type string. The base class has no condition of its own, so a plain trigger
 * becomes active only when Activate is called directly.
 */
using UnityEngine;

public class TutorialTrigger : TutorialComponent {
    protected TutorialTriggerSchema schema;

    public TutorialTrigger() {
        name = "TutorialTrigger_X";
    }

    protected override void OnSerialize() {
        base.OnSerialize();
    }

    public override void Activate() {
        base.Activate();
    }

    /// <summary>
    /// Name and class must both match, the class that TutorialManager makes for the schema's type. On
    /// a match the schema is stored through Validate, and its result does not change the returned
    /// true.
    /// </summary>
    public bool UsesSchema(TutorialTriggerSchema Schema) {
        if (name == Schema.name && GetType() == SingletonSpawningMonoBehaviour<TutorialManager>.Instance.TriggerTypes[Schema.type.ToString()]) {
            Validate(Schema);
            return true;
        }
        return false;
    }

    /// <summary>
    /// A null schema is logged, leaves the stored schema unchanged and returns false.
    /// </summary>
    public virtual bool Validate(TutorialTriggerSchema Schema) {
        if (Schema == null) {
            LogDetails();
            return false;
        }
        schema = Schema;
        return true;
    }

    public void Init(TutorialTriggerSchema Schema) {
        name = Schema.name;
        schema = Schema;
    }

    public override void Reset() {
        base.Reset();
    }

    public virtual void LogTrigger() {
        Log();
    }

    /// <summary>
    /// Six type strings map to subclasses; any other string yields a plain TutorialTrigger.
    /// </summary>
    public static SerializableObject CreateComponent(string type) {
        SerializableObject com = null;
        switch (type) {
            case "TutorialTrigger_ArriveAtScreen":
                com = new TutorialTrigger_ArriveAtScreen();
                break;
            case "TutorialTrigger_TutorialBranchComplete":
                com = new TutorialTrigger_TutorialBranchComplete();
                break;
            case "TutorialTrigger_UIMessageRecieved":
                com = new TutorialTrigger_UIMessageRecieved();
                break;
            case "TutorialTrigger_ExecuteOnStartup":
                com = new TutorialTrigger_ExecuteOnStartup();
                break;
            case "TutorialTrigger_ButtonAvailable":
                com = new TutorialTrigger_ButtonAvailable();
                break;
            case "TutorialTrigger_ActivateImmediate":
                com = new TutorialTrigger_ActivateImmediate();
                break;
            default:
                com = new TutorialTrigger();
                break;
        }
        return com;
    }
}
