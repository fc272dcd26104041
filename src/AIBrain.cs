/*
 * Drives one AI opponent through four FSMs (intro, hit reaction, weapon and movement) plus a
 * behavior tree, all sharing the AI character's blackboard. UpdateLogic runs the intro FSM alone
 * until it reaches None. After that it updates hit reaction every frame and, while the AI is not
 * dying or dead, the behavior tree, weapon and movement. The nested state classes coordinate
 * through blackboard flags, such as the moving switch, the hit state and the shooting and
 * reloading ints, and by interrupting or queueing states on the other FSMs through the brain.
 * Movement places the AI along a rail using a 0 to 1 parameter, mTValue.
 */
using System;
using UnityEngine;

public class AIBrain
{
    #region Hit Reaction State Machine
    /// <summary>
    /// States of the hit-reaction FSM. None hosts the planner that watches health and the
    /// blackboard hit state. Dead is terminal, since AIDeadState never queues another state.
    /// </summary>
    public enum HitReactionStates
    {
         None,
         Hit,
         Dieing,
         Dead,
    };
    /// <summary>
    /// Shared base that lets each hit-reaction state reach the brain. SetAIBrain must be called
    /// before the FSM runs the state, because every subclass dereferences mBrain.
    /// </summary>
    public class AIBaseHitReactionState : DoNothingState
    {
        protected AIBrain mBrain = null;
        public AIBaseHitReactionState() { }

        public void SetAIBrain(AIBrain aiBrain)
        {
            this.mBrain = aiBrain;
        }
    };
    /// <summary>
    /// Idle state of the hit-reaction FSM. While it is current the AI may move, and each update it
    /// checks for death and pending hits.
    /// </summary>
    public class AIHitReactionPlannerState : AIBaseHitReactionState
    {
        public AIHitReactionPlannerState() { }
        /// <summary>
        /// Moving is enabled only while the planner is current. OnExit turns it off again, so
        /// entering Hit or Dieing stops movement.
        /// </summary>
        public override void OnEnter(FSM fsm, int prevState)
        {
            this.mBrain.mAI.mBlackBoard.EnableMoving(true);
        }

        public override void OnUpdate(FSM fsm)
        {
            // Health at or below zero goes to Dieing before the hit check, so a killing shot plays
            // the death animation rather than a hit reaction.
            if (this.mBrain.mAI.GetHealth() <= 0)
            {
                fsm.QueueState<AIBrain.HitReactionStates>(AIBrain.HitReactionStates.Dieing);
                return;
            }

            // A hit waiting on the blackboard as OnHit moves the FSM to Hit. AIHitReactionState
            // changes it to OnProcessHit on entry, so the same hit is not queued twice.
            if (this.mBrain.mAI.mBlackBoard.GetHitState() == AICharacterBlackBoard.HitState.OnHit)
            {
                fsm.QueueState<AIBrain.HitReactionStates>(AIBrain.HitReactionStates.Hit);
                return;
            }

        }

        public override void OnExit(FSM fsm, int nextState)
        {
            this.mBrain.mAI.mBlackBoard.EnableMoving(false);
            base.OnExit(fsm, nextState);
        }
    };
    /// <summary>
    /// Plays the hit animation for the struck region, then holds an immunity window during which
    /// further hits are absorbed without animating.
    /// </summary>
    public class AIHitReactionState : AIBaseHitReactionState
    {
        /// <summary>
        /// Realtime timestamp until which new hit reactions are skipped; zero means no window is
        /// active.
        /// </summary>
        float mfHRImmunityTimer;
        /// <summary>
        /// Multiplier on the hit animation length, read from designer variables with a default of
        /// 1.0. Only the part above 1.0 becomes immunity time.
        /// </summary>
        float mfDV_DamageImmunityTimeScale = 1.0f;
        AvatarAnimationEnum mColRegion;
        float mfAnimTimeLength;
        public AIHitReactionState() { }

        public override void Init(FSM fsm)
        {
            base.Init(fsm);

            SingletonSpawningMonoBehaviour<DesignerVariables>.Instance.TryGetVariable("AICharacterDesignerVariables", "AIDamageImmunityScalar", out mfDV_DamageImmunityTimeScale, 1.0f, false);

            mfHRImmunityTimer = 0.0f;
            mfAnimTimeLength = 0.0f;
        }

        public override void OnEnter(FSM fsm, int prevState)
        {
            // The hit is marked as being processed before the immunity check, so it is consumed
            // even when no animation plays.
            this.mBrain.mAI.mBlackBoard.SetHitState(AICharacterBlackBoard.HitState.OnProcessHit);

            // is this in our immunity timer list? then we can't hit react, let it finish the animation
            if (this.IsImmunedToHitReactions())
            {
                return; // no animation has been played, so don't check IsDoneAnimating
            }

            // The collision region's enum name doubles as the animation id, so each region needs a
            // matching hit clip. Its length is cached for the immunity calculation.
            CollisionRegionSchema hitRegion = this.mBrain.mAI.mBlackBoard.GetHitRegion();
            mColRegion = hitRegion.name;
            this.mBrain.mAI.PlayAnimation((int)mColRegion);
            mfAnimTimeLength = mBrain.mAI.GetAnimationClip((int)hitRegion.name).length;
            // Weapon and movement FSMs are interrupted once the hit animation has started.
            // AIWalkState and AIShootingWeaponState implement OnResumeFromInterrupt to replay
            // their own animations when resumed.
            this.mBrain.InterruptWeaponFSM();
            this.mBrain.InterruptMovementFSM();
        }

        public override void OnUpdate(FSM fsm)
        {
            if (this.mBrain.mAI.GetHealth() <= 0)
            {
                fsm.QueueState<AIBrain.HitReactionStates>(AIBrain.HitReactionStates.Dieing);
                return;
            }

            // Reached when OnEnter found an active window. No animation was started, so the state
            // leaves at once instead of waiting on IsDoneAnimating.
            if (IsImmunedToHitReactions())
            {
                fsm.QueueState<AIBrain.HitReactionStates>(AIBrain.HitReactionStates.None);
                return;
            }

            if (this.mBrain.mAI.IsDoneAnimating())
            {
                this.mBrain.mAI.PlayAnimation((int)AvatarAnimationEnum.movement_idle);
                fsm.QueueState((int)HitReactionStates.None);
                // Worked example: a scale of 1.5 and a 2 s clip give 1.5*2-2 = 1 s of immunity
                // from now. The default scale of 1.0 gives 0 s, and a scale below 1.0 puts the
                // timestamp in the past, so no window applies.
                mfHRImmunityTimer = Time.realtimeSinceStartup + ((mfDV_DamageImmunityTimeScale * mfAnimTimeLength) - mfAnimTimeLength);
            }
        }

