using UnityEngine;

/// <summary>
/// Activates when the last completed fight in the schema's combat context has the index that
/// stringRef resolves to.
/// </summary>
public class TutorialRequirement_LastFightCompleted : TutorialRequirement {
    FightData mOldLastFightCompleted = null;

    public TutorialRequirement_LastFightCompleted() {
        dynamicType = "TutorialRequirement_LastFightCompleted";
    }

    public override void Update() {
        if (schema == null || !Singleton<CombatContextManager>.Exists) { return; }//we can't do anything if we don't have the info we need.
        if (Singleton<CombatContextManager>.Instance.CurrentRegionContext == schema.CombatContext) {
            FightData data = Singleton<CombatContextManager>.Instance.LastFightCompleted;
            if (data == null) { return; }//we didn't over-lop a fight yet...
            // The comparison is by reference, so each fight result is evaluated once.
            if (mOldLastFightCompleted != null && data == mOldLastFightCompleted) { return; }//we haven't changed anything.
            // The fight is remembered before parsing, so an unparsable stringRef is not retried
            // until a new fight completes.
            mOldLastFightCompleted = data;
            string fightIndex = SingletonSpawningMonoBehaviour<DesignerVariables>.Instance.ParseString(schema.stringRef);
            int fightIndexInt = 0;
            if (!int.TryParse(fightIndex, out fightIndexInt)) { return; }//we have to be able to control this string...
            // For example, a stringRef resolving to "2" activates only after fight index 2; any
            // other fight deactivates.
            if (fightIndexInt == data.GetIndex()) {
                Activate();
            } else {
                Deactivate();
            }
        }
    }
}
