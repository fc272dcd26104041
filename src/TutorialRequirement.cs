/*
 * Base for tutorial requirements, conditions driven by a TutorialRequirementSchema that switch
 * their Active flag on when met. Init copies a schema's name and reference. UsesSchema rematches
 * an existing requirement to a schema by name and class and refreshes the reference.
 * CreateComponent builds an instance from a type string.
 */
using UnityEngine;

public class TutorialRequirement : TutorialComponent {
    protected TutorialRequirementSchema schema;

    public TutorialRequirement() {
        name = "TutorialRequirement_X";
    }

    protected override void OnSerialize() {
        base.OnSerialize();
    }

    /// <summary>
    /// Name and class must both match, the class that TutorialManager makes for the schema's type. On
    /// a match the schema is stored through Validate, and its result does not change the returned
    /// true.
    /// </summary>
    public bool UsesSchema(TutorialRequirementSchema Schema) {
        if (name == Schema.name && GetType() == SingletonSpawningMonoBehaviour<TutorialManager>.Instance.RequirementTypes[Schema.type.ToString()]) {
            Validate(Schema);
            return true;
        }
        return false;
    }

    public virtual bool Validate(TutorialRequirementSchema Schema) {
        if (Schema == null) {
            LogDetails();
            return false;
        }
        schema = Schema;
        return true;
    }

    public void Init(TutorialRequirementSchema Schema) {
        name = Schema.name;
        schema = Schema;
    }

    public override void Reset() {
        base.Reset();
    }

    public override void Activate() {
        base.Activate();

        // Activation still happens without a schema; the missing schema is only logged.
        if (schema == null) {
            LogDetails();
            return;
        }
    }

    public virtual void LogRequirement() {
        Log();
    }

    /// <summary>
    /// Three type strings map to subclasses; any other string yields a plain TutorialRequirement.
    /// </summary>
    public static SerializableObject CreateComponent(string type) {
        SerializableObject com = null;
        switch (type) {
            case "TutorialRequirement_TutorialBranchComplete":
                com = new TutorialRequirement_TutorialBranchComplete();
                break;
            case "TutorialRequirement_UIButtonAvailable":
                com = new TutorialRequirement_UIButtonAvailable();
                break;
            case "TutorialRequirement_TutorialStepComplete":
                com = new TutorialRequirement_TutorialStepComplete();
                break;
            default:
                com = new TutorialRequirement();
                break;
        }
        return com;
    }
}
