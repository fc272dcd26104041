using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Class extending Reloading_PlayerGun_State for any defining
/// the logic for reloading a gun with a swappable magazine. A gun
/// with this reload style has a clip with a bullet in it. The player
/// is tasked with swiping to throw the clip out, switch a clip with a 
/// fully ammunition count in it, and swiping in the new clip to replenish
/// their ammunition. For an example of this reload style see the Glock,
/// which the player gets as an end reward item.
/// </summary>
public class Reloading_Magazine_State : PlayerGun_Base_State
{
    // The state machine handling all the swipe states
    private FSM magazineFSM;
    // The number of swipe states in the state machine
    private int stateCount;
    // Which state it is currently targeting
    private int targetState;
    // State to resume from. Used for when a gun is partially ejected and a player
    // tries to reinsert a new gun,and the state needs to resume a part of the
    // state machine
    private int resumeState;
    // List of all swipe states that have the player pulling the clip out. This is
    // used to check if a clip needs to be ejected on completion
    private List<int> forceReturnMagazineAnimStates;
    // If the gun is still playing its eject animation when the player returns
    // the gun
    private bool returningClip = false;

    public Reloading_Magazine_State(PlayerGun pg) : base(pg) { }

    public override void Init(FSM fsm)
    {
        magazineFSM = new FSM();
        forceReturnMagazineAnimStates = new List<int>();
        GunReloadSwipeSchema[] swipeRecords = playerGun.ReloadDataRecord().reloadSwipeTable.InitializeRecords<GunReloadSwipeSchema>();

        // Index 0 is an idle placeholder. Swipe records take 1..N in table order, so stateCount
        // ends at N+1.
        magazineFSM.RegisterState(stateCount, new DoNothingState()); // For state '0'
        stateCount = 1;
        foreach (GunReloadSwipeSchema swipe in swipeRecords)
        {
            if (swipe.clipOut)
            {
                // For these clip-out steps, leaving early first plays the return-magazine
                // animation.
                forceReturnMagazineAnimStates.Add(stateCount);
            }
            magazineFSM.RegisterState(stateCount, new Reloading_Swipe_State(playerGun, this, swipe));
            ++stateCount;
        }
    }

    public override void OnEnter(FSM fsm, int prevState)
    {
        if (playerGun.GetAmmoCount() == playerGun.GetMaxAmmoCount())
        {
            // A full gun targets the idle state, so no swipe is asked for.
            targetState = 0;
        }
        else
        {
            targetState = 1;
        }
        returningClip = false;
        magazineFSM.QueueState(targetState);
        playerGun.PostEnterReloadMessage();
    }

    public override void OnExit(FSM fsm, int nextState)
    {
        resumeState = 0;
        // The swipe machine is updated at once, so the switch to state 0 happens before this state
        // exits.
        magazineFSM.QueueState(0);
        magazineFSM.UpdateFSM();
        // Leaving with less than a full magazine shows the reload-fail indicator.
        if (playerGun.GetAmmoCount() != playerGun.GetMaxAmmoCount())
        {
            playerGun.ShowReloadFail(true);
        }

        playerGun.PostExitReloadMessage();
    }

    public override void OnUpdate(FSM fsm)
    {
        if (PlayerGun_Base_State.BlockTransitionFromReload && playerGun.GetAmmoCount() >= playerGun.GetMaxAmmoCount())
        {
            PlayerGun_Base_State.BlockTransitionFromReload = false;
        }

        // While the return animation plays, the swipe machine is frozen. When the animation ends,
        // the state leaves.
        if (returningClip)
        {
            if (playerGun.AnimPlayer().IsDone())
            {
                fsm.QueueState(PlayerGun.States.TransitionFromReload);
            }
            return;
        }

        // The swipe machine ticks only while the target is a registered state. After the last
        // swipe, targetState equals stateCount, so ticking stops.
        if (this.targetState < stateCount)
        {
            magazineFSM.UpdateFSM();
        }

        // The state leaves only when no animation is playing and no swipe change is pending (-1
        // means none queued).
        if (this.TransitionFromReload() && playerGun.AnimPlayer().IsDone() && magazineFSM.GetQueuedState() == FSM.NoState)
        {
            // If the current step has the magazine out, the return animation plays first instead
            // of leaving at once.
            if (this.targetState < stateCount && forceReturnMagazineAnimStates.Contains(magazineFSM.GetCurrentState()))
            {
                playerGun.AnimPlayer().PlayAnim(playerGun.ReloadDataRecord().returnMagazineAnim);
                returningClip = true;
            }
            else
            {
                fsm.QueueState(PlayerGun.States.TransitionFromReload);
            }
        }
    }

    public void QueueNextSwipeState()
    {
        this.targetState = magazineFSM.GetCurrentState() + 1;
        if (targetState != magazineFSM.GetCurrentState())
        {
            // After the last swipe, the magazine is filled and announced. targetState then stays
            // at stateCount, which skips the return animation on exit.
            if (targetState >= stateCount) //We're done
            {
                playerGun.ReloadMagazine();
                playerGun.PostOnReloadedMessage();
            }
            else
            {
                magazineFSM.QueueState(targetState);
            }
        }
    }

    public bool ShouldSkipSwipeState()
    {
        // Steps below resumeState count as already done.
        return magazineFSM.GetCurrentState() < resumeState;
    }
}