        public override void OnExit(FSM fsm, int nextState)
        {
            // The hit state is cleared only if it is still OnProcessHit, so a fresh OnHit written
            // during the reaction is kept for the planner to pick up.
            if (this.mBrain.mAI.mBlackBoard.GetHitState() == AICharacterBlackBoard.HitState.OnProcessHit)
            {
                this.mBrain.mAI.mBlackBoard.SetHitState(AICharacterBlackBoard.HitState.None);
            }
        }

        bool IsImmunedToHitReactions()
        {
            // Compares against real time, so the window keeps running while game time is scaled or
            // paused.
            return (mfHRImmunityTimer > Time.realtimeSinceStartup);
        }
    };
    /// <summary>
    /// Entered when health reaches zero. Records the player's win if the player is still alive,
    /// plays a region-specific death animation and raises the death-begin event. Moves to Dead when
    /// the animation finishes.
    /// </summary>
    public class AIDieingState : AIBaseHitReactionState
    {
        public AIDieingState() { }

        public override void OnEnter(FSM fsm, int prevState)
        {
            // The win is recorded only when a game mode exists and its player character is alive.
            // If the player is already dead, no PlayerWon result is set here.
            if (SingletonMonoBehaviour<ShootoutManager>.Instance.GameModeInst != null &&
            SingletonMonoBehaviour<ShootoutManager>.Instance.GameModeInst.GetPlayerCharacter() != null &&
            SingletonMonoBehaviour<ShootoutManager>.Instance.GameModeInst.GetPlayerCharacter().IsAlive())
            {
                SingletonMonoBehaviour<ShootoutManager>.Instance.SetMatchResult(ShootoutManager.MatchResult.PlayerWon);
                SingletonMonoBehaviour<ComicStripManager>.Instance.Spawn("Global", "OnShootoutWin");
            }

            // The HUD victory event is raised in every case, outside the alive check.
            SingletonMonoBehaviour<GameEventBroker>.Instance.OnEvent(this, new ShootoutHUDEventData(ShootoutHUDEventData.HUDEvent.ON_VICTORY));
            CollisionRegionSchema hitRegion = this.mBrain.mAI.mBlackBoard.GetHitRegion();
            AvatarAnimationEnum deathAnim = GetDeathAnimForCollisionRegion(hitRegion.name);
            this.mBrain.mAI.PlayAnimation((int)deathAnim);

            GameEventData eventData = new CharacterDeathStateEvent(Character.Type.AI, CharacterDeathStateEvent.DeathState.Begin);
            SingletonMonoBehaviour<GameEventBroker>.Instance.OnEvent(this, eventData);
        }

        public override void OnUpdate(FSM fsm)
        {
            // IsDoneAnimating refers to the death clip started in OnEnter. Once that clip ends,
            // the FSM rests in Dead.
            if (this.mBrain.mAI.IsDoneAnimating())
            {
                fsm.QueueState<AIBrain.HitReactionStates>(AIBrain.HitReactionStates.Dead);
            }
        }

        /// This function should be defined to look up the appropriate animation for the character
        protected AvatarAnimationEnum GetDeathAnimForCollisionRegion(AvatarAnimationEnum hitCol)
        {
            // Upper and lower limb regions share one death clip per side, and both ab regions
            // share death_ab. Any region not listed falls through to death_stomach.
            switch (hitCol)
            {
                case AvatarAnimationEnum.head_col:
                    return AvatarAnimationEnum.death_head;
                case AvatarAnimationEnum.lf_shoulder_col:
                    return AvatarAnimationEnum.death_leftshoulder;
                case AvatarAnimationEnum.rt_shoulder_col:
                    return AvatarAnimationEnum.death_rightshoulder;
                case AvatarAnimationEnum.lf_loarm_col:
                case AvatarAnimationEnum.lf_uparm_col:
                    return AvatarAnimationEnum.death_leftarm;
                case AvatarAnimationEnum.rt_loarm_col:
                case AvatarAnimationEnum.rt_uparm_col:
                    return AvatarAnimationEnum.death_rightarm;
                case AvatarAnimationEnum.lf_loleg_col:
                case AvatarAnimationEnum.lf_upleg_col:
                    return AvatarAnimationEnum.death_leftleg;
                case AvatarAnimationEnum.rt_loleg_col:
                case AvatarAnimationEnum.rt_upleg_col:
                    return AvatarAnimationEnum.death_rightleg;
                case AvatarAnimationEnum.stomach_col:
                    return AvatarAnimationEnum.death_stomach;
                case AvatarAnimationEnum.rt_ab_col:
                case AvatarAnimationEnum.lf_ab_col:
                    return AvatarAnimationEnum.death_ab;
                case AvatarAnimationEnum.nut_col:
                    return AvatarAnimationEnum.death_groin;

            }
            return AvatarAnimationEnum.death_stomach;
        }
    };
    /// <summary>
    /// Terminal hit-reaction state that spawns a blood pool effect. Only if the match was recorded
    /// as a player win, it waits mfMaxTime of game time and then asks the ShootoutManager to shut
    /// down, once.
    /// </summary>
    public class AIDeadState : AIBaseHitReactionState
    {
        #region Vars
        /// <summary>
        /// Seconds to wait before shutdown: 3.0 unless the designer variable
        /// AIDeathWaitTimeBeforeExit overrides it in Init.
        /// </summary>
        float mfMaxTime = 3.0f;
        /// <summary>
        /// False stops all further updates. It is set false on entry when the result is not
        /// PlayerWon, and after the shutdown request so that request is sent only once.
        /// </summary>
        bool mCanUpdate = true;
        float mfTimer = 0.0f;
        BoneFXManager mDeathPoolFxManager;
        SpawnFxParams mFxParams;
        #endregion

        public AIDeadState() { }

        public override void Init(FSM fsm)
        {
            base.Init(fsm);
            SingletonSpawningMonoBehaviour<DesignerVariables>.Instance.TryGetVariable<float>("AICharacterDesignerVariables", "AIDeathWaitTimeBeforeExit", out this.mfMaxTime, 3.0f, false);
            FXObject fxObj = FXObject.Create("EnemyHit", "BloodPool");
            fxObj.IsAnimation = true;
            mFxParams = new SpawnFxParams();
            // The effect manager is built once here and reused on every entry to Dead.
            mDeathPoolFxManager = new BoneFXManager(fxObj, mBrain.mAI.gameObject, 1);
            GameEventData eventData = new CharacterDeathStateEvent(Character.Type.AI, CharacterDeathStateEvent.DeathState.End);
            SingletonMonoBehaviour<GameEventBroker>.Instance.OnEvent(this, eventData);
        }

