/*
 * Shooting state for the player's gun. OnEnter fires at once, or dry-fires if the gun is empty.
 * OnUpdate keeps firing while the trigger is held or a burst is unfinished, and waits for the
 * refire timer between shots. Each shot may fire extra rounds from multishot modifiers, which Init
 * loads once along with the sound player. When firing stops, the state queues Idle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayerGun_Shooting_State : PlayerGun_Base_State
{
    const int defaultRoundsToFire = 1;
    string currentAnim;
    int shotsFired;
    bool dryFired;
    List<ModifierValues> multiShotChances;
    LantanoSoundThemePlayer soundThemePlayer;

    public PlayerGun_Shooting_State(PlayerGun pg) : base(pg) { }

    public override void Init(FSM fsm)
    {
        // Each entry gives a chance in ValueA and a round count in ValueB. Fire reads them on
        // every shot.
        multiShotChances = SaveData.Instance.playerSave.PlayerStats.ModifierManager.GetApplySeparatelyModifierValues(SpecialModifierNamesEnum.MultiShot);

        soundThemePlayer = playerGun.SoundThemePlayer();
    }

    public override void OnEnter(FSM fsm, int prevState)
    {
        // Resets the burst counter and the dry-fire flag, so each entry starts a fresh burst.
        shotsFired = 0;
        dryFired = false;
        if (playerGun.GetAmmoCount() > 0)
        {
            Fire();
        }
        else
        {
            DryFire(fsm);
        }
    }

    public override void OnExit(FSM fsm, int nextState) { }

    public override void OnUpdate(FSM fsm)
    {
        // && binds tighter than ||, so the state stays while the trigger is held, or while the
        // burst is unfinished and no dry fire has happened.
        if (playerGun.TriggerPulled || shotsFired < playerGun.GunStats.ShotsPerBurst && !dryFired)
        {
            // A ShotsPerBurst of zero or less sets no limit, and the gun fires for as long as the
            // trigger is held.
            if (playerGun.GunStats.ShotsPerBurst <= 0 || shotsFired < playerGun.GunStats.ShotsPerBurst)
            {
                if (playerGun.refireTimer <= 0 && !dryFired)
                {
                    if (playerGun.GetAmmoCount() > 0)
                    {
                        Fire();
                    }
                    else
                    {
                        DryFire(fsm);
                    }
                }
            }
        }
        else
        {
            fsm.QueueState(PlayerGun.States.Idle);
        }
    }

    public void Fire()
    {
        // The animation is picked by rounds already spent. For example, max 6 and ammo 4 gives 2.
        currentAnim = playerGun.FireAnimName(playerGun.GetMaxAmmoCount() - playerGun.GetAmmoCount());
        playerGun.AnimPlayer().PlayAnim(currentAnim);

        int amountRoundToFire = PlayerGun_Shooting_State.defaultRoundsToFire;
        // One roll is shared by every modifier. With a roll of 0.3 and modifiers (0.5, 2) and
        // (0.2, 3), only the first passes, so 2 rounds fire in place of the default 1.
        float roll = UnityEngine.Random.value;
        bool try_swarm = false;
        int swarm_amount = 0;
        foreach(ModifierValues mod in multiShotChances)
        {
            float chance = mod.ValueA;
            int amount = (int)mod.ValueB;
            if( roll < chance)
            {
                swarm_amount += amount;
                try_swarm = true;
            }
        }
        if( try_swarm )
        {
            amountRoundToFire = swarm_amount;
        }
        for (int i = 0; i < amountRoundToFire; ++i)
        {
            playerGun.FireRound();
            // Every round counts toward the burst, so a multishot can push shotsFired past
            // ShotsPerBurst.
            shotsFired++;
        }

        // The refire time is added rather than assigned, so any time the timer went below zero
        // carries into the next wait.
        playerGun.refireTimer += playerGun.GunStats.RefireTime;

        playerGun.PostShootMessage();
    }

    public void DryFire(FSM fsm)
    {
        if (soundThemePlayer != null)
        {
            soundThemePlayer.PlaySoundEvent("DryFire");
        }
        // Stops all further firing until OnEnter runs again. With the trigger released, OnUpdate
        // then queues Idle.
        dryFired = true;
    }
}
