/*
 * Activates once a named button has been usable for five checks in a row, and deactivates as soon
 * as it is not. HandleAction and Update run the same check and share one counter, so actions and
 * frames both add to it. Update skips checking while the last check found the wrong menu.
 */
using UnityEngine;

public class TutorialRequirement_UIButtonAvailable : TutorialRequirement {
    /// <summary>
    /// Example: four passing checks leave framesEnabled at 4 and the requirement inactive. The
    /// fifth reaches 5 and activates. Any failing check resets the count to 0.
    /// </summary>
    const int framesEnabledNecessary = 5;
    GluiStandardButtonContainer button = null;
    int framesEnabled = 0;
    bool correctMenu = true;

    public TutorialRequirement_UIButtonAvailable() {
        dynamicType = "TutorialRequirement_UIButtonAvailable";
        SingletonSpawningMonoBehaviour<TutorialManager>.Instance.TrackMenus();
    }

    public override void HandleAction(string action, GameObject sender, object data) {
        if (CheckForButtonAvailability()) {
            framesEnabled++;
            if (!Active && framesEnabled >= framesEnabledNecessary) {
                Activate();
            }
        } else {
            framesEnabled = 0;
            Deactivate();
        }
    }

    public override void Update() {
        if (correctMenu) {
            if (CheckForButtonAvailability()) {
                framesEnabled++;
                if (!Active && framesEnabled >= framesEnabledNecessary) {
                    Activate();
                }
            } else {
                framesEnabled = 0;
                Deactivate();
            }
        }
    }

    public bool CheckForButtonAvailability() {
        if (schema == null) {
            return false;
        }

        if (!string.IsNullOrEmpty(schema.stringRef)) {
            if (!SingletonSpawningMonoBehaviour<TutorialManager>.Instance.AtMenu(schema.stringRef)) {
                correctMenu = false;
                return false;
            } else {
                correctMenu = true;
            }
        } 

        // The button is found once by name and cached. If it is not found, the lookup repeats on
        // the next check.
        if (button == null) {
            GameObject buttonGameObject = GameObject.Find(schema.gameObjectToFind);
            if (buttonGameObject) {
                button = buttonGameObject.GetComponent<GluiStandardButtonContainer>();
            }
        }

        // A locked, hidden or missing button counts as unavailable, which resets the frame count.
        if (button != null) {
            return !button.Locked && button.gameObject.activeInHierarchy;
        }

        return false;
    }
}