        public override void OnEnter(FSM fsm, int prevState)
        {
            mfTimer = 0;
            mCanUpdate = SingletonMonoBehaviour<ShootoutManager>.Instance.LastMatchResult == ShootoutManager.MatchResult.PlayerWon;

            // The params are reset before each spawn so values from an earlier spawn do not carry
            // over; the position is then set to zero.
            SpawnFxParams.Reset(mFxParams);
            mFxParams.Position = Vector3.zero;
            mDeathPoolFxManager.Spawn(mFxParams);
        }

        public override void OnUpdate(FSM fsm)
        {
            if (!mCanUpdate)
            {
                return;
            }

            // Worked example: with mfMaxTime 3 and a steady 1/60 s global delta, the request is
            // made about 180 updates after entry.
            if (mfTimer >= mfMaxTime)
            {
                SingletonMonoBehaviour<ShootoutManager>.Instance.RequestShutdown();
                mCanUpdate = false;
                return;
            }

            mfTimer += GameTimeManager.GetGlobalDeltaTime();
        }
    };
    #endregion

    #region Intro State Machine
    /// <summary>
    /// Intro flow: IntroWait waits the pre-intro time, then Intro plays the intro clip and snaps
    /// the AI to the rail. It then goes either straight to None or to IntroIdle until the boss
    /// camera finishes. PostIntroPause is only reached through ForceSkipIntro.
    /// </summary>
    public enum IntroStates
    {
        None,
        IntroWait,
        Intro,
        IntroIdle,
        PostIntroPause,
    };
    /// <summary>
    /// Plays one clip and queues miNextState once game time has covered the clip's length. It times
    /// this itself instead of polling IsDoneAnimating.
    /// </summary>
    public class AIPlayAnimationState : DoNothingState
    {
        protected AICharacter mAi = null;
        protected float mfAnimTimer = 0.0f;
        protected float mfMaxAnimTime = 0.0f;
        AvatarAnimationEnum mAnim;
        int miNextState = -1;
        public AIPlayAnimationState(AICharacter ai, AvatarAnimationEnum anim, int iNextState)
        {
            this.mAi = ai;
            this.mAnim = anim;
            this.miNextState = iNextState;
        }

        public override void OnEnter(FSM fsm, int prevState)
        {
            this.mAi.PlayAnimation((int)mAnim);
            AnimationState state = this.mAi.GetAnimationStateByClip((int)mAnim);
            mfMaxAnimTime = state.length;
            mfAnimTimer = 0.0f;
        }

        public override void OnUpdate(FSM fsm)
        {
            // The check comes before the increment, so the next state is queued on the first
            // update after the accumulated time reaches the length. A zero-length clip queues it
            // on the first update.
            if (mfAnimTimer >= mfMaxAnimTime)
            {
                fsm.QueueState(miNextState);
                return;
            }
            mfAnimTimer += GameTimeManager.GetGlobalDeltaTime();
        }
    };
    /// <summary>
    /// Adds rail placement to the intro animation: after a short delay the AI is set to the rail's
    /// starting parameter and moved there, once per entry.
    /// </summary>
    public class AIIntroState : AIPlayAnimationState
    {
        protected bool NeedToAttachToRail;
        protected float fDelayTimer = 0.0f;

        public AIIntroState(AICharacter ai, AvatarAnimationEnum anim, int iNextState) : base(ai, anim, iNextState)
        {
        }

        public override void OnEnter(FSM fsm, int prevState)
        {
            base.OnEnter(fsm, prevState);
            this.fDelayTimer = 0.0f;
            NeedToAttachToRail = true;
        }

        public override void OnUpdate(FSM fsm)
        {
            // The base update runs first and may already queue the next state. Rail attachment
            // still happens on this frame if the delay has elapsed.
            base.OnUpdate(fsm);

            if (NeedToAttachToRail)
            {
                // Waits 0.1 s of game time before attaching. mTValue is written here so the walk
                // state later continues from the rail's start.
                if (fDelayTimer >= 0.1f)
                {
                    mAi.mBrain.mTValue = mAi.mBrain.mRail.GetStartingTValue();
                    this.SetPosition(mAi.mBrain.mTValue);
                    NeedToAttachToRail = false;
                }
                else
                {
                    this.fDelayTimer += GameTimeManager.GetGlobalDeltaTime();
                }
            }
        }

        public override void OnExit(FSM fsm, int nextState)
        {
            base.OnExit(fsm, nextState);
            // With a special intro, the OnEnd event is left to AIIntroIdleState's exit, which
            // raises it after the camera sequence.
            if (!mAi.mBrain.HasSpecialIntroAnimation)
            {
                GameEventData eventData = new IntroAnimationEvent(IntroAnimationEvent.EventType.OnEnd);
                SingletonMonoBehaviour<GameEventBroker>.Instance.OnEvent(this, eventData);
            }
        }

        public void SetPosition(float fT)
        {
            mAi.SetPosition(mAi.mBrain.mRail.GetPositionAtT(fT));
        }

        public void SetPosition(Vector3 vecPos)
        {
            mAi.SetPosition(vecPos);
        }
    };
    /// <summary>
    /// Waits for the boss intro camera sequence to finish, then queues miNextState. It keeps the
    /// FSM from OnEnter because the event callback receives no FSM.
    /// </summary>
    public class AIIntroIdleState : DoNothingState
    {
        protected AICharacter mAi = null;
        protected int miNextState = -1;
        protected FSM mFSM = null;

        public AIIntroIdleState(AICharacter ai, int iNextState)
        {
            this.mAi = ai;
            this.miNextState = iNextState;
        }

        public override void OnEnter(FSM fsm, int prevState)
        {
            // When the intro was skipped, the camera sequence is not started here, but the
            // subscription still happens. Leaving then depends on a matching done event or an
            // outside QueueState such as ForceSkipIntro.
            if (!this.mAi.SkippedIntro)
            {
                SingletonMonoBehaviour<GameEventBroker>.Instance.OnEvent(null,
                                                    new CameraSequenceInvokeEventData(CameraSequence.CameraSequenceType.BossIntroCamera));
            }
            SingletonMonoBehaviour<GameEventBroker>.Instance.SubscribeForEvent<CameraSequenceDoneEventData>(this.OnCameraSequenceDone);
            mFSM = fsm;
        }

        public override void OnExit(FSM fsm, int nextState)
        {
            base.OnExit(fsm, nextState);
            // Clears the blackboard flag that SetupIntroStates sets for a special intro.
            mAi.mBlackBoard.Set<int>("playingfancyintroanimation", 0);

            // The broker can be absent, so unsubscribing and raising the end event are both
            // guarded by Exists.
            if (SingletonMonoBehaviour<GameEventBroker>.Exists)
            {
                SingletonMonoBehaviour<GameEventBroker>.Instance.UnsubscribeForEvent<CameraSequenceDoneEventData>(this.OnCameraSequenceDone);
                GameEventData eventData = new IntroAnimationEvent(IntroAnimationEvent.EventType.OnEnd);
                SingletonMonoBehaviour<GameEventBroker>.Instance.OnEvent(this, eventData);
            }
        }

