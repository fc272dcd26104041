/*
 * Is active while the TutorialManager reports the schema's menu as current, and inactive
 * otherwise. The constructor asks the manager to track menus. HandleAction rechecks on every
 * action, but Update rechecks only while the last check found the right menu. Leaving the menu is
 * therefore seen each frame, while returning to it needs an action.
 */
using UnityEngine;

public class TutorialRequirement_AtMenu : TutorialRequirement {
    bool correctMenu = true;

    public TutorialRequirement_AtMenu() {
        dynamicType = "TutorialRequirement_AtMenu";
        SingletonSpawningMonoBehaviour<TutorialManager>.Instance.TrackMenus();
    }

    public override void HandleAction(string action, GameObject sender, object data) {
        if (CheckForCorrectMenu()) {
            Activate();
        } else {
            Deactivate();
        }
    }

    public override void Update() {
        if (correctMenu) {
            if (!CheckForCorrectMenu()) {
                Deactivate();
            }
        }
    }

    public bool CheckForCorrectMenu() {
        if (!string.IsNullOrEmpty(schema.stringRef)) {
            if (!SingletonSpawningMonoBehaviour<TutorialManager>.Instance.AtMenu(schema.stringRef)) {
                correctMenu = false;
                return correctMenu;
            } else {
                correctMenu = true;
            }
        } 
        return correctMenu;
    }
}
