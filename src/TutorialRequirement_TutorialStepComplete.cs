/*
 * Requirement that only sets its dynamic type name and adds no checks.
 */
using UnityEngine;

public class TutorialRequirement_TutorialStepComplete : TutorialRequirement {
    public TutorialRequirement_TutorialStepComplete() {
        dynamicType = "TutorialRequirement_TutorialStepComplete";
    }
}