        protected void OnCameraSequenceDone(System.Object sender, GameEventData eData)
        {
            CameraSequenceDoneEventData camSeqData = (CameraSequenceDoneEventData)eData;
            // Events with no sequence, and sequences of other types, are ignored, so only
            // BossIntroCamera completion advances the intro.
            if (camSeqData.mCameraSequence == null)
            {
                return;
            }
            if (camSeqData.mCameraSequence.mType == CameraSequence.CameraSequenceType.BossIntroCamera)
            {
                mFSM.QueueState(miNextState);
            }
        }
    };
    /// <summary>
    /// Plays idle and queues iNextState once more than fWaitTime seconds have passed. A next state
    /// of -1 keeps it waiting forever.
    /// </summary>
    public class AIPostIntroPauseState : DoNothingState
    {
        float fWaitTime;
        float fTimer;
        AICharacter mAi = null;

        int iNextState = -1;

        public AIPostIntroPauseState(AICharacter ai, float fWaitTime, int iNextState)
        {
            this.iNextState = iNextState;
            this.fWaitTime = fWaitTime;
            this.mAi = ai;
        }

        public override void OnEnter(FSM fsm, int prevState)
        {
            // wait text and wait idle
            this.mAi.PlayAnimation((int)AvatarAnimationEnum.movement_idle);
            this.fTimer = 0.0f;
        }

        public override void OnUpdate(FSM fsm)
        {
            // Uses Unity's frame delta, not the GameTimeManager global delta used by the other
            // timers in this class.
            fTimer += UnityEngine.Time.deltaTime;
            if (this.fTimer > fWaitTime && iNextState > -1)
            {
                fsm.QueueState(iNextState);
            }
        }
    };

    #region Common States
    /// <summary>
    /// Generic timed delay that queues miNextState after mfMaxTime seconds of game time; used for
    /// IntroWait.
    /// </summary>
    public class WaitState : DoNothingState
    {
        protected float mfMaxTime = 3.0f;
        protected float mfTimer = 0.0f;
        protected int miNextState = -1;
        public WaitState(float fMaxTime, int iNextState)
        {
            this.miNextState = iNextState;
            this.mfMaxTime = fMaxTime;
        }

        public override void OnEnter(FSM fsm, int prevState)
        {
            mfTimer = 0.0f;
        }

        public override void OnUpdate(FSM fsm)
        {
            if (mfTimer >= mfMaxTime)
            {
                fsm.QueueState(miNextState);
                return;
            }
            mfTimer += GameTimeManager.GetGlobalDeltaTime();
        }
    }
    #endregion
    #endregion

    #region Move State Machine
    /// <summary>
    /// Movement states; only Wait and Walk are registered in SetupMovementStates.
    /// </summary>
    public enum MoveStates
    {
         Wait,
         Walk,
         DEBUG,
    };
    /// <summary>
    /// Base for movement states. SetPosition(float) maps a 0 to 1 rail parameter to a world point
    /// through mRail, so it needs a non-null rail.
    /// </summary>
    public class AIMoveState : DoNothingState
    {
        protected AIBrain mBrain = null;
        public AIMoveState() { }
        public void SetAIBrain(AIBrain aiBrain)
        {
            this.mBrain = aiBrain;
        }

        public void SetPosition(float fT)
        {
            mBrain.mAI.SetPosition(mBrain.mRail.GetPositionAtT(fT));
        }

        public void SetPosition(Vector3 vecPos)
        {
            mBrain.mAI.SetPosition(vecPos);
        }
    };
    /// <summary>
    /// Walks the AI along the rail in a random direction for up to fMaxMoveTime seconds, bouncing
    /// at the rail ends, then hands back to Wait.
    /// </summary>
    public class AIWalkState : AIMoveState
    {
        #region Debug
        public static bool ShowEnemySlowdownModiferDebugInfo = false;
        #endregion

        float fMoveTime = 0.0f;
        float fMaxMoveTime = 1.0f;
        Direction mDirection = Direction.Left;
        public AIWalkState() { }
        public override void OnEnter(FSM fsm, int prevState)
        {
            fMoveTime = 0;
            this.fMaxMoveTime = 1.0f;
            mDirection = Direction.Right;
            // The int overload of Range excludes its upper bound, so iChance is 0 or 1 and each
            // direction has an even chance.
            int iChance = UnityEngine.Random.Range(0, 2);
            if (iChance <= 0)
            {
                mDirection = Direction.Left;
            }
            PlayWalkAnim();
        }
        public override void OnResumeFromInterrupt(FSM fsm)
        {
            // The interrupt finished, time to resume state
            PlayWalkAnim();

            // Worked example: with fMaxMoveTime 1.0, a resume at fMoveTime 0.9 (ratio 0.9) rewinds
            // to 0.3, giving 0.7 s more walking. A resume at 0.5 keeps its remaining 0.5 s.
            float fRatio = fMoveTime / fMaxMoveTime;
            if (fRatio >= 0.8f)
            {
                fMoveTime = 0.3f * fMaxMoveTime;
            }
        }
        public override void OnUpdate(FSM fsm)
        {
            // temp allow walk to block other states
            if (!this.mBrain.mAI.mBlackBoard.MovingIsEnabled() || mBrain.IsPaused)
            {
                // Disabled movement or a paused brain sends the FSM to Wait, which plays idle.
                fsm.QueueState((int)MoveStates.Wait);
                return;
            }

            // If another animation has replaced the walk clip, the walk clip is restarted and this
            // frame's movement is skipped.
            if (!IsPlayingWalkAnim())
            {
                PlayWalkAnim();
                return;
            }

            if (this.fMoveTime >= this.fMaxMoveTime)
            {
                fsm.QueueState((int)MoveStates.Wait);
                return;
            }
            this.fMoveTime += GameTimeManager.GetGlobalDeltaTime();

            // Clamping before positioning keeps the AI on the rail. The increment below can push
            // mTValue past 0 or 1, and that overshoot is clamped on the next update.
            this.mBrain.mTValue = Mathf.Clamp(this.mBrain.mTValue, 0, 1);
            this.SetPosition(mBrain.mTValue);

            // Direction values act as signs on the t step: Left (1) increases t and Right (-1)
            // decreases it. So at t 0 the AI turns Left to head back up, and at t 1 it turns
            // Right.
            if (this.mBrain.mTValue <= 0)
            {
                mDirection = Direction.Left;
                PlayWalkAnim();
            }
            else if (this.mBrain.mTValue >= 1.0f)
            {
                mDirection = Direction.Right;
                PlayWalkAnim();
            }

            // Worked example: TotalSpeed 50 gives 0.5 t per second. An EnemySlowdown value of 0.2
            // cuts it to 0.5-0.1 = 0.4, which is then clamped to 0 to 1. Without a slowdown the
            // speed is not clamped.
            float fWalkSpeed = this.mBrain.mAI.mDesignParameters.TotalSpeed / 100.0f;
            float fSlowdownPercent = SaveData.Instance.playerSave.PlayerStats.ModifierManager.GetStackingModifierValues(SpecialModifierNamesEnum.EnemySlowdown).ValueA;
            if (fSlowdownPercent > 0)
            {
                fWalkSpeed -= (fWalkSpeed * fSlowdownPercent);
                fWalkSpeed = Mathf.Clamp(fWalkSpeed, 0f, 1f);
            }

            this.mBrain.mTValue += ((int)mDirection) * fWalkSpeed * GameTimeManager.GetGlobalDeltaTime();

        }

