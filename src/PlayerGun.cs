/*
 * Drives the player's first-person gun: it builds and places the gun model, reticle, muzzle flash
 * and reload prompts, runs a five-state machine for idle, shooting and reloading, and turns each
 * fired round into one or more projectile rays with damage and spread. The expected order is the
 * constructor (designer variables, upgrade modifiers, hit-event subscription), then CreateVisuals,
 * then InitializeStateMachine, then UpdateLogic once per frame. CreateVisuals must come before
 * InitializeStateMachine because the reload state is picked from the reload record that
 * CreateVisuals loads. UpdateLogic only queues states through Shoot and Reload and leaves the work
 * to the state objects, each built with a reference to this gun. DestroyVisuals releases the
 * spawned objects and the hit-event subscription.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerGun : Gun
{
	/// <summary>
	/// When nonzero, EmitProjectile replaces every pellet's damage with this value, after crit,
	/// modifiers and spread have been applied.
	/// </summary>
	public static float CHEAT_GUN_DAMAGE = 0;
    public static int CHEAT_INFINITE_AMMO;

	/// <summary>
	/// Animation name that CreateVisuals sets as the model's base animation, if the anim player has
	/// a clip by that name.
	/// </summary>
	public static string PlayerGunIdleAnim = "idle";
	
    /// <summary>
    /// Static, so one flag is shared by every PlayerGun. UpdateLogic checks it before
    /// auto-reloading when the camera points down, and UpdateReloadAlerts checks it through
    /// ReloadingEnabled.
    /// </summary>
    public static bool BlockTransitionToReload = false;

    public bool ReloadingEnabled
    {
        get { return !BlockTransitionToReload; }
        set
        {
            // Disabling mid-reload queues TransitionFromReload so the gun backs out of a reload
            // that is already running or queued. Enabling changes only the flag.
            if (value == false)
            {
                if (fsm.IsCurrentOrQueuedState(States.TransitionToReload) || fsm.IsCurrentOrQueuedState(States.Reload))
                {
                    fsm.QueueState(States.TransitionFromReload);
                }
            }

            BlockTransitionToReload = !value;
        }
    }

    // Asset stuff
    private GunAssetSchema      gunAssetDataRecord;
    /// <summary>
    /// Visual and reload records are read from the asset record in CreateVisuals. Until that runs,
    /// CreateReloadState and UpdateBulletCasings have no reload record to read.
    /// </summary>
    private GunVisualsSchema    gunVisualsDataRecord;
    private GunReloadSchema     gunReloadDataRecord;

    /// <summary>
    /// Loaded resource handles, kept alongside the instances that ConstructGameObjectFromPath
    /// creates from them.
    /// </summary>
    private SharedResourceLoader.SharedResource gunAsset;
    private SharedResourceLoader.SharedResource casingAsset;
    private SharedResourceLoader.SharedResource reticleAsset;
    private SharedResourceLoader.SharedResource muzzleFlashAsset;

    private SharedResourceLoader.SharedResource recoilCurveAsset;
	private SharedResourceLoader.SharedResource fovCurveAsset;

    private SharedResourceLoader.SharedResource tiltUpAsset;
    private SharedResourceLoader.SharedResource tiltDownAsset;
    private SharedResourceLoader.SharedResource failReloadAsset;

    private SharedResourceLoader.SharedResource swipeAsset;
    private SharedResourceLoader.SharedResource tapAsset;

    // Game objects
    private GameObject  gunModel;
    private GameObject  gunReticle;
    private GameObject  muzzleFlash;

    /// <summary>
    /// Curve objects are handed to CameraShaker for muzzle climb and FOV kick. Each is only created
    /// when its asset path is non-empty.
    /// </summary>
    private GameObject  recoilCurve;
	private GameObject  fovCurve;

    /// <summary>
    /// Reload prompt objects, parented under GunUILocator and hidden at creation.
    /// UpdateReloadAlerts and the Show methods toggle them.
    /// </summary>
    private GameObject  tiltUpObject;
    private GameObject  tiltDownObject;
    private GameObject  failReloadObject;

    private GameObject  swipeObject;
    private GameObject  tapObject;

    private LantanoSoundThemePlayer soundThemePlayer;

    private GunReticle  gunReticleScript;
    private GunTransforms gunTransforms;
    private TaggedAnimPlayer modelAnimPlayer;

    // Local variables
    private GunAnimArraySchema[] fireAnims;
    /// <summary>
    /// Model pose in gun-camera space from the visuals record. It is exposed through BasePosition
    /// and BaseRotation.
    /// </summary>
    private Vector3 basePosition;
    private Vector3 baseRotation;

    /// <summary>
    /// Degrees of cylinder turn per round. With MaxAmmo 6 it is 60, so TargetCylinderRotation gives
    /// 240 for 4 loaded rounds.
    /// </summary>
    private float cylinderRotationBetweenRounds;
    /// <summary>
    /// Muzzle flash lifetime in seconds from designer variables. FireRound restarts the countdown
    /// in muzzleFlashTimer, and UpdateMuzzleFlash hides the flash when it runs out.
    /// </summary>
    private float muzzleFlashShowTime;
    private float muzzleFlashTimer;
    
    // The free refill chance out of 1.0 (1.0 = 100%).
    private float freeRefillChance;
    /// <summary>
    /// Upgrade values read once in the constructor and passed to every projectile through
    /// RoundInfo.
    /// </summary>
    private float armorPiercing;
    private bool heavyRounds;
    /// <summary>
    /// When true, FireRound skips the ammo decrement for shots fired while CriticalActive is set.
    /// </summary>
    private bool freeCrits;
    
    /// <summary>
    /// Extra reticle size on top of ReticleStartSize, kept in the range 0 to reticleSizeDelta. It
    /// also widens the pellet spread in EmitProjectile.
    /// </summary>
    private float reticleExpansion;
    private float reticleSizeDelta;
    /// <summary>
    /// Seconds left before the reticle starts shrinking. FireRound resets it to RecoveryPauseTime
    /// on every shot.
    /// </summary>
    private float reticleShrinkDelay;

    /// <summary>
    /// Counted down to zero in UpdateLogic. Shoot refuses to queue a shot until it reaches zero.
    /// </summary>
    public float refireTimer = 0f;
    /// <summary>
    /// Multiplier applied to bullet damage on crits: the designer value plus the stacked
    /// CriticalDamageBoost upgrade.
    /// </summary>
    private float critDamagePercentage;

    /// <summary>
    /// reloadFailedTimer counts down from reloadFailedShowTime while the fail prompt is shown;
    /// UpdateReloadAlerts hides the prompt at zero.
    /// </summary>
    private float reloadFailedShowTime;
    private float reloadFailedTimer;

    /// <summary>
    /// Fraction of per-pellet damage used as a plus-or-minus random range. At 0.1, a 20-damage
    /// pellet lands between 18 and 22.
    /// </summary>
    float damageSpreadPercentage = 0f;
    
    private BoneFXManager bulletCasingFxManager = null;
    private TracerBulletFXManager mTracerFxManager = null;
    /// <summary>
    /// -1 means not yet read. See PelletRandomSeedRate.
    /// </summary>
    private int mPelletRandomSeedRate = -1;

    private FSM fsm;

    /// <summary>
    /// IsReloading treats the three values from TransitionToReload to TransitionFromReload as one
    /// contiguous range, so the order of these members matters.
    /// </summary>
    public enum States
    {
        Idle,
        Shooting,
        TransitionToReload,
        Reload,
        TransitionFromReload
    }

    /// <summary>
    /// Picks the reload behaviour named by the reload record; it returns null for any other script
    /// value, and that null is what gets registered for the Reload state.
    /// </summary>
    private PlayerGun_Base_State CreateReloadState()
    {
        switch (gunReloadDataRecord.reloadScript)
        {
            case GunReloadSchema.ReloadScript.Chamber:
                return new Reloading_Chamber_State(this);

            case GunReloadSchema.ReloadScript.Magazine:
                return new Reloading_Magazine_State(this);

            case GunReloadSchema.ReloadScript.Tube:
                return new Reloading_Tube_State(this);

            default:
                return null;
        }
    }

    /// <summary>
    /// Returns null instead of throwing when either the item data or the stats are missing.
    /// </summary>
    public static PlayerGun Create(CombatItemData gun, GunStats gunStats)
    {
        if (gun != null && gunStats != null)
        {
            return new PlayerGun(gun, gunStats);
        }

        return null;
    }

    public PlayerGun(CombatItemData gd, GunStats gs)
        : base(gd, gs)
    {
        // Spreads a full turn evenly over the magazine so each round advances the cylinder by one
        // chamber.
        cylinderRotationBetweenRounds = 360f / this.GunStats.MaxAmmo;

        reticleSizeDelta = this.GunStats.ReticleEndSize - this.GunStats.ReticleStartSize;
        reticleExpansion = 0;
        reticleShrinkDelay = 0;

        muzzleFlashTimer = 0;
        // Each TryGetVariable writes straight into its field; the designer section and key names
        // must match the DesignerVariables data.
        SingletonSpawningMonoBehaviour<DesignerVariables>.Instance.TryGetVariable<float>("GunDesignerVariables", "MuzzleFlashTime", out muzzleFlashShowTime);

        SingletonSpawningMonoBehaviour<DesignerVariables>.Instance.TryGetVariable<float>("GunDesignerVariables", "CritDamagePercentage", out critDamagePercentage);

        SingletonSpawningMonoBehaviour<DesignerVariables>.Instance.TryGetVariable<float>("GunDesignerVariables", "ReloadFailShowTime", out reloadFailedShowTime);

        SingletonSpawningMonoBehaviour<DesignerVariables>.Instance.TryGetVariable<float>("GunDesignerVariables", "DamageSpread", out damageSpreadPercentage);
        
        // Apply modifiers from upgrades.
        critDamagePercentage += SaveData.Instance.playerSave.PlayerStats.ModifierManager.GetStackingModifierValues(SpecialModifierNamesEnum.CriticalDamageBoost).ValueA;

        // These upgrade values are captured once here, so modifiers gained later only take effect
        // on a newly constructed gun.
        freeRefillChance = SaveData.Instance.playerSave.PlayerStats.ModifierManager.GetStackingModifierValues(SpecialModifierNamesEnum.FreeRefill).ValueA;
        armorPiercing = SaveData.Instance.playerSave.PlayerStats.ModifierManager.GetStackingModifierValues(SpecialModifierNamesEnum.ArmorPiercing).ValueA;

        freeCrits = SaveData.Instance.playerSave.PlayerStats.ModifierManager.OnlyOnceModifierExists(SpecialModifierNamesEnum.FreeCritRounds);
        // Heavy rounds are on if at least one apply-separately HeavyRounds modifier exists.
        heavyRounds = SaveData.Instance.playerSave.PlayerStats.ModifierManager.GetApplySeparatelyModifierValues(SpecialModifierNamesEnum.HeavyRounds).Count > 0;
        
        // DestroyVisuals removes this subscription; without that, the handler would keep running
        // for a discarded gun.
        SingletonMonoBehaviour<GameEventBroker>.Instance.SubscribeForEvent<ReactToHitEvent>(OnReactToHitEvent);
    }

    public override void Shoot()
    {
        // Only queues the Shooting state; the shot itself happens when the state machine runs.
        // Shots are dropped while reloading or during refire cooldown.
        if(fsm.GetCurrentState() == (int)States.Idle && refireTimer <= 0)
        {
            fsm.QueueState(States.Shooting);
        }
    }

    public override void Reload()
    {
        // Reload can only start from Idle, so a request during shooting or an ongoing reload is
        // ignored.
        if(fsm.GetCurrentState() == (int)States.Idle)
            fsm.QueueState(States.TransitionToReload);
    }

    public override bool IsReloading()
    {
        int currentState = fsm.GetCurrentState();
        // For example state 3 (Reload) is inside 2..4, so it counts as reloading; Idle (0) and
        // Shooting (1) are not.
        return currentState >= (int)States.TransitionToReload && currentState <= (int)States.TransitionFromReload;
    }

    public override bool IsShooting()
    {
        return fsm.GetCurrentState() == (int)States.Shooting;
    }

    public bool TriggerPulled = false;
    public bool CriticalActive = false;

    /// <summary>
    /// Per-frame driver. Reload and Shoot only queue states, so they run before UpdateFSM; the
    /// reload prompts, reticle and muzzle flash are refreshed afterwards from the resulting state.
    /// </summary>
    public override void UpdateLogic()
    {
        if (refireTimer > 0)
        {
            refireTimer = Mathf.Max(0, refireTimer - Time.deltaTime);
        }

        // Pointing the camera down is the reload gesture. Reload still ignores it unless the gun
        // is Idle.
        if(SingletonMonoBehaviour<EnvironmentCameraController>.Instance.PointingDown && !BlockTransitionToReload)
        {
            Reload();
        }

        // Holding the trigger keeps calling Shoot each frame, so fire rate is limited by
        // refireTimer and the Idle check.
        if(TriggerPulled)
        {
            Shoot();
        }

        fsm.UpdateFSM();
        UpdateReloadAlerts();

        UpdateReticle();

        UpdateMuzzleFlash();
    }

    public GameObject GunModel()
    {
        return gunModel;
    }

    public TaggedAnimPlayer AnimPlayer()
    {
        return modelAnimPlayer;
    }

    public LantanoSoundThemePlayer SoundThemePlayer()
    {
        return soundThemePlayer;
    }

    public GunReloadSchema ReloadDataRecord()
    {
        return gunReloadDataRecord;
    }

    public GunVisualsSchema VisualsDataRecord()
    {
        return gunVisualsDataRecord;
    }

    public GunTransforms GunTransforms()
    {
        return gunTransforms;
    }

    public Vector3 BasePosition()
    {
        return basePosition;
    }

    public Vector3 BaseRotation()
    {
        return baseRotation;
    }

    /// <summary>
    /// Ticket pools for pellet zones drawn by GetGridZoneToUse. 1–4 are the edge cells next to the
    /// centre, 5–8 the corner cells.
    /// </summary>
    List<int> mGridZoneCardinalTickets = new List<int>(4);
    List<int> mGridZoneSubCardinalTickets = new List<int>(4);
    int PelletRandomSeedRate
    {
        get
        {
            // Reads the designer value once. A value of 0 is put back to -1 so the modulo in
            // EmitProjectile never divides by zero, and -1 falls back to a default of 9. Nine
            // matches one full pass of the nine-zone shot grid.
            if (mPelletRandomSeedRate == -1)
            {
                SingletonSpawningMonoBehaviour<DesignerVariables>.Instance.TryGetVariable<int>("GunDesignerVariables", "PelletRandomSeedRate", out mPelletRandomSeedRate);
                if (mPelletRandomSeedRate == 0)
                    mPelletRandomSeedRate = -1;
            }
            return mPelletRandomSeedRate == -1 ? 9 : mPelletRandomSeedRate;
        }
    }

    public void EnableCritFx(bool bEnable)
    {
        GameObject critFx = gunTransforms.CritFx;
        if(critFx != null)
        {
            // Only acts on an actual on/off change, and reparents the effect to FxTransform2 at
            // local origin each time it toggles.
            if(critFx.activeSelf != bEnable)
            {
                critFx.SetActive(bEnable);
                if(gunTransforms.FxTransform2 != null)
                {
                    critFx.transform.parent = gunTransforms.FxTransform2;
                    critFx.transform.localPosition = Vector3.zero;
                }
                else
                {
                    GameSpecificUtils.LogDesignerError("Can't play the CritFX because the FxTransform2 node is null on the guntransform.");
                }
                
                // A parent that is still null after the assignment means the object did not attach
                // under FxTransform2 in the scene.
                if(critFx.transform.parent == null)
                {
                    GameSpecificUtils.LogDesignerError("Make sure the object reference is not a prefab reference!!!!");
                }
            }
        }
        else
        {
            GameSpecificUtils.LogDesignerError("Can't show/hide crit fx because an artist probably forgot to assign the crit fx to the gun script.");
        }
    }

    public void CreateVisuals()
    {
        // Create visual assets
        gunAssetDataRecord = GunAssetSchema.GetGunAssetsFromUid(gunData.UID);;

        // Recoil Curve
        string recoilCurveAssetLocation = DataBundleRuntime.Instance.GetValue<string>(typeof(GunAssetSchema), "GunAssetTable", gunAssetDataRecord.uidKey, "RecoilCurve", true, null);
        // The recoil and FOV curves are optional; when present, their GenericCurve components
        // replace CameraShaker's muzzle-climb curves.
        if (!string.IsNullOrEmpty(recoilCurveAssetLocation))
        {
            ConstructGameObjectFromPath(recoilCurveAssetLocation, out recoilCurveAsset, out recoilCurve);
            SingletonMonoBehaviour<CameraShaker>.Instance.muzzleClimbCurve = recoilCurve.GetComponent<GenericCurve>();
        }

		string fovCurveAssetLocation = DataBundleRuntime.Instance.GetValue<string>(typeof(GunAssetSchema), "GunAssetTable", gunAssetDataRecord.uidKey, "FovCurve", true, null);
		if (!string.IsNullOrEmpty(fovCurveAssetLocation))
		{
			ConstructGameObjectFromPath(fovCurveAssetLocation, out fovCurveAsset, out fovCurve);
			SingletonMonoBehaviour<CameraShaker>.Instance.fovMuzzleClimbCurve = fovCurve.GetComponent<GenericCurve>();
		}

        // The shared records stuff
        gunVisualsDataRecord = gunAssetDataRecord.visuals.InitializeRecord<GunVisualsSchema>();
        fireAnims = gunVisualsDataRecord.animTable.InitializeRecords<GunAnimArraySchema>();

        // First person model
        string gunAssetLocation = DataBundleRuntime.Instance.GetValue<string>(typeof(GunVisualsSchema), "Guns", gunVisualsDataRecord.name, "firstPersonModel", true, null);
        // The first-person model lives under the gun camera, so it moves with that camera rather
        // than with the environment camera.
        ConstructGameObjectFromPath(gunAssetLocation, out gunAsset, out gunModel);
        gunModel.transform.parent = SingletonMonoBehaviour<EnvironmentCameraController>.Instance.GunCamera.transform;

        // Designer offsets in gun-camera space: x from horizPos, y from vertPos, z from
        // distanceIntoScreen.
        basePosition = Vector3.right * gunVisualsDataRecord.horizPos + Vector3.up * gunVisualsDataRecord.vertPos + Vector3.forward * gunVisualsDataRecord.distanceIntoScreen;
        gunModel.transform.localPosition = basePosition;
        // Starts from the camera's world rotation, then applies the designer Euler offsets;
        // baseRotation records the result in local terms.
        gunModel.transform.rotation = SingletonMonoBehaviour<EnvironmentCameraController>.Instance.GunCamera.transform.rotation;
        gunModel.transform.Rotate(new Vector3(gunVisualsDataRecord.rotationX, gunVisualsDataRecord.rotationY, gunVisualsDataRecord.rotationZ));
        baseRotation = gunModel.transform.localEulerAngles;

        gunReloadDataRecord = gunVisualsDataRecord.reloadSchema.InitializeRecord<GunReloadSchema>();

        // Bullet casings
        string casingAssetLocation = DataBundleRuntime.Instance.GetValue<string>(typeof(GunReloadSchema), "GunReloadTable", gunReloadDataRecord.name, "roundCasing");
        if (!string.IsNullOrEmpty(casingAssetLocation))
        {
            casingAsset = SharedResourceLoader.LoadAsset(casingAssetLocation);
        }

        gunTransforms = gunModel.GetComponent<GunTransforms>();
        
        if (gunTransforms != null && casingAsset != null)
        {
            // One casing instance per chamber transform, each centred on its chamber with zero
            // rotation.
            for (int i = 0; i < gunTransforms.ChamberTransforms.Length; i++)
            {
                GameObject casing = UnityEngine.Object.Instantiate(casingAsset.Resource) as GameObject;
                casing.name = "Bullet Casing " + i;
                casing.transform.parent = gunTransforms.ChamberTransforms[i];
                casing.transform.localPosition = Vector3.zero;
                casing.transform.localEulerAngles = Vector3.zero;
            }

            if (gunReloadDataRecord.reloadScript == GunReloadSchema.ReloadScript.Tube)
            {
                //We are a tube reload gun, disable the middle casing buider because reload schema is a tube
                gunTransforms.ChamberTransforms [0].gameObject.SetActive (false);
            }
        }

        // Muzzle flash
        string muzzleFlashAssetLocation = DataBundleRuntime.Instance.GetValue<string>(typeof(GunVisualsSchema), "Guns", gunVisualsDataRecord.name, "muzzleFlashFX", true, null);
        ConstructGameObjectFromPath(muzzleFlashAssetLocation, out muzzleFlashAsset, out muzzleFlash);
        // Parented at the muzzle transform and hidden until FireRound shows it.
        muzzleFlash.transform.parent = gunTransforms.MuzzleFlashTransform;
        muzzleFlash.transform.localPosition = Vector3.zero;
        muzzleFlash.transform.localEulerAngles = Vector3.zero;
        muzzleFlash.SetActive(false);

        FXObject fxObj = FXObject.Create(gunVisualsDataRecord.bulletCasingFx);
        bulletCasingFxManager = null;
        // The casing effect is only set up when the model has FxTransform1; FireRound checks the
        // manager for null before spawning.
        if (gunTransforms.FxTransform1 != null)
        {
            bulletCasingFxManager = new BoneFXManager(fxObj, gunTransforms.gameObject, gunTransforms.FxTransform1);
        }

		FXObject tracerFXObj = FXObject.Create(new DataBundleRecordKey("TracerFX.PlayerTracerFX"));
		mTracerFxManager = null;
		// Tracers use a fixed record key and are spawned from FireRound or from the hit event.
		mTracerFxManager = new TracerBulletFXManager(tracerFXObj, gunTransforms.gameObject);

        // Runs after the casings and muzzle flash are parented, so they also get the GUI3D layer.
        ObjectUtils.SetLayerRecursively(gunModel, LayerMask.NameToLayer("GUI3D"));

        // Reticle
        string reticleAssetLocation = DataBundleRuntime.Instance.GetValue<string>(typeof(GunVisualsSchema), "Guns", gunVisualsDataRecord.name, "reticlePrefab", true, null);
        // The reticle and reload prompts are parented under GunUILocator at local origin, and all
        // of them are switched to the Ortho layer below.
        ConstructGameObjectFromPath(reticleAssetLocation, out reticleAsset, out gunReticle);
        gunReticle.transform.parent = SingletonMonoBehaviour<GunUILocator>.Instance.transform;
        gunReticle.transform.localPosition = new Vector3();
        gunReticleScript = gunReticle.GetComponent<GunReticle>();

        // Reload indicators
        // Up
        string reloadTiltUpAssetLocation = DataBundleRuntime.Instance.GetValue<string>(typeof(GunReloadAssetSchema), "Reload_UI", "TiltUp", "asset");
        ConstructGameObjectFromPath(reloadTiltUpAssetLocation, out tiltUpAsset, out tiltUpObject);
        tiltUpObject.transform.parent = SingletonMonoBehaviour<GunUILocator>.Instance.transform;
        tiltUpObject.transform.localPosition = new Vector3();
        tiltUpObject.SetActive(false);

        // Down
        string reloadTiltDownAssetLocation = DataBundleRuntime.Instance.GetValue<string>(typeof(GunReloadAssetSchema), "Reload_UI", "TiltDown", "asset");
        ConstructGameObjectFromPath(reloadTiltDownAssetLocation, out tiltDownAsset, out tiltDownObject);
        tiltDownObject.transform.parent = SingletonMonoBehaviour<GunUILocator>.Instance.transform;
        tiltDownObject.transform.localPosition = new Vector3();
        tiltDownObject.SetActive(false);

        // Fail
        string reloadFailAssetLocation = DataBundleRuntime.Instance.GetValue<string>(typeof(GunReloadAssetSchema), "Reload_UI", "Fail", "asset");
        ConstructGameObjectFromPath(reloadFailAssetLocation, out failReloadAsset, out failReloadObject);
        failReloadObject.transform.parent = SingletonMonoBehaviour<GunUILocator>.Instance.transform;
        failReloadObject.transform.localPosition = new Vector3();
        failReloadObject.SetActive(false);

        // Swipe
        string swipeAssetLocation = DataBundleRuntime.Instance.GetValue<string>(typeof(GunReloadAssetSchema), "Reload_UI", "Swipe", "asset");
        ConstructGameObjectFromPath(swipeAssetLocation, out swipeAsset, out swipeObject);
        swipeObject.transform.parent = SingletonMonoBehaviour<GunUILocator>.Instance.transform;
        swipeObject.transform.localPosition = new Vector3();
        swipeObject.SetActive(false);

        // Tap
        string tapAssetLocation = DataBundleRuntime.Instance.GetValue<string>(typeof(GunReloadAssetSchema), "Reload_UI", "Tap", "asset");
        ConstructGameObjectFromPath(tapAssetLocation, out tapAsset, out tapObject);
        tapObject.transform.parent = SingletonMonoBehaviour<GunUILocator>.Instance.transform;
        tapObject.transform.localPosition = new Vector3();
        tapObject.SetActive(false);

        // Done after all UI children are attached so each one gets the Ortho layer.
        ObjectUtils.SetLayerRecursively(SingletonMonoBehaviour<GunUILocator>.Instance.transform, LayerMask.NameToLayer("Ortho"));

        soundThemePlayer = gunModel.GetComponent<LantanoSoundThemePlayer>();

        modelAnimPlayer = gunModel.GetComponent<TaggedAnimPlayer>();

		if (modelAnimPlayer != null && modelAnimPlayer[PlayerGunIdleAnim] != null)
		{
			modelAnimPlayer.SetBaseAnim(PlayerGunIdleAnim);
		}
		else
		{
			Debug.LogWarning("Unable to set the default anim on the Player's gun to " + PlayerGunIdleAnim);
		}
    }

    public void DestroyVisuals()
    {
        if (bulletCasingFxManager != null)
        {
            bulletCasingFxManager.Shutdown();
        }

		if (mTracerFxManager != null)
		{
			mTracerFxManager.Shutdown();

		}

        SingletonMonoBehaviour<GameEventBroker>.Instance.UnsubscribeForEvent<ReactToHitEvent>(OnReactToHitEvent);

        UnityEngine.Object.Destroy(gunModel);
        UnityEngine.Object.Destroy(gunReticle);

        UnityEngine.Object.Destroy(recoilCurve);
		UnityEngine.Object.Destroy(fovCurve);

        UnityEngine.Object.Destroy(tiltUpObject);
        UnityEngine.Object.Destroy(tiltDownObject);
        UnityEngine.Object.Destroy(failReloadObject);

        UnityEngine.Object.Destroy(swipeObject);
        UnityEngine.Object.Destroy(tapObject);
    }

    public void InitializeStateMachine()
    {
        fsm = new FSM();

        fsm.RegisterState(States.Idle,                  new PlayerGun_Idle_State(this));
        fsm.RegisterState(States.Shooting,              new PlayerGun_Shooting_State(this));
        fsm.RegisterState(States.TransitionToReload,    new Reloading_TransitionToReload_State(this));
        fsm.RegisterState(States.Reload,                CreateReloadState());
        fsm.RegisterState(States.TransitionFromReload,  new Reloading_TransitionFromReload_State(this));

        fsm.QueueState(States.Idle);
    }

    /// <summary>
    /// Loads a shared resource and instantiates it; both handle and instance are returned, and the
    /// instance may be null if the resource is not a GameObject.
    /// </summary>
    private void ConstructGameObjectFromPath(string path, out SharedResourceLoader.SharedResource sharedResource, out GameObject go)
    {
        sharedResource = SharedResourceLoader.LoadAsset(path);
        go = UnityEngine.Object.Instantiate(sharedResource.Resource) as GameObject;
    }

    public string FireAnimName(int bulletIndex)
    {
        // Cycles through the fire animation table; with 3 entries, bullet index 7 picks entry 1.
        int animTableIndex = bulletIndex;
        if(bulletIndex > 0)
            animTableIndex = bulletIndex % fireAnims.Length;
        return fireAnims[animTableIndex].animName;
    }

    public void FireRound()
    {
        // Total gun damage is split evenly across pellets; 100 damage with 10 projectiles gives 10
        // per pellet.
        float bulletDamage = this.GunStats.Damage / this.GunStats.NumberOfProjectiles;
        
        // The modifier name is built from the weapon type, e.g. a type named X looks up
        // XDamagePercent. A type with no matching enum member is logged and left unmodified.
        string modifierName = string.Format("{0}DamagePercent", gunData.WeaponType.ToString());
        try
        {
            SpecialModifierNamesEnum modifyType = (SpecialModifierNamesEnum)System.Enum.Parse(typeof(SpecialModifierNamesEnum), modifierName);
            float percentToModify = SaveData.Instance.playerSave.PlayerStats.ModifierManager.GetStackingModifierValues(modifyType).ValueA;
            // Only positive bonuses apply. A value of 0.25 turns 10 into 12.5.
            if(percentToModify > 0)
            {
                bulletDamage += bulletDamage * percentToModify;
            }
        }
        catch(System.ArgumentException)
        {
            Debug.LogWarning(string.Format("Unable to parse SpecialModifierNamesEnum for damage percent modifier '{0}'.", modifierName));
        }
        catch(System.Exception e)
        {
            Debug.LogError(string.Format("Exception occurred trying to process damage percent modifiers.\nException:{0}\n\nStack Trace:{1}", e.Message, e.StackTrace));
        }

        if (CriticalActive) {
            // Crits multiply after the upgrade bonus; with a multiplier of 2, 12.5 becomes 25.
            bulletDamage *= critDamagePercentage;
        }

        float damageSpread = bulletDamage * damageSpreadPercentage;

        // Decrement the ammo count.
        if (CriticalActive == false || freeCrits == false)
        {
            if (currentAmmoCount > 0)
            {
                int previousAmmoCount = currentAmmoCount;
                currentAmmoCount--;
                SingletonMonoBehaviour<GameEventBroker>.Instance.OnEvent(this, new GunAmmoChangeEvent(Character.Type.Player, currentAmmoCount, previousAmmoCount, GetMaxAmmoCount()));
            }
        }
        
        // Check for a free refill and then do it.
        if (currentAmmoCount == 0)
        {
            float roll = UnityEngine.Random.value;
            if (roll <= freeRefillChance)
            {
                currentAmmoCount = this.GunStats.MaxAmmo;
                SingletonMonoBehaviour<GameEventBroker>.Instance.OnEvent(this, new GunAmmoChangeEvent(Character.Type.Player, currentAmmoCount, 0, GetMaxAmmoCount()));
            }
        }
        if(bulletCasingFxManager != null) bulletCasingFxManager.Spawn();
        // Each pellet gets its own random damage within the spread; the grid pattern is used only
        // for multi-pellet guns.
        for (int i = 0; i < this.GunStats.NumberOfProjectiles; i++)
        {
            float actualDamage= bulletDamage + UnityEngine.Random.Range(-damageSpread, damageSpread);
            EmitProjectile(actualDamage, i, this.GunStats.NumberOfProjectiles > 1);
        }

        // Each shot grows the reticle by delta / RoundsToEndSize, capped at delta. With start 20,
        // end 60 and 4 rounds, each shot adds 10, up to 40.
        reticleExpansion = Mathf.Min(reticleSizeDelta, reticleExpansion + reticleSizeDelta / this.GunStats.RoundsToEndSize);
        reticleShrinkDelay = this.GunStats.RecoveryPauseTime;

        muzzleFlashTimer = muzzleFlashShowTime;
        muzzleFlash.SetActive(true);

        // Camera kick uses the recoil and FOV curves that CreateVisuals assigned to CameraShaker.
        SingletonMonoBehaviour<CameraShaker>.Instance.StartMuzzleClimb(this.GunStats.ShootShakeIntensity, this.GunStats.ShootShakeSeconds, this.GunStats.FovScale);
    }

    public void EmitProjectile(float damage, int projectileIndex, bool useGrid)
    {
        if(CHEAT_GUN_DAMAGE != 0)
            damage = CHEAT_GUN_DAMAGE;

        // Round data carries pellet count, crit state and the upgrade flags captured in the
        // constructor.
        Projectile.RoundInfo roundInfo = new Projectile.RoundInfo(this.GunStats.NumberOfProjectiles, CriticalActive, heavyRounds, armorPiercing);

        // Aims from the exact screen centre of the environment camera, then offsets the direction
        // within the reticle circle.
        Vector3 screenCenter = new Vector3(Screen.width / 2, Screen.height / 2, 0);
        Ray ray = SingletonMonoBehaviour<EnvironmentCameraController>.Instance.EnvironmentCamera.ScreenPointToRay(screenCenter);

        Vector2 circlePoint;
        
        // use grid computation for random shot distribution
        if (useGrid)
            circlePoint = GetRandomPointInShotGrid(GetGridZoneToUse(projectileIndex % PelletRandomSeedRate == 0)) * (reticleExpansion + 0.5f * this.GunStats.ReticleStartSize) / 768f;
        else
            circlePoint = UnityEngine.Random.insideUnitCircle * ((reticleExpansion + 0.5f * this.GunStats.ReticleStartSize) / 768f);
        
        // The 2D offset is rotated into camera orientation so x and y follow the camera's right
        // and up.
        ray.direction += SingletonMonoBehaviour<EnvironmentCameraController>.Instance.EnvironmentCamera.transform.rotation * new Vector3(circlePoint.x, circlePoint.y, 0);

        Projectile projectile = Projectile.Fire(ray, damage, gunData.WeaponType.ToString(), this, roundInfo);

        // Without a projectile, the tracer follows the aim ray. Otherwise OnReactToHitEvent draws
        // it toward the actual hit point.
        if (projectile == null)
        {
			if (mTracerFxManager != null)
			{
				mTracerFxManager.Spawn(new SpawnFxParams(muzzleFlash.transform.position, ray.direction));
			}
        }

    }

    /// <summary>
    /// A new set, or two empty pools, refills both pools and returns centre zone 0. Otherwise a
    /// random edge zone is drawn without replacement, then a corner zone once the edges run out.
    /// With rate 9, pellets 0–8 cover all nine cells once.
    /// </summary>
    private int GetGridZoneToUse(bool newSet)
    {
        if (newSet || ( mGridZoneCardinalTickets.Count == 0 && mGridZoneSubCardinalTickets.Count == 0 ))
        {
            mGridZoneCardinalTickets.Clear();
            mGridZoneCardinalTickets.AddRange(new int[] { 1, 2, 3, 4 });

            mGridZoneSubCardinalTickets.Clear();
            mGridZoneSubCardinalTickets.AddRange(new int[] { 5, 6, 7, 8 });

            return 0;
        }

        List<int> candidateTickets = mGridZoneCardinalTickets.Count > 0 ? mGridZoneCardinalTickets : mGridZoneSubCardinalTickets;
        int idx = UnityEngine.Random.Range(0, candidateTickets.Count);
        int ret = candidateTickets[ idx ];
        candidateTickets.RemoveAt(idx);

        return ret;
    }

    // X goes right, Y goes up
    public Vector2 GetRandomPointInShotGrid(int zone)
    {
        // The 3x3 grid spans -1.5 to 1.5 per axis; scaling by 2/3 maps it to -1 to 1 before the
        // result is multiplied by the spread radius.
        float gridPelletDimensionRelativeSpace = 2.0f / 3.0f;

        Vector2 v = new Vector2(UnityEngine.Random.value, UnityEngine.Random.value);
        Vector2 gridCenter = Vector2.zero;

        // Each case shifts a random point in the unit square into one cell. Zone 0 is the centre,
        // 1 to 4 are right, left, up and down, and 5 to 8 are upper-left, upper-right, lower-left
        // and lower-right. Any integer maps through % 9.
        switch (zone % 9)
        {
            case 0:
                gridCenter = v + new Vector2(-0.5f, -0.5f);
                break;
            case 1:
                gridCenter = v + new Vector2(0.5f, -0.5f);
                break;
            case 2:
                gridCenter = v + new Vector2(-1.5f, -0.5f);
                break;
            case 3:
                gridCenter = v + new Vector2(-0.5f, 0.5f);
                break;
            case 4:
                gridCenter = v + new Vector2(-0.5f, -1.5f);
                break;
            case 5:
                gridCenter = v + new Vector2(-1.5f, 0.5f);
                break;
            case 6:
                gridCenter = v + new Vector2(0.5f, 0.5f);
                break;
            case 7:
                gridCenter = v + new Vector2(-1.5f, -1.5f);
                break;
            case 8:
                gridCenter = v + new Vector2(0.5f, -1.5f);
                break;
        }

        gridCenter *= gridPelletDimensionRelativeSpace;

        // A 45° turn about z makes the square grid a diamond. The centre of zone 1, (1,0) scaled
        // to (0.667,0), ends near (0.471,0.471).
        gridCenter = Quaternion.AngleAxis(45, Vector3.forward) * gridCenter;

        return gridCenter;
    }


    public override void SetAmmoCount(int iAmmoCount)
    {
        int previousCount = currentAmmoCount;
        // Clamped to the magazine: 10 with MaxAmmo 6 becomes 6, and -2 becomes 0. The event is
        // sent even when the count is unchanged.
        currentAmmoCount = Mathf.Clamp(iAmmoCount, 0, gunStats.MaxAmmo);
        SingletonMonoBehaviour<GameEventBroker>.Instance.OnEvent(this, new GunAmmoChangeEvent(Character.Type.Player, currentAmmoCount, previousCount, GetMaxAmmoCount()));
    }

    private void OnReactToHitEvent(object sender, GameEventData eData)
    {
        ReactToHitEvent hitEvent = (ReactToHitEvent)eData;
        // Only hits from projectiles this gun fired get a tracer, drawn from the muzzle toward the
        // hit point.
        if (hitEvent.Projectile.ProjectileSource == this)
        {
			if (mTracerFxManager != null)
			{
				mTracerFxManager.Spawn(new SpawnFxParams(muzzleFlash.transform.position, hitEvent.HitInfo.point - muzzleFlash.transform.position));
			}
        }
    }

    public void ReloadSingleRound()
    {
        // Adds one round at a time and does nothing once full; the casings are refreshed so
        // chamber guns show the new round.
        if (currentAmmoCount < this.GunStats.MaxAmmo)
        {
            int previousCount = currentAmmoCount;
            currentAmmoCount++;
            SingletonMonoBehaviour<GameEventBroker>.Instance.OnEvent(this, new GunAmmoChangeEvent(Character.Type.Player, currentAmmoCount, previousCount, GetMaxAmmoCount()));
            UpdateBulletCasings();
        }
    }

    public void ReloadMagazine()
    {
        int previousCount = currentAmmoCount;
        // Fills the magazine at once; unlike ReloadSingleRound, it leaves casing visibility alone.
        currentAmmoCount = this.GunStats.MaxAmmo;
        SingletonMonoBehaviour<GameEventBroker>.Instance.OnEvent(this, new GunAmmoChangeEvent(Character.Type.Player, currentAmmoCount, previousCount, GetMaxAmmoCount()));
    }

    public void UpdateBulletCasings()
    {
        // Casing visibility only applies to chamber reloads; other reload scripts return here.
        if (gunReloadDataRecord.reloadScript != GunReloadSchema.ReloadScript.Chamber)
            return;

        for (int i = 0; i < gunTransforms.ChamberTransforms.Length; i++)
        {
            // while reloading, only show casings for the rounds that are loaded
            // else, show all casings
            bool showBulletCasing = ((IsReloading() && ((gunTransforms.ChamberTransforms.Length - 1 - i) < currentAmmoCount)) || !IsReloading());
            gunTransforms.ChamberTransforms[i].gameObject.SetActive(showBulletCasing);
        }
    }

    public float TargetCylinderRotation()
    {
        return cylinderRotationBetweenRounds * currentAmmoCount;
    }

    public void UpdateReticle()
    {
        if (reticleExpansion > 0)
        {
            // Holds the reticle at its size until the pause runs out, then shrinks at delta /
            // RecoveryEndToStartTime per second. With delta 40 and 2 seconds, that is 20 per
            // second.
            if (reticleShrinkDelay >= 0)
            {
                reticleShrinkDelay -= Time.deltaTime;
            }
            else
            {
                reticleExpansion = Mathf.Max(0, reticleExpansion - Time.deltaTime * (reticleSizeDelta / this.GunStats.RecoveryEndToStartTime));
            }
        }

        // Applied every frame, so the reticle always shows the start size plus the current
        // expansion.
        gunReticleScript.SetExpansion(this.GunStats.ReticleStartSize + reticleExpansion);
    }

    public void UpdateMuzzleFlash()
    {
        if(muzzleFlashTimer > 0)
        {
            muzzleFlashTimer -= Time.deltaTime;
            // The flash stays visible for muzzleFlashShowTime after the last shot, since each shot
            // resets the timer.
            if(muzzleFlashTimer <= 0)
                muzzleFlash.SetActive(false);
        }
    }

    public void ShowReloadFail(bool show)
    {
        if (failReloadObject.activeSelf != show)
            failReloadObject.SetActive(show);
        // Showing restarts the countdown that UpdateReloadAlerts uses to hide the prompt; hiding
        // clears it.
        if(show)
        {
            reloadFailedTimer = reloadFailedShowTime;
        }
        else
        {
            reloadFailedTimer = 0;
        }
    }

    public void ShowSwipe(bool show, float angle = 0)
    {
        if (swipeObject.activeSelf != show)
            swipeObject.SetActive(show);
        if(show)
            swipeObject.transform.localEulerAngles = new Vector3(0, 0, angle);
    }

    public void ShowTap(bool show)
    {
        if (tapObject.activeSelf != show)
            tapObject.SetActive(show);
    }

    public void UpdateReloadAlerts()
    {
        // Tilt-down asks for a reload: not reloading, empty, and reloading allowed. Tilt-up asks
        // to leave reloading once the magazine is full.
        if (!IsReloading() && GetAmmoCount() <= 0 && ReloadingEnabled)
        {
            if (!tiltDownObject.activeSelf)
                tiltDownObject.SetActive(true);
        }
        else
        {
            if (tiltDownObject.activeSelf)
                tiltDownObject.SetActive(false);
        }

        if (IsReloading() && GetAmmoCount() == GetMaxAmmoCount())
        {
            if (!tiltUpObject.activeSelf)
                tiltUpObject.SetActive(true);
        }
        else
        {
            if (tiltUpObject.activeSelf)
                tiltUpObject.SetActive(false);
        }

        if(reloadFailedTimer > 0)
        {
            // Unlike the reticle and muzzle flash, which use Time.deltaTime, this countdown uses
            // GameTimeManager.GetTrueDeltaTime.
            reloadFailedTimer -= GameTimeManager.GetTrueDeltaTime();
            if(reloadFailedTimer <= 0)
                ShowReloadFail(false);
        }
    }

    public void PostShootMessage()
    {
        SingletonSpawningMonoBehaviour<TutorialManager>.Instance.HandleAction("PlayerGunShoot", null, this);
    }

    public void PostOnReloadedMessage()
    {
        // Reload-complete event; its last argument is always true here.
        SingletonMonoBehaviour<GameEventBroker>.Instance.OnEvent(this, new WeaponReloadEventData(Character.Type.Player, WeaponReloadEventData.ReloadState.OnReloadedClip, GetAmmoCount(), true));
    }

    public void PostExitReloadMessage()
    {
        SingletonSpawningMonoBehaviour<TutorialManager>.Instance.HandleAction("ExitReload", null, this);
        // The final flag reports whether the magazine is full when leaving reload; the tutorial is
        // told first.
        SingletonMonoBehaviour<GameEventBroker>.Instance.OnEvent(this, new WeaponReloadEventData(Character.Type.Player, WeaponReloadEventData.ReloadState.OnReloadExit, GetAmmoCount(), GetAmmoCount() >= GetMaxAmmoCount()));
    }

    public void PostEnterReloadMessage()
    {
        SingletonSpawningMonoBehaviour<TutorialManager>.Instance.HandleAction("EnterReload", null, this);
        // Enter-reload is announced to the tutorial first, then broadcast with the current count
        // and whether the magazine is already full.
        SingletonMonoBehaviour<GameEventBroker>.Instance.OnEvent(this, new WeaponReloadEventData(Character.Type.Player, WeaponReloadEventData.ReloadState.OnReloadEnter, GetAmmoCount(), GetAmmoCount() >= GetMaxAmmoCount()));
    }
}
