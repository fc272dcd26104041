/*
 * Moves the gun model from the reload pose back to its base pose in step with the end animation.
 * Poses are read once in Init. Each frame, position and rotation follow the animation's normalized
 * time. When the animation is done, the gun is snapped to the base pose and Idle is queued.
 */
using UnityEngine;

/// <summary>
/// State defining the transition from the reloading state to the
/// base (shooting) state. This gun will play an animation bcak to
/// its neutral shooting position
/// </summary>
public class Reloading_TransitionFromReload_State : PlayerGun_Base_State
{
    private Vector3 startPosition;
    private Vector3 targetPosition;
    private Vector3 startRotation;
    private Vector3 targetRotation;

    public Reloading_TransitionFromReload_State(PlayerGun pg) : base(pg) { }

    public override void Init(FSM fsm)
    {
        startPosition = playerGun.ReloadDataRecord().reloadPosition();
        targetPosition = playerGun.BasePosition();
        targetRotation = playerGun.BaseRotation();
        startRotation = playerGun.ReloadDataRecord().reloadRotation();
    }

    public override void OnEnter(FSM fsm, int prevState)
    {
        // The animation player is told to fall back to its base animation after endAnim.
        playerGun.AnimPlayer().autoReturnToBaseAnim = true;
        playerGun.AnimPlayer().PlayAnim(playerGun.ReloadDataRecord().endAnim);
    }

    public override void OnExit(FSM fsm, int nextState)
    {
    }

    public override void OnUpdate(FSM fsm)
    {
        // Normalized time drives the blend: 0 gives the reload pose and 1 gives the base pose.
        playerGun.GunModel().transform.localPosition = Vector3.Lerp(startPosition, targetPosition, playerGun.AnimPlayer().currAnimNormalizedTime);

        // LerpAngle takes the shorter way around. For example, 350 to 10 passes through 0, not
        // 180.
        playerGun.GunModel().transform.localEulerAngles = new Vector3(
            Mathf.LerpAngle(startRotation.x, targetRotation.x, playerGun.AnimPlayer().currAnimNormalizedTime),
            Mathf.LerpAngle(startRotation.y, targetRotation.y, playerGun.AnimPlayer().currAnimNormalizedTime),
            Mathf.LerpAngle(startRotation.z, targetRotation.z, playerGun.AnimPlayer().currAnimNormalizedTime));

        if (playerGun.AnimPlayer().IsDone())
        {
            // The pose is set exactly here, so the final position does not depend on the last
            // frame's time value.
            playerGun.GunModel().transform.localPosition = targetPosition;
            playerGun.GunModel().transform.localEulerAngles = targetRotation;
            fsm.QueueState(PlayerGun.States.Idle);
        }
    }
}