        public enum Direction
        {
            Left = 1,
            Right = -1,
        };

        public override void OnExit(FSM fsm, int nextState)
        {
        }

        private void PlayWalkAnim()
        {
            // Direction Left plays the walkright clip, and Right plays walkleft.
            mBrain.mAI.PlayAnimation(mDirection == Direction.Left ? (int)AvatarAnimationEnum.movement_walkright : (int)AvatarAnimationEnum.movement_walkleft);
        }

        private bool IsPlayingWalkAnim()
        {
            return (mBrain.mAI.IsPlayingAnimation((int)AvatarAnimationEnum.movement_walkright) ||
                    mBrain.mAI.IsPlayingAnimation((int)AvatarAnimationEnum.movement_walkleft));
        }
    };
    /// <summary>
    /// Idles for a random 0.5 to 3 s of game time, then queues Walk. The timer does not advance
    /// while moving is disabled.
    /// </summary>
    public class AIWaitState : AIMoveState
    {
        float mTime = 0.0f;
        float mMaxTime = 3.0f;
        float mMinMaxTime = 0.5f;
        float mMaxMaxTime = 3.0f;

        public AIWaitState() { }

        public override void OnEnter(FSM fsm, int prevState)
        {
            mTime = 0.0f;
            mMaxTime = UnityEngine.Random.Range(mMinMaxTime, mMaxMaxTime);
            this.mBrain.mAI.PlayAnimation((int)AvatarAnimationEnum.movement_idle);
        }

        public override void OnUpdate(FSM fsm)
        {
            if (!this.mBrain.mAI.mBlackBoard.MovingIsEnabled())
            {
                return;
            }

            if (mTime >= mMaxTime)
            {
                fsm.QueueState<MoveStates>(MoveStates.Walk);
                return;
            }
            mTime += GameTimeManager.GetGlobalDeltaTime();
        }

        public override void OnExit(FSM fsm, int nextState)
        {
        }
    };
    #endregion

    #region Weapon State Machine
    /// <summary>
    /// Weapon flow: None (the planner) goes to Shooting via ShootWeapon and returns to None when
    /// the burst ends. A reload runs TransitionToReload, Reloading and TransitionFromReload, then
    /// None.
    /// </summary>
    public enum WeaponStates
    {
        None,
        Shooting,
        TransitionToReload,
        Reloading,
        TransitionFromReload,
    };
    public class AIBaseWeaponState : DoNothingState
    {
        protected AICharacter mAI = null;

        public AIBaseWeaponState(AICharacter ai)
        {
            mAI = ai;
        }
    };
    /// <summary>
    /// Idle weapon state. It lets the AI move and interrupts the movement FSM on entry, and
    /// disables moving on exit so shooting and reloading begin stationary.
    /// </summary>
    public class AIWeaponPlannerState : AIBaseWeaponState
    {
        public AIWeaponPlannerState(AICharacter ai) : base(ai) { }

        public override void OnEnter(FSM fsm, int prevState)
        {
            this.mAI.mBlackBoard.EnableMoving(true);
            this.mAI.mBrain.InterruptMovementFSM();
        }

        public override void OnUpdate(FSM fsm)
        {

        }

        public override void OnExit(FSM fsm, int nextState)
        {
            this.mAI.mBlackBoard.EnableMoving(false);
            base.OnExit(fsm, nextState);
        }
    };
    /// <summary>
    /// Fires a random-sized burst, waiting a random interval before each shot after the first. When
    /// the design parameters set MovesBetweenShots, the AI walks between shots and skips the fire
    /// animation.
    /// </summary>
    public class AIShootingWeaponState : AIBaseWeaponState
    {
        float fRefireTimer;
        float fRefireRate;
        int iRoundCounter;
        int iMaxRoundsInBurst;

        public AIShootingWeaponState(AICharacter ai) : base(ai) { }

        public override void OnEnter(FSM fsm, int prevState)
        {
            this.mAI.mBlackBoard.Set<int>("shooting", 1);
            this.mAI.mBlackBoard.Set<int>("reloading", 0);
            // The int Range excludes its maximum, so the +1 makes MinMaxRoundsInBurst.y inclusive:
            // x 2 and y 4 pick 2, 3 or 4 rounds.
            iMaxRoundsInBurst = UnityEngine.Random.Range((int)this.mAI.mDesignParameters.MinMaxRoundsInBurst.x,
                                               (int)this.mAI.mDesignParameters.MinMaxRoundsInBurst.y + 1);
            this.RecalculateRefireRate();
            // Starting the timer at the rate makes the first shot fire on the first update.
            this.fRefireTimer = fRefireRate;
            this.iRoundCounter = 0;
        }

        // make sure you disable the planner so state machine fires all the time
        public void Shoot()
        {
            if (!this.mAI.mDesignParameters.MovesBetweenShots)
            {
                this.mAI.PlayAnimation((int)AvatarAnimationEnum.fire);
            }
            this.mAI.mGun.Shoot();
            // The counter drives the burst limit checked in OnUpdate. Resetting the timer starts
            // the wait for the next shot.
            iRoundCounter++;
            fRefireTimer = 0.0f;
        }

        public override void OnResumeFromInterrupt(FSM fsm)
        {
            // The interrupt finished, time to resume state
            this.mAI.PlayAnimation((int)AvatarAnimationEnum.movement_idle);
        }

        public override void OnUpdate(FSM fsm)
        {
            // Empty ammo ends the burst early. The gun is not reloaded here; reloading is left to
            // ReloadWeapon.
            if (this.mAI.mGun.GetAmmoCount() <= 0 || iRoundCounter >= iMaxRoundsInBurst)
            {
                this.mAI.PlayAnimation((int)AvatarAnimationEnum.movement_idle);
                fsm.QueueState(WeaponStates.None);
            }
            else
            {
                if (fRefireTimer >= fRefireRate)
                {
                    // Moving is switched off on each shot. When MovesBetweenShots is set, the else
                    // branch turns it back on and forces Walk while waiting.
                    this.mAI.mBlackBoard.EnableMoving(false);
                    this.Shoot();
                    RecalculateRefireRate();
                }
                else
                {
                    if (this.mAI.mDesignParameters.MovesBetweenShots)
                    {
                        this.mAI.mBlackBoard.EnableMoving(true);
                        this.mAI.mBrain.ForceWalkMovement();
                    }
                    fRefireTimer += GameTimeManager.GetGlobalDeltaTime();
                }
            }
        }

