/*
 * Reload state for guns loaded one round at a time into a rotating cylinder. Each tap inserts a
 * round and sets a new target angle. Every frame the cylinder eases toward that angle, and the tap
 * prompt shows while the gun is not full. The state queues the transition out whenever the camera
 * check in the base class allows it, full or not.
 */
using UnityEngine;

/// <summary>
/// Class defining the logic for handling a gun with a chambr
/// that rotates to be loaded in one at a time
/// e.g. Revolver or 6-barreled Gatling-type gun
/// </summary>
public class Reloading_Chamber_State : PlayerGun_Base_State
{
    // Current rotation of the clip
    private float currentCylinderRotation;
    // Target position of rotation
    private float targetCylinderRotation;

    LantanoSoundThemePlayer soundThemePlayer;

    public Reloading_Chamber_State(PlayerGun pg) : base(pg) { }

    public override void Init(FSM fsm)
    {
        soundThemePlayer = playerGun.SoundThemePlayer();
    }

    public override void OnEnter(FSM fsm, int prevState)
    {
        // Current and target start equal, so the cylinder does not spin when the state is entered.
        currentCylinderRotation = playerGun.TargetCylinderRotation();
        targetCylinderRotation = currentCylinderRotation;
        UpdateCylinderRotation();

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

        if (InputManager.Instance.GetFingerDown())
        {
            // A tap on a full cylinder does nothing.
            if (playerGun.GetAmmoCount() < playerGun.GunStats.MaxAmmo)
            {
                if (soundThemePlayer != null)
                {
                    soundThemePlayer.PlaySoundEvent("Insert_Shell");
                }

                playerGun.ReloadSingleRound();
                // The target is read again after the round is added, so the cylinder turns to the
                // next chamber.
                targetCylinderRotation = playerGun.TargetCylinderRotation();

                if (playerGun.GetAmmoCount() >= playerGun.GunStats.MaxAmmo)
                {
                    playerGun.PostOnReloadedMessage();
                }
            }
        }

        if (this.TransitionFromReload())
        {
            fsm.QueueState(PlayerGun.States.TransitionFromReload);
        }

        UpdateCylinderRotation();
        UpdateReloadAlert();
    }

    public void UpdateCylinderRotation()
    {
        if (playerGun.GunTransforms().CylinderTransform == null) { return; }

        // Each frame closes a fraction of the remaining gap. For example, speed 10 and a deltaTime
        // of 0.016 cover 16% of it, so the cylinder slows as it nears the target.
        currentCylinderRotation = Mathf.Lerp(currentCylinderRotation, targetCylinderRotation, playerGun.ReloadDataRecord().cylinderRotationSpeed * Time.deltaTime);
        playerGun.GunTransforms().CylinderTransform.localEulerAngles = new Vector3(
            0.0f,
            0.0f,
            currentCylinderRotation);
    }

    private void UpdateReloadAlert()
    {
        // The prompt stays visible until the ammo count reaches the maximum.
        bool alert = playerGun.GetAmmoCount() < playerGun.GetMaxAmmoCount();
        playerGun.ShowTap(alert);
    }
}
