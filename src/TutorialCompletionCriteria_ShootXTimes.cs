/*
 * Counts the player's own gun shots in a single-player shootout and completes once the count
 * passes the schema's number and finger 0 is lifted. HandleAction only arms completeOnRelease;
 * Update then watches the finger, so completion waits for the release.
 */
using UnityEngine;

public class TutorialCompletionCriteria_ShootXTimes : TutorialCompletionCriteria {
    //below done not serialized
    int shotsFired = 0;
    bool completeOnRelease = false;

    public TutorialCompletionCriteria_ShootXTimes() {
        dynamicType = "TutorialCompletionCriteria_ShootXTimes";
    }

    public override void Update() {
        if (completeOnRelease && SingletonMonoBehaviour<InputManager>.Exists) {
            FingerInfo info = SingletonMonoBehaviour<InputManager>.Instance.GetFingerInfo(0);
            if (!info.IsFingerDown) {
                complete = true;
            }
        }
    }

    public override void HandleAction(string action, GameObject sender, object data) {
        if (!Complete && !completeOnRelease && SingletonMonoBehaviour<MobsterShootout.UI.LoadingScreen>.Exists && !SingletonMonoBehaviour<MobsterShootout.UI.LoadingScreen>.Instance.LoadInProgress && GameSpecificUtils.IsCurrentlyInShootout() && SingletonMonoBehaviour<ShootoutManager>.Exists
            && SingletonMonoBehaviour<ShootoutManager>.Instance.GetGameMode() != null && SingletonMonoBehaviour<ShootoutManager>.Instance.GetGameMode().GetGameModeType() == EGameModeType.SPSingle) {
            PlayerCharacter player = SingletonMonoBehaviour<ShootoutManager>.Instance.GameModeInst.GetPlayerCharacter();
            // Only actions whose data is the current player's gun object count, so shots from any
            // other gun are ignored.
            if (player != null && player.GetGun() != null && data != null && data == (System.Object)player.GetGun()) {
                if (action == "PlayerGunShoot") {
                    shotsFired++;
                    // The comparison is strictly greater: with numRef 3, shots one to three do
                    // nothing and the fourth arms the release.
                    if (shotsFired > (int)schema.numRef) {
                        completeOnRelease = true;
                    }
                }
            }
        }
    }
}