        public override void OnExit(FSM fsm, int nextState)
        {
            this.mAI.mBlackBoard.Set<int>("shooting", 0);
            this.mAI.PlayAnimation((int)AvatarAnimationEnum.movement_idle);
        }

        protected void RecalculateRefireRate()
        {
            // The float Range includes both ends, so the interval lies between
            // MinMaxSecondsBetweenShooting.x and .y seconds.
            fRefireRate = UnityEngine.Random.Range(this.mAI.mDesignParameters.MinMaxSecondsBetweenShooting.x, this.mAI.mDesignParameters.MinMaxSecondsBetweenShooting.y);
        }
    };
    /// <summary>
    /// Base for the reload states. Subclasses set mStateAnim in Init, so PlayAnim relies on Init
    /// having run before OnEnter.
    /// </summary>
    public class AIBaseReloadState : AIBaseWeaponState
    {
        protected AvatarAnimationEnum mStateAnim;

        public AIBaseReloadState(AICharacter ai) : base(ai)
        {

        }

        public void PlayAnim()
        {
            this.mAI.PlayAnimation(this.GetStateAnim());
        }

        public int GetStateAnim()
        {
            return (int)mStateAnim;
        }
    };
    public class AITransitionToReloadState : AIBaseReloadState
    {
        public AITransitionToReloadState(AICharacter ai) : base(ai) { }

        public override void Init(FSM fsm)
        {
            base.Init(fsm);
            mStateAnim = AvatarAnimationEnum.transition_to_reload;
        }

        public override void OnEnter(FSM fsm, int prevState)
        {
            this.mAI.mBlackBoard.Set<int>("shooting", 0);
            this.mAI.mBlackBoard.Set<int>("reloading", 1);
            this.PlayAnim();
        }

        public override void OnUpdate(FSM fsm)
        {
            // Advances to the looping reload when the transition clip finishes.
            if (this.mAI.IsDoneAnimating())
            {
                fsm.QueueState(WeaponStates.Reloading);
                return;
            }
        }

        public override void OnExit(FSM fsm, int nextState)
        {
        }
    };
    /// <summary>
    /// Repeats the reload clip enough times to fill the designer's MaxReloadTime once the start and
    /// exit clips are accounted for.
    /// </summary>
    public class AIReloadingState : AIBaseReloadState
    {
        protected int iLoopCounter;
        protected int iNumberOfTimesToLoop;

        protected float fMaxReloadTime = 1.0f;
        public AIReloadingState(AICharacter ai) : base(ai)
        {
            this.iLoopCounter = 0;
            this.iNumberOfTimesToLoop = 1;
        }
        public override void Init(FSM fsm)
        {
            base.Init(fsm);
            mStateAnim = AvatarAnimationEnum.reloading;
        }

        public override void OnEnter(FSM fsm, int prevState)
        {
            this.PlayAnim();

            this.iLoopCounter = 0;
            fMaxReloadTime = this.mAI.mDesignParameters.MaxReloadTime;
            float fReload_start_length = this.mAI.GetAnimationClip((int)AvatarAnimationEnum.reloading_start).length;
            float fReload_loop_length = this.mAI.GetAnimationClip((int)AvatarAnimationEnum.reloading_loop).length;
            float fTransitionFromReloadLength = this.mAI.GetAnimationClip((int)AvatarAnimationEnum.transition_from_reload).length;
            // Worked example: MaxReloadTime 4, reloading_start 0.5, transition_from_reload 0.5 and
            // reloading_loop 1.0 leave 3 s, so 3 extra plays. A negative leftover truncates to 0
            // or below, so no extra plays happen and the state moves on after the first.
            float fLeftOverReloadTimer = fMaxReloadTime - fReload_start_length - fTransitionFromReloadLength;
            this.iNumberOfTimesToLoop = (int)(fLeftOverReloadTimer / fReload_loop_length);
        }

        public override void OnUpdate(FSM fsm)
        {
            if (this.mAI.IsDoneAnimating())
            {
                // The first play comes from OnEnter, so the total number of plays is
                // iNumberOfTimesToLoop + 1.
                if (iLoopCounter < iNumberOfTimesToLoop)
                {
                    this.PlayAnim();
                    iLoopCounter++;
                }
                else
                {
                    fsm.QueueState(WeaponStates.TransitionFromReload);
                    return;
                }
            }
        }

        public override void OnExit(FSM fsm, int nextState)
        {
        }
    };
    /// <summary>
    /// Plays the exit clip, then returns to None. The gun's Reload and the blackboard reset happen
    /// in OnExit.
    /// </summary>
    public class AITransitionFromReloadState : AIBaseReloadState
    {
        public AITransitionFromReloadState(AICharacter ai) : base(ai) { }

        public override void Init(FSM fsm)
        {
            base.Init(fsm);
            mStateAnim = AvatarAnimationEnum.transition_from_reload;
        }

        public override void OnEnter(FSM fsm, int prevState)
        {
            this.PlayAnim();
        }

        public override void OnUpdate(FSM fsm)
        {
            if (this.mAI.IsDoneAnimating())
            {
                fsm.QueueState(WeaponStates.None);
                return;
            }
        }

        public override void OnExit(FSM fsm, int nextState)
        {
            // we reloaded, take out the last clip
            this.mAI.mGun.Reload();
            // make the AI idle
            this.mAI.PlayAnimation((int)AvatarAnimationEnum.movement_idle);

            // Update BB
            this.mAI.mBlackBoard.Set<int>("reloading", 0);
            this.mAI.mBlackBoard.Set<int>("shooting", 0);
            // Clearing the hit state here also lets UpdateWeapon run the weapon FSM again, since
            // it only updates while the hit state is None.
            this.mAI.mBlackBoard.SetHitState(AICharacterBlackBoard.HitState.None);
        }
    };
    #endregion

    #region MemberVariables
    public AICharacter mAI;
    /// <summary>
    /// Rail parameter from 0 to 1, shared by the intro and walk states. AIWalkState clamps it
    /// before each positioning.
    /// </summary>
    public float mTValue = 0;
    /// <summary>
    /// May be null if the RailSet has no AI rail; the constructor logs a designer error but carries
    /// on.
    /// </summary>
    public Rail mRail;
    FSM mFsmIntro;
    FSM mFsmHitReaction;
    FSM mFsmWeapon;
    FSM mFsmMovement;
    BehaviorTree mBehaviorTree;
    #endregion

