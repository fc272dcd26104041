/*
 * Resting gun state. Entering it refreshes the bullet casings, and its init, exit and per-frame
 * update do nothing.
 */
using UnityEngine;

public class PlayerGun_Idle_State : PlayerGun_Base_State
{
    public PlayerGun_Idle_State(PlayerGun pg) : base(pg) { }

    public override void Init(FSM fsm) { }

    public override void OnEnter(FSM fsm, int prevState)
    {
        playerGun.UpdateBulletCasings();
    }

    public override void OnExit(FSM fsm, int nextState) { }

    public override void OnUpdate(FSM fsm) { }
}
