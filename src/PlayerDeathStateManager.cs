/*
 * Runs the player's death sequence as a four-state machine. START_DIEING turns the environment
 * camera toward the AI. DIEING records the loss and plays a random camera animation. DEAD waits
 * and then asks the shootout manager to shut down. StartDeathSequence queues START_DIEING only
 * while IDLE is the current or queued state. Each UpdateLogic call advances the machine, and after
 * Shutdown drops it, updates do nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerDeathStateManager
{
    public PlayerDeathStateManager( PlayerCharacter playerCharacter )
    {
        // Every state is registered before IDLE is queued, so later QueueState calls find their
        // targets.
        mFsm = new FSM();
        mFsm.Init(mPlayer);
        mFsm.RegisterState< States >( States.IDLE,				new DoNothingState()				);
		mFsm.RegisterState< States >( States.START_DIEING,		new StartDieingState()				);
        mFsm.RegisterState< States >( States.DIEING,			new DieingState()				    );
		mFsm.RegisterState< States >( States.DEAD,				new DeadState()						);
        
        mFsm.QueueState( States.IDLE );
    }


    public void StartDeathSequence()
    {
        // This guard keeps a second request from restarting a sequence that is already under way.
        if( !mFsm.IsCurrentOrQueuedState( States.IDLE ) )
            return;

        mFsm.QueueState( States.START_DIEING );
    }


    public void UpdateLogic()
    {
        if( mFsm != null )
            mFsm.UpdateFSM();
    }


    public void Shutdown()
    {
        mFsm = null;
    }
    
    
    PlayerCharacter mPlayer;
    FSM mFsm;



    /// <summary>
    /// Disables the HUD, controls and gun camera, then slerps the environment camera from its
    /// current rotation toward the AI before moving on to DIEING.
    /// </summary>
    protected class StartDieingState : DoNothingState
    {
        protected GameObject ec;
        protected Quaternion quatECStart;
        protected Quaternion quatECEnd;
        protected float fT;

        /// <summary>
        /// Despite its name this is a duration: the slerp takes fSpeed seconds of global time.
        /// </summary>
        protected float fSpeed = 5.0f;
        private float fUpMultiplier = 0.5f;
        
        public override void Init( FSM fsm )
        {
			SingletonSpawningMonoBehaviour<DesignerVariables>.Instance.TryGetVariable( "PlayerCharacterDesignerVariables", "DeathSlerpOriginMultiplier", out fUpMultiplier, 0.5f );
            SingletonSpawningMonoBehaviour<DesignerVariables>.Instance.TryGetVariable( "PlayerCharacterDesignerVariables", "DeathSlerpSpeed", out fSpeed, 5.0f );
            // Non-positive values are replaced with 0.1 because fSpeed is a divisor in OnUpdate.
            if( fSpeed <= 0 )
                fSpeed = 0.1f;
        }

        public override void OnEnter( FSM fsm, int prevState )
        {
            SingletonMonoBehaviour<ComicStripManager>.Instance.Spawn( "Global", "HideScreen" );
            SingletonMonoBehaviour<GameEventBroker>.Instance.OnEvent( this, new CameraEnablerEventData( CameraEventData.CameraType.Gun, false ) );
            SingletonMonoBehaviour<GameEventBroker>.Instance.OnEvent( null, new ShootoutHUDEventData( ShootoutHUDEventData.ShootoutHUDComponent.ShootoutButton, false ) );
            SingletonMonoBehaviour<GameEventBroker>.Instance.OnEvent( null, new ShootoutHUDEventData( ShootoutHUDEventData.ShootoutHUDComponent.PlayerBullets, false ) );
            
            ec = SingletonMonoBehaviour<EnvironmentCameraController>.Instance.gameObject;

            // Turn off player controls
            SingletonMonoBehaviour<EnvironmentCameraController>.Instance.ControlsDisabled = true;

            // Turn off Shooting
            SingletonMonoBehaviour<GameEventBroker>.Instance.OnEvent( this, new CameraEnablerEventData( CameraEventData.CameraType.Gun, false ) );
            SingletonMonoBehaviour<GameEventBroker>.Instance.OnEvent( this, new WeaponEnablerEvent( Character.Type.Player, WeaponEnablerEvent.WeaponFeature.Reloading, false ) );

            // Setup Camera Movement
            quatECStart    = ec.transform.rotation;
            AICharacter ai = SingletonMonoBehaviour<ShootoutManager>.Instance.GameModeInst.GetAICharacter();
            // The look target is raised by fUpMultiplier above the AI's position; the end rotation
            // is taken from the camera position toward that point.
            Vector3 end    = ai.GetPosition() + Vector3.up * fUpMultiplier;
            Vector3 diff   = end - ec.transform.position;
            Vector3 vDir   = diff.normalized;
            quatECEnd      = Quaternion.LookRotation( vDir, Vector3.up );
        }


        public override void OnUpdate( FSM fsm )
        {
            // The rotation is applied before the end check, so the final frame lands exactly on
            // quatECEnd.
            ec.transform.rotation = Quaternion.Slerp( quatECStart, quatECEnd, fT );

            if( fT >= 1.0f )
            {
                fsm.QueueState( States.DIEING );
                return;
            }

            // Example: with fSpeed 5 and a delta of 0.05, fT gains 0.01 per update, so it reaches
            // 1 after about 100 updates. The clamp keeps it at 1 once reached.
            fT += GameTimeManager.GetGlobalDeltaTime() / fSpeed;
            fT = Mathf.Clamp( fT, 0.0f, 1.0f );
        }
    };


    /// <summary>
    /// Records the loss, spawns the lose strip, disables shooting and plays one randomly chosen
    /// camera animation, then moves on to DEAD when that clip's length has passed.
    /// </summary>
    protected class DieingState : DoNothingState
    {
        private TaggedAnimPlayer mAnimPlayer;
        private float mfAnimationMaxTime;
        private float mfAnimationTimer;

        public override void Init( FSM fsm )
        {
        }


        public override void OnEnter( FSM fsm, int prevState )
        {
            SingletonMonoBehaviour<ShootoutManager>.Instance.SetMatchResult( ShootoutManager.MatchResult.PlayerLost );

            SingletonMonoBehaviour<ComicStripManager>.Instance.Spawn( "Global", "OnShootoutLose" );

            // Turn off Shooting
            SingletonMonoBehaviour<GameEventBroker>.Instance.OnEvent( this, new WeaponEnablerEvent( Character.Type.Player, WeaponEnablerEvent.WeaponFeature.Shooting, false ) );

            mAnimPlayer      = SingletonMonoBehaviour<EnvironmentCameraController>.Instance.animPlayer;
            List<string> animationNames = mAnimPlayer.GetAnimationNames();

            // Unity's integer Random.Range excludes its upper bound, so any index from 0 to Count
            // - 1 can be picked.
            string anim = animationNames[ Random.Range( 0, animationNames.Count ) ];

            AnimationState animationState =  mAnimPlayer.GetAnimationStateByName( anim );
            mfAnimationMaxTime = animationState.length;
            mfAnimationTimer = 0f;

            mAnimPlayer.PlayAnim( anim );

            SingletonMonoBehaviour<GameEventBroker>.Instance.OnEvent( this, new CharacterDeathStateEvent( Character.Type.Player, CharacterDeathStateEvent.DeathState.Begin ) );
        }


        public override void OnUpdate( FSM fsm )
        {
            // The timer is checked before it is advanced, so DEAD is queued on the update after
            // the clip length is reached.
            if( mfAnimationTimer >= mfAnimationMaxTime )
            {
				fsm.QueueState( States.DEAD );
            }

            mfAnimationTimer += GameTimeManager.GetGlobalDeltaTime();
        }
    };


    /// <summary>
    /// Announces the end of the death, waits fMaxTime seconds (1 by default), then requests a
    /// shootout shutdown.
    /// </summary>
    protected class DeadState : DoNothingState
    {
        private float fTimer;
        private float fMaxTime = 1.0f;
        private bool bCanUpdate = true;

        public override void Init( FSM fsm )
        {
            SingletonSpawningMonoBehaviour<DesignerVariables>.Instance.TryGetVariable( "PlayerCharacterDesignerVariables", "PlayerDeathWaitTimeBeforeExit", out fMaxTime, 1.0f );
        }


        public override void OnEnter( FSM fsm, int prevState )
        {
            fTimer = 0;
            // Reset on each entry so the wait restarts and the shutdown request can fire again.
            bCanUpdate = true;

            SingletonMonoBehaviour<GameEventBroker>.Instance.OnEvent( this, new CharacterDeathStateEvent( Character.Type.Player, CharacterDeathStateEvent.DeathState.End ) );
        }


        public override void OnUpdate( FSM fsm )
        {
            if( !bCanUpdate )
                return;

            if( fTimer >= fMaxTime )
            {
                SingletonMonoBehaviour<ShootoutManager>.Instance.RequestShutdown();
                // This makes the shutdown request fire only once; later updates return
                // immediately.
                bCanUpdate = false;
                return;
            }

            fTimer += GameTimeManager.GetGlobalDeltaTime();
        }
    };


    public enum States
    {
        IDLE,
        START_DIEING,
        DIEING,
        DEAD
    };
};