    public bool OffenseEnabled = true;

    /// <summary>
    /// mAI must be assigned first, since every Setup method builds its FSM on mAI.gameObject. The
    /// behavior tree shares the AI's blackboard and is filled by the loader from the Enemy
    /// definition.
    /// </summary>
    public AIBrain(AICharacter ai)
    {
        mAI = ai;
        this.SetupIntroStates();
        this.SetupHitReactionStates();
        this.SetupWeaponStates();
        this.SetupMovementStates();
        this.mRail = SingletonMonoBehaviour<RailSet>.Instance.GetAIRail();
        if (this.mRail == null)
        {
            GameSpecificUtils.LogDesignerError("AI Rail is NULL so the AI can't move!", null);
        }
        this.mBehaviorTree = new BehaviorTree(this.mAI.mBlackBoard);
        Singleton<BehaviorTreeLoader>.GetInstance().Load(this.mBehaviorTree, "Enemy");

        this.OffenseEnabled = true;
    }

    /// <summary>
    /// Set through Pause. AIWalkState checks it and drops to Wait while it is true.
    /// </summary>
    public bool IsPaused
    {
        get;
        protected set;
    }

    public void Shutdown()
    {
    }

    public void UpdateLogic()
    {
        if (this.mAI == null)
        {
            return;
        }

        //update planners

        if (this.mFsmIntro.GetCurrentState() != (int)IntroStates.None)
        {
            // While the intro runs nothing else updates; the AI only turns to face the player.
            this.mFsmIntro.UpdateFSM();
            this.LookAtPlayer();
            return;
        }

        if (mFsmHitReaction != null)
        {
            this.mFsmHitReaction.UpdateFSM();
            // IsDead counts queued Dieing or Dead states, so the brain stops acting on the same
            // frame that death is queued.
            if (!this.IsDead())
            {
                // OffenseEnabled gates only the behavior tree. The weapon and movement FSMs keep
                // updating, so a burst or reload already in progress finishes.
                if (OffenseEnabled)
                {
                    this.mBehaviorTree.UpdateTree();
                }
                this.UpdateWeapon();
                this.UpdateMovement();

            }
        }
    }

    #region Weapon methods
    public void ShootWeapon()
    {
        if (mFsmWeapon == null)
        {
            //no weapon fsm available
            return;
        }

        // Shooting starts only from the idle planner. A request while shooting or reloading,
        // whether current or queued, is ignored.
        if (mFsmWeapon.IsCurrentOrQueuedState((int)WeaponStates.None))
        {
            this.mAI.mBlackBoard.Set<int>("shooting", 1);
            this.mAI.mBlackBoard.Set<int>("reloading", 0);
            this.mAI.mBlackBoard.EnableMoving(false);
            this.mFsmWeapon.QueueState((int)WeaponStates.Shooting);
        }
    }
    public void ReloadWeapon()
    {
        if (mFsmWeapon == null)
        {
            //no weapon fsm available
            return;
        }
        // The check covers queued reload states too, so repeated calls in one frame queue the
        // reload once.
        if (!this.IsReloading())
        {
            this.mAI.mBlackBoard.Set<int>("shooting", 0);
            this.mAI.mBlackBoard.Set<int>("reloading", 1);
            this.mAI.mBlackBoard.EnableMoving(false);
            this.mFsmWeapon.QueueState((int)WeaponStates.TransitionToReload);
        }
    }
    /// <summary>
    /// Requires the weapon FSM to exist; ReloadWeapon checks that before calling.
    /// </summary>
    public bool IsReloading()
    {
        WeaponStates[] oValidChecks = new WeaponStates[] { WeaponStates.TransitionToReload,
                                                            WeaponStates.Reloading,
                                                            WeaponStates.TransitionFromReload};
        int index = 0;
        while (index < oValidChecks.Length)
        {
            if (mFsmWeapon.IsCurrentOrQueuedState((int)oValidChecks[index]))
            {
                return true;
            }

            ++index;
        }
        return false;
    }

    #endregion
    public bool IsDead()
    {
        HitReactionStates[] oDieingStates = new HitReactionStates[] { HitReactionStates.Dieing,
                                                                      HitReactionStates.Dead };
        int index = 0;
        while (index < oDieingStates.Length)
        {
            if (mFsmHitReaction.IsCurrentOrQueuedState((int)oDieingStates[index]))
            {
                return true;
            }

            ++index;
        }
        return false;
    }
    /// <summary>
    /// Pausing disables the behavior tree and plays idle. Movement sees IsPaused through
    /// AIWalkState, while weapon FSM updates are not affected here.
    /// </summary>
    public void Pause(bool bPause)
    {
        bool bEnable = !bPause;
        this.IsPaused = bPause;
        if (mBehaviorTree != null)
        {
            mBehaviorTree.IsEnabled = bEnable;
        }

        if (bPause)
        {
            this.mAI.PlayAnimation((int)AvatarAnimationEnum.movement_idle);
        }
    }

    protected void UpdateWeapon()
    {
        if (mFsmWeapon == null)
        {
            return;
        }

        // Weapon states freeze while any hit is pending or being processed. The hit-reaction state
        // clears the hit state to None on exit.
        if (this.mAI.mBlackBoard.GetHitState() == AICharacterBlackBoard.HitState.None)
        {
            this.mFsmWeapon.UpdateFSM();
        }
    }

    protected void UpdateMovement()
    {
        // Movement updates only while the blackboard allows moving; facing the player is applied
        // every frame regardless.
        if (mAI.mBlackBoard.MovingIsEnabled() && mFsmMovement != null)
        {
            mFsmMovement.UpdateFSM();
        }
        LookAtPlayer();
    }

    protected void LookAtPlayer()
    {
        Vector3 vTargetVector = SingletonMonoBehaviour<EnvironmentRoot>.Instance.PlayerSpawnPoint.GetPosition() - mAI.GetPosition();
        vTargetVector.Normalize();

        Quaternion rot = Quaternion.LookRotation(vTargetVector, Vector3.up);

        // Only the yaw is kept, so the AI turns toward the player spawn point without tilting up
        // or down.
        rot.eulerAngles = new Vector3(0, rot.eulerAngles.y, 0);
        mAI.SetRotation(rot);
    }

    public void InterruptWeaponFSM()
    {
        if (mFsmMovement != null)
        {
            mFsmWeapon.Interrupt();
        }
    }

    public void InterruptMovementFSM()
    {
        if (mFsmMovement != null)
        {
            mFsmMovement.Interrupt();
        }
    }

