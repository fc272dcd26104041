/*
 * Completion criterion that only sets its dynamic type name and adds no behaviour.
 */
using UnityEngine;

public class TutorialCompletionCriteria_TouchArea : TutorialCompletionCriteria {
    public TutorialCompletionCriteria_TouchArea() {
        dynamicType = "TutorialCompletionCriteria_TouchArea";
    }
}
