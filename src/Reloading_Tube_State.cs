/*
 * Reload state for guns filled one round per tap through a tube. In its Idle step, a tap on a
 * non-full gun plays the load animation and shows the first chamber model. Otherwise the state
 * queues the transition out once the camera check allows it. The Loading step waits for the
 * animation to finish, hides the model, adds one round and returns to Idle. The tap prompt shows
 * while the gun is not full.
 */
using UnityEngine;

/// <summary>
/// Class defining the logic for reloading a gun witht a chamber
/// that must be filled with one bullet at a time. For example
/// a lever action rifle
/// </summary>
public class Reloading_Tube_State : PlayerGun_Base_State
{
    private const string reloadAnim = "reload_bullet";

    private enum InternalState
    {
        Idle,
        Loading
    }
    private InternalState state;

    public Reloading_Tube_State(PlayerGun pg) : base(pg) { }

    public override void Init(FSM fsm)
    {
    }

    public override void OnEnter(FSM fsm, int prevState)
    {
        state = InternalState.Idle;
        playerGun.PostEnterReloadMessage();
    }

    public override void OnExit(FSM fsm, int nextState)
    {
        playerGun.ShowTap(false);

        playerGun.PostExitReloadMessage();
    }

    public override void OnUpdate(FSM fsm)
    {
        // Once the gun is full, the block on leaving the reload is lifted.
        if (PlayerGun_Base_State.BlockTransitionFromReload && playerGun.GetAmmoCount() >= playerGun.GetMaxAmmoCount())
        {
            PlayerGun_Base_State.BlockTransitionFromReload = false;
        }

        switch (state)
        {
            case InternalState.Idle:
                UpdateIdle(fsm);
                break;
            case InternalState.Loading:
                UpdateLoading(fsm);
                break;
        }

        UpdateReloadAlert();
    }

    private void UpdateIdle(FSM fsm)
    {
        if (InputManager.Instance.GetFingerDown() && playerGun.GetAmmoCount() < playerGun.GetMaxAmmoCount())
        {
            playerGun.AnimPlayer().PlayAnim(reloadAnim);
            // This needs at least one chamber transform. The model is visible only during the load
            // animation.
            playerGun.GunTransforms().ChamberTransforms[0].gameObject.SetActive(true);
            state = InternalState.Loading;
        }
        else if (this.TransitionFromReload())
        {
            fsm.QueueState(PlayerGun.States.TransitionFromReload);
        }
    }
    private void UpdateLoading(FSM fsm)
    {
        if (playerGun.AnimPlayer().IsDone())
        {
            playerGun.GunTransforms().ChamberTransforms[0].gameObject.SetActive(false);
            // The round is added only after the animation finishes, so leaving early never loses a
            // round.
            playerGun.ReloadSingleRound();
            state = InternalState.Idle;
        }
    }

    private void UpdateReloadAlert()
    {
        // The prompt stays visible until the ammo count reaches the maximum.
        bool alert = playerGun.GetAmmoCount() < playerGun.GetMaxAmmoCount();
        playerGun.ShowTap(alert);
    }
}