    /// <summary>
    /// Each state gets SetAIBrain before registration because all of them read mBrain. Queueing
    /// None starts the FSM in the planner.
    /// </summary>
    public void SetupHitReactionStates()
    {
        this.mFsmHitReaction = new FSM(this.mAI.gameObject);
        AIBaseHitReactionState oState;


        oState = new AIBrain.AIHitReactionPlannerState();
        oState.SetAIBrain(this);
        this.mFsmHitReaction.RegisterState<HitReactionStates>(HitReactionStates.None, oState);

        oState = new AIBrain.AIHitReactionState();
        oState.SetAIBrain(this);
        this.mFsmHitReaction.RegisterState<HitReactionStates>(HitReactionStates.Hit, oState);

        oState = new AIBrain.AIDieingState();
        oState.SetAIBrain(this);
        this.mFsmHitReaction.RegisterState<HitReactionStates>(HitReactionStates.Dieing, oState);

        oState = new AIBrain.AIDeadState();
        oState.SetAIBrain(this);
        this.mFsmHitReaction.RegisterState<HitReactionStates>(HitReactionStates.Dead, oState);

        //////////////////////////////////////////////////////////////////////////

        // start at none, to be force to be triggered
        this.mFsmHitReaction.QueueState<HitReactionStates>(HitReactionStates.None);
    }

    public bool HasSpecialIntroAnimation
    {
        get;
        protected set;
    }

    public void SetupIntroStates()
    {
        mFsmIntro = new FSM(this.mAI.gameObject);
        IntroStates iFirstState = IntroStates.None;
        HasSpecialIntroAnimation = false;

        AISchema data = Singleton<CombatContextManager>.Instance.CurrentAIData;
        // A non-empty IntroCameraRailPrefab for the current AI marks a special intro. That routes
        // the Intro state to IntroIdle and sets the blackboard flag until IntroIdle exits.
        string cameraRailPrefab = DataBundleRuntime.Instance.GetValue<string>(typeof(AISchema), "AI",
                                                                              data.AIName, "IntroCameraRailPrefab", true, null);

        if (!string.IsNullOrEmpty(cameraRailPrefab))
        {
            HasSpecialIntroAnimation = true;
            this.mAI.mBlackBoard.Set<int>("playingfancyintroanimation", 1);
        }

        if (HasSpecialIntroAnimation)
        {
            iFirstState = IntroStates.IntroIdle; // intro animation is not our first. our first will be the idle animation, then the intro will be played
        }

        mFsmIntro.RegisterState<IntroStates>(IntroStates.IntroWait, new WaitState(
                                                                                SingletonMonoBehaviour<EnvironmentRoot>.Instance.AIDataNode.PreIntroWaitTime,
                                                                                (int)IntroStates.Intro));
        // iFirstState is the state queued after the intro clip: None normally, IntroIdle with a
        // special intro.
        mFsmIntro.RegisterState<IntroStates>(IntroStates.Intro, new AIBrain.AIIntroState(this.mAI,
                                                                                    SingletonMonoBehaviour<EnvironmentRoot>.Instance.AIDataNode.IntroAnimation,
                                                                                    (int)iFirstState));
        mFsmIntro.RegisterState<IntroStates>(IntroStates.IntroIdle, new AIBrain.AIIntroIdleState(this.mAI, (int)IntroStates.None));
        mFsmIntro.RegisterState<IntroStates>(IntroStates.None, new DoNothingState());
        mFsmIntro.RegisterState<IntroStates>(IntroStates.PostIntroPause, new AIBrain.AIPostIntroPauseState(this.mAI, 1.0f, (int)IntroStates.None));

        // Entering None ends the intro and raises OnShootoutCanFight; from then on, UpdateLogic
        // runs the combat FSMs.
        mFsmIntro.RegisterStateCallback<IntroStates>(IntroStates.None, FSM.StateCallBackType.OnPreEnterCallBack, () =>
        {
            SingletonMonoBehaviour<GameEventBroker>.Instance.OnEvent(this, new OnShootoutCanFightEventData());
        });

        // The flow starts with the pre-intro wait.
        mFsmIntro.QueueState<IntroStates>(IntroStates.IntroWait);
    }

    /// <summary>
    /// Jumps through IntroIdle, whose exit raises the intro end event, into PostIntroPause, which
    /// reaches None after 1 s. Each queue is followed by an update so the change is processed in
    /// this call.
    /// </summary>
    public void ForceSkipIntro()
    {
        mFsmIntro.QueueState<IntroStates>(IntroStates.IntroIdle);
        mFsmIntro.UpdateFSM();
        mFsmIntro.QueueState<IntroStates>(IntroStates.PostIntroPause);
        mFsmIntro.UpdateFSM();
    }

    public void SetupMovementStates()
    {
        mFsmMovement = new FSM(this.mAI.gameObject);
        AIMoveState oState;

        oState = new AIWaitState();
        oState.SetAIBrain(this);
        mFsmMovement.RegisterState<MoveStates>(MoveStates.Wait, oState);

        oState = new AIWalkState();
        oState.SetAIBrain(this);
        mFsmMovement.RegisterState<MoveStates>(MoveStates.Walk, oState);

        // Movement starts by walking rather than waiting.
        this.mFsmMovement.QueueState<MoveStates>(MoveStates.Walk);
    }
    /// <summary>
    /// Called by the shooting state on every update between shots, so the current-or-queued check
    /// keeps it from re-queueing Walk each frame.
    /// </summary>
    public void ForceWalkMovement()
    {
        if (!mFsmMovement.IsCurrentOrQueuedState<MoveStates>(MoveStates.Walk))
        {
            this.mFsmMovement.QueueState<MoveStates>(MoveStates.Walk);
        }
    }

    /// <summary>
    /// Registers one state object per WeaponStates value, each holding the AI directly rather than
    /// the brain.
    /// </summary>
    public void SetupWeaponStates()
    {
        mFsmWeapon = new FSM(this.mAI.gameObject);
        AIBaseWeaponState oState;

        //////////////////////////////////////////////////////////////////////////
        //State Planner
        oState = new AIWeaponPlannerState(mAI);
        mFsmWeapon.RegisterState<WeaponStates>(WeaponStates.None, oState);

        //////////////////////////////////////////////////////////////////////////
        //Shooting
        oState = new AIShootingWeaponState(mAI);
        mFsmWeapon.RegisterState<WeaponStates>(WeaponStates.Shooting, oState);

        //////////////////////////////////////////////////////////////////////////
        //Reload
        oState = new AITransitionToReloadState(mAI);
        mFsmWeapon.RegisterState<WeaponStates>(WeaponStates.TransitionToReload, oState);

        oState = new AIReloadingState(mAI);
        mFsmWeapon.RegisterState<WeaponStates>(WeaponStates.Reloading, oState);

        oState = new AITransitionFromReloadState(mAI);
        mFsmWeapon.RegisterState<WeaponStates>(WeaponStates.TransitionFromReload, oState);

        // start at none, to be force to be triggered
        this.mFsmWeapon.QueueState<HitReactionStates>(HitReactionStates.None);
    }

}
