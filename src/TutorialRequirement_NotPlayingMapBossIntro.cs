using UnityEngine;

/// <summary>
/// Activates once no intro is playing. It never deactivates, so a later intro does not undo it.
/// </summary>
public class TutorialRequirement_NotPlayingMapBossIntro : TutorialRequirement {
    public TutorialRequirement_NotPlayingMapBossIntro() {
        dynamicType = "TutorialRequirement_NotPlayingMapBossIntro";
    }

    public override void Update() {
        if (schema == null || !Singleton<CombatContextManager>.Exists) { return; }//we can't do anything if we don't have the info we need.
        if (!Singleton<MapStorySequencer>.Exists) {return;}
        if (!Singleton<MapStorySequencer>.Instance.IsPlayingAnIntro) {
            Activate();
        }
    }
}
