/*
 * Moves the gun model from its base pose into the reload pose while the start animation plays,
 * then queues the Reload state. Poses and the instant-reload modifier are read once in Init.
 * Entering sets up the animation and the cylinder. Each frame blends the pose by the animation's
 * normalized time. When the animation ends, the pose is snapped, and with instant reload the gun
 * is refilled first.
 */
using UnityEngine;

/// <summary>
/// State defining the transition to the reloading state
/// </summary>
public class Reloading_TransitionToReload_State : PlayerGun_Base_State
{
    private Vector3 startPosition;
    private Vector3 targetPosition;
    private Vector3 startRotation;
    private Vector3 targetRotation;
    private bool instantReload;

    public Reloading_TransitionToReload_State(PlayerGun pg) : base(pg) { }

    public override void Init(FSM fsm)
    {
        startPosition = playerGun.BasePosition();
        targetPosition = playerGun.ReloadDataRecord().reloadPosition();
        startRotation = playerGun.BaseRotation();
        targetRotation = playerGun.ReloadDataRecord().reloadRotation();

        // Read only in Init, so a modifier gained later is not seen by this instance.
        instantReload = SaveData.Instance.playerSave.PlayerStats.ModifierManager.OnlyOnceModifierExists(SpecialModifierNamesEnum.InstantReload);
    }

    public override void OnEnter(FSM fsm, int prevState)
    {
        // Keeps the player from falling back to its base animation, so the gun stays in the reload
        // pose while reloading.
        playerGun.AnimPlayer().autoReturnToBaseAnim = false;
        playerGun.AnimPlayer().PlayAnim(playerGun.ReloadDataRecord().startAnim);
        playerGun.UpdateBulletCasings();

        GunTransforms gun_transforms = playerGun.GunTransforms();
        if (gun_transforms != null)
        {
            if (gun_transforms.CylinderTransform != null)
            {
                // The cylinder is set straight to its target angle. The chamber state's OnEnter
                // reads the same value, so no spin shows.
                gun_transforms.CylinderTransform.localEulerAngles = new Vector3(0, 0, playerGun.TargetCylinderRotation());
            }
        }
    }

    public override void OnExit(FSM fsm, int nextState)
    {
    }

    public override void OnUpdate(FSM fsm)
    {
        // Same blend as the return transition, run from the base pose to the reload pose.
        playerGun.GunModel().transform.localPosition = Vector3.Lerp(startPosition, targetPosition, playerGun.AnimPlayer().currAnimNormalizedTime);

        playerGun.GunModel().transform.localEulerAngles = new Vector3(
            Mathf.LerpAngle(startRotation.x, targetRotation.x, playerGun.AnimPlayer().currAnimNormalizedTime),
            Mathf.LerpAngle(startRotation.y, targetRotation.y, playerGun.AnimPlayer().currAnimNormalizedTime),
            Mathf.LerpAngle(startRotation.z, targetRotation.z, playerGun.AnimPlayer().currAnimNormalizedTime));

        if (playerGun.AnimPlayer().IsDone())
        {
            playerGun.GunModel().transform.localPosition = targetPosition;
            playerGun.GunModel().transform.localEulerAngles = targetRotation;

            // With instant reload the magazine is filled before Reload begins, so the reload state
            // starts full.
            if (instantReload)
            {
                playerGun.ReloadMagazine();
                playerGun.UpdateBulletCasings();
            }

            fsm.QueueState(PlayerGun.States.Reload);
        }
    }
}
