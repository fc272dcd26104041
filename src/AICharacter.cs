using System.Text;
using System.Collections.Generic;
using UnityEngine;

public class AICharacter : NonPlayableCharacter
{
	public AIDesignParameters mDesignParameters;
    public AICharacterBlackBoard mBlackBoard;
    public AIBrain mBrain;
    public AIGun mGun;
    public GameObject HealthBarLocator { get; protected set; }

	protected UIDData mUidAIData;
    protected PlayOnceFXManager mDeathFxManager;
	protected SimpleFXManager mTauntEndFxManager;
    protected bool mFullHealthAtLastUpdate = true;
    protected Dictionary<string, BaseFXManager> mMapBodyRegionBloodFx;
    protected BoneFXManager mModHeadCritBonusDamage;
    protected BoneFXManager mModBodyCritBonusDamage;
    protected BoneFXManager mModHeavyRoundConfusion;
	protected string[] mBodyParts;
	protected SpawnFxParams mFxParams;
    protected SpawnFxParams mReusableSpawnParams;
    protected float mDamagerNumberDisplayMultiplier;
    protected AIDegredationManager mDegredationManager;

    public bool SkippedIntro { get; protected set; }
		
	public virtual void Initialize(string strUIDAI, string strUIDCharacterPawn, string strUIDGun, string strArmorUID, LocationSchema location)
	{
        Initialize(strUIDCharacterPawn, strUIDGun, true);
        SkippedIntro = false;

        MoveOffscreen();

        mFxParams = new SpawnFxParams();

		mUidAIData = new UIDData(strUIDAI);
		mDesignParameters = new AIDesignParameters(mUidAIData, location);
        mBlackBoard = new AICharacterBlackBoard(this);

		InitializeWeapon(strUIDGun, mDesignParameters, mPawn, mBlackBoard);
		SetupBodyParts();

        float scale = 1.0f;

        SingletonSpawningMonoBehaviour<DesignerVariables>.Instance.TryGetVariable("AICharacterDesignerVariables", "AICharacterScale", out scale, 1.0f);
        mPawn.SetScale(new Vector3(scale, scale, scale));

		EnableHitReactionExclusions(true);

	    mBrain = new AIBrain(this);
        TargetCollision.LoadCollisionRegions();

        RegisterEvents();

        mMaxHealth = mDesignParameters.HP;
        SetHealth(mMaxHealth);

        HealthBarLocator = new GameObject("HealthBarLocator");
        HealthBarLocator.transform.parent = mPawn.transform;

        Vector3 pos = Vector3.zero;
        SingletonSpawningMonoBehaviour<DesignerVariables>.Instance.TryGetVariable("AIHealthBarOffset", out pos, new Vector3(0.0f, 2.55f, 0.0f));
        HealthBarLocator.transform.localPosition = pos;

        // Initialize stuff
        mMapBodyRegionBloodFx = new Dictionary<string, BaseFXManager>();
        string sFXCategory = "EnemyHit";
        mMapBodyRegionBloodFx[AvatarAnimationEnum.stomach_col.ToString()] = new SimpleFXManager(FXObject.Create(sFXCategory, "Bodyshot"), GetGameObject(), 3);
        mMapBodyRegionBloodFx[AvatarAnimationEnum.head_col.ToString()] = new SimpleFXManager(FXObject.Create(sFXCategory, "Headshot"), GetGameObject(), 3);
        mMapBodyRegionBloodFx["deadongroundshot"] = new SimpleFXManager(FXObject.Create(sFXCategory, "DeadOnGroundShot"), GetGameObject(), 3);

        mDamagerNumberDisplayMultiplier = SingletonSpawningMonoBehaviour<DesignerVariables>.Instance.GetVariable<float>("HealthNumberDisplayMultiplier", 1.0f);

		FXObject deathFX = FXObject.Create("EnemyHit", "EnemyFinalHitBlood");
		if (deathFX != null)
		{
			mDeathFxManager = new PlayOnceFXManager(deathFX, GetGameObject());
		}

		FXObject tauntEndFX = FXObject.Create("Enemy", "PostPlayerDeathTaunt");
		if (tauntEndFX != null)
		{
		    mTauntEndFxManager = new SimpleFXManager(tauntEndFX, GetGameObject(), 1);
		}

        FXObject fxHeadBonusDamage = FXObject.Create("EnemyHit", "BonusHeadshot");
		mModHeadCritBonusDamage = new BoneFXManager(fxHeadBonusDamage, GetGameObject(), 3);

        FXObject fxBodyBonusDamage = FXObject.Create("EnemyHit", "BonusBodyShot");
        mModBodyCritBonusDamage = new BoneFXManager(fxBodyBonusDamage, GetGameObject(), 3);

        FXObject fxSuppressFire = FXObject.Create("Enemy", "SuppressionFire");
        mModHeavyRoundConfusion = new BoneFXManager(fxSuppressFire, GetGameObject(), 3);

        mReusableSpawnParams = new SpawnFxParams();

        mDegredationManager = new AIDegredationManager();
	}

	public override void Shutdown()
	{
        EnableHitReactionExclusions(false);

		if (mDeathFxManager != null)
		{
			mDeathFxManager.Shutdown();
		}

		if (mTauntEndFxManager != null)
		{
			mTauntEndFxManager.Shutdown();
		}

		if (mModHeadCritBonusDamage != null)
		{
			mModHeadCritBonusDamage.Shutdown();
		}

        if (mModBodyCritBonusDamage != null)
        {
            mModBodyCritBonusDamage.Shutdown();
        }

        if (mModHeavyRoundConfusion != null)
        {
            mModHeavyRoundConfusion.Shutdown();
        }

        if (mDegredationManager != null)
        {
            mDegredationManager.Shutdown();
            mDegredationManager = null;
        }

        HealthBarLocator = null;

        mGun.Shutdown();

        if (mBrain != null)
        {
            mBrain.Shutdown();
        }

        UnregisterEvents();
		
		base.Shutdown();
	}
	
	protected void SetupBodyParts()
	{
		mBodyParts = new string[14];
		
        mBodyParts[0] = "lf_loleg_col";
        mBodyParts[1] = "lf_upleg_col";

        mBodyParts[2] = "rt_loleg_col";
        mBodyParts[3] = "rt_upleg_col";

        mBodyParts[4] = "lf_loarm_col";
        mBodyParts[5] = "lf_uparm_col";
        mBodyParts[6] = "lf_shoulder_col";

        mBodyParts[7] = "head_col";

        mBodyParts[8] = "rt_loarm_col";
        mBodyParts[9] = "rt_uparm_col";
        mBodyParts[10] = "rt_shoulder_col";

        mBodyParts[11] = "stomach_col";

        mBodyParts[12] = "lf_ab_col";
        mBodyParts[13] = "rt_ab_col";
	}
	
	protected void EnableHitReactionExclusions(bool bEnableExclusions)
	{
		if (bEnableExclusions)
		{
			Singleton<HitReactionManager>.Instance.RegisterExclusion(mBodyParts);
		}
		else
		{
			Singleton<HitReactionManager>.Instance.UnregisterExclusion(mBodyParts);
		}
	}
	
	public void InitializeWeapon(string strUIDGun, AIDesignParameters aiDesignParams, Pawn owner, AICharacterBlackBoard blackBoard)
	{
        mGun = AIGun.Create(strUIDGun, aiDesignParams, owner, blackBoard);
	}

    public void LoadDegredationTable(string strTableName)
    {
        mDegredationManager.Load(strTableName);
    }

	public override void UpdateLogic()
	{
        HandleDebugCheats();

		if (mBrain != null)
		{
			mBrain.UpdateLogic();
		}

        mFullHealthAtLastUpdate = (GetHealthPercent() == 1.0f);
	}
	
	public void MoveOffscreen()
	{
		mPawn.SetPosition(-Vector3.up * 1000.0f);
	}

	public void Shoot()
	{
		mBrain.ShootWeapon();
	}

    public void Reload()
    {
        mBrain.ReloadWeapon();
    }
	
	public bool DebugKeyDown(KeyCode keyCode, bool InSingleFrameOnly = true)
	{
        return false;
	}
	
	public void HandleDebugCheats()
	{
	}

    public bool IsPlayingFancyIntroAnimation()
    {
        return mBlackBoard.Get<int>("playingfancyintroanimation") == 1;
    }

	public bool CanSkipIntro()
    {
        if (SkippedIntro)
        {
            return false;
        }

        if (Singleton<CombatContextManager>.Instance.CurrentFightData.Attempts <= 0)
        {
            return false;
        }

        return true;
    }

    public void SkipIntro()
    {
        if (!CanSkipIntro())
        {
            return;
        }

        SkippedIntro = true;

        SingletonMonoBehaviour<GameEventBroker>.Instance.OnEvent(this, new CameraSequenceStopEventData(CameraSequence.CameraSequenceType.BossIntroCamera));
        SingletonMonoBehaviour<ComicStripManager>.Instance.Stop("Shootout", "OnEnemyIntro");
        SingletonMonoBehaviour<GameEventBroker>.Instance.OnEvent(this, new ShootoutHUDEventData(ShootoutHUDEventData.EUIComponents.kHealthBar, true));

        // Reenable gun and environment cameras early.
        SingletonMonoBehaviour<GameEventBroker>.Instance.OnEvent(this, new CameraEnablerEventData(CameraEventData.CameraType.Environment, true));
        SingletonMonoBehaviour<GameEventBroker>.Instance.OnEvent(this, new CameraEnablerEventData(CameraEventData.CameraType.Gun, true));

        // Continue with the AI state flow.
        mBrain.ForceSkipIntro();

        // Set static shots visible, so the player control zone doesn't permanently move.
        SingletonMonoBehaviour<EnvironmentRoot>.Instance.AIDataNode.EnableIntroSet(false);
    }

	public void SpawnBloodFX(AvatarAnimationEnum region, Vector3 vecHitPos)
    {
        if (mMapBodyRegionBloodFx == null)
        {
            return;
        }

        if (!IsAlive())
        {
            if (mMapBodyRegionBloodFx["deadongroundshot"] != null)
            {
                mMapBodyRegionBloodFx["deadongroundshot"].Spawn(new SpawnFxParams(vecHitPos));
            }
        }
        else
        {
            string strFXKey = region.ToString();
            if (mMapBodyRegionBloodFx.ContainsKey(strFXKey))
            {
                mMapBodyRegionBloodFx[strFXKey].Spawn(new SpawnFxParams(vecHitPos));
            }
            else
            {
                // Spawn default fx.
                strFXKey = AvatarAnimationEnum.stomach_col.ToString();
                if (mMapBodyRegionBloodFx.ContainsKey(strFXKey))
                {
                    mMapBodyRegionBloodFx[strFXKey].Spawn(new SpawnFxParams(vecHitPos));
                }
            }
        }
    }

    public override Gun GetPrimaryWeapon()
    {
        return mGun;
    }

	public override float GetHealth()
	{
		return mBlackBoard.Get<float>("health");
	}

    protected override void SetHealth(float fHealth, HealthModificationContext healthContext = null)
    {
        float fOldHealth = GetHealth();

        float fNewHealth = Mathf.Max(fHealth, 0.0f);
        mBlackBoard.Set<float>("health", fNewHealth);

        float fAmount = fOldHealth - GetHealth();
        CharacterHealthModificationEvent eventData = new CharacterHealthModificationEvent(Character.Type.AI, GetHealth(), fAmount, GetMaxHealth());

        if (!eventData.GainedHealth && healthContext != null)
        {
            SpawnBloodFX(healthContext.Region.name, healthContext.HitPosition);
        }

        object causeObject = null;
        if (healthContext != null)
        {
            causeObject = healthContext.CauseObject;
        }

        SingletonMonoBehaviour<GameEventBroker>.Instance.OnEvent(causeObject, eventData);
    }

    protected override void ModifyHealth(HealthModificationContext healthContext)
    {
        float fDamage = -healthContext.FullDamageAmount;
        float fOldHealth = GetHealth();

        float fNewHealth = fOldHealth + fDamage;

        SetHealth(fNewHealth, healthContext);

        FloatingTextManager.StyleEnum eTextStyle;
        string strDamageText;

        if (fDamage > 0 || DebugKeyDown(KeyCode.Z, false))
        {
            eTextStyle = FloatingTextManager.StyleEnum.Heal;
            strDamageText = "+" + (int)Mathf.Floor(fDamage);
        }
        else
        {
            eTextStyle = FloatingTextManager.StyleEnum.Normal;

            if (healthContext.CauseObject is Projectile)
            {
                Projectile projectile = healthContext.CauseObject as Projectile;
                if (projectile.RoundData.Critical || DebugKeyDown(KeyCode.X, false))
                {
                    eTextStyle = FloatingTextManager.StyleEnum.Critical;
                }
                else if (healthContext.UsedResistanceModifier || DebugKeyDown(KeyCode.C, false))
                {
                    eTextStyle = FloatingTextManager.StyleEnum.Resisted;

                    string strMessage = "AI used armor Mod \"" + healthContext.DamageType + "\" with \"" + healthContext.DamageBlockedPercentage.ToString() + "\".";
                    Debug.Log(strMessage);
                }
            }

            strDamageText = ((int)Mathf.Floor(fDamage * mDamagerNumberDisplayMultiplier)).ToString();
        }

        SingletonMonoBehaviour<ShootoutManager>.Instance.GetFloatingTextManager().EmitFloater(strDamageText, healthContext.HitPosition, eTextStyle);
    }

    public void DieImmediately()
    {
        HealthModificationContext healthContext = new HealthModificationContext();
        healthContext.BaseDamageAmount = 1000000.0f;
        healthContext.FullDamageAmount = 10000000.0f;
        healthContext.HitLocation = "avatar_male:lf_ab_col";
        healthContext.HitPosition = Vector3.zero;
        healthContext.Region = TargetCollision.getCollisionRegion(TargetCollision.CollisionType.AI, healthContext.HitLocation);

        ProcessDamage(healthContext);
    }

    protected override void ProcessDamage(HealthModificationContext healthContext)
    {
        if (!IsAlive())
        {
            return;
        }

        ModifyHealth(healthContext);

        AICharacterBlackBoard.HitState currentState = mBlackBoard.GetHitState();
        if (currentState == AICharacterBlackBoard.HitState.None)
        {
    		mBlackBoard.SetHitRegion(healthContext.Region);

            if (!mBrain.IsReloading())
            {
                mBlackBoard.SetHitState(AICharacterBlackBoard.HitState.OnHit);
            }
        }
    }

    public override string ToString()
    {
        var data = "---------------------- Begin AI Data ----------------------\n" +
                   mDesignParameters.ToString() +
                   "\n---------------------- End AI Data ----------------------\n";

        return data;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }
	
	protected override void OnReactToHitEvent(object sender, GameEventData eData)
    {
        ReactToHitEvent reactEvent = (ReactToHitEvent)eData;

        // if you hit us, react
        if (reactEvent.HitInfo.collider != null && reactEvent.HitInfo.collider.gameObject.transform.IsChildOf(mPawn.transform))
        {
            ReactToAIHitEvent(reactEvent);
        }
        else if (reactEvent.SpecificObjectToAffect == "player" && reactEvent.Projectile.ProjectileSource is AIGun)
        {
            ReactToPlayerHitEvent(reactEvent);
        }
    }

    protected void ReactToAIHitEvent(ReactToHitEvent e)
    {
        if (GetHealth() > 0)
        {
            float fAdjustedResistanceModifier = 0.0f;

            HealthModificationContext healthContext = new HealthModificationContext();

            healthContext.BaseDamageAmount = e.Projectile.Damage;
            healthContext.FullDamageAmount = e.Projectile.Damage;
            healthContext.HitLocation = e.HitInfo.collider.name;
            healthContext.HitPosition = e.HitInfo.point;
            healthContext.DamageType = e.Projectile.DamageType;
            healthContext.UsedResistanceModifier = fAdjustedResistanceModifier != 0.0f;
            healthContext.DamageBlockedPercentage = Mathf.Max(0.0f, fAdjustedResistanceModifier - e.Projectile.RoundData.ArmorPiercing);

            if (e.Projectile.RoundData.HeavyRound)
            {
                e.Projectile.RoundData.HeavyRound = false;
                var modVals = SaveData.Instance.playerSave.PlayerStats.ModifierManager.GetApplySeparatelyModifierValues(SpecialModifierNamesEnum.HeavyRounds);

                foreach (var modVal in modVals)
                {
                    if (Random.value < modVal.ValueA)
                    {
                        mBlackBoard.AddHeavyRoundAccuracyModifier(modVal.ValueB);

                        if (mModHeavyRoundConfusion != null && !mModHeavyRoundConfusion.IsPlaying())
                        {
                            SpawnFxParams.Reset(mReusableSpawnParams);
                            mReusableSpawnParams.Position = Vector3.zero;
                            mModHeavyRoundConfusion.Spawn(mReusableSpawnParams);
                        }
                    }
                }
            }

            SingletonMonoBehaviour<GameEventBroker>.Instance.OnEvent(e.Projectile, new CharacterDamageEvent(Character.Type.AI, healthContext));

            if (GetHealth() <= 0)
            {
                SpawnFxParams.Reset(mFxParams);
                mFxParams.Position = e.HitInfo.point;
                mDeathFxManager.Spawn(mFxParams);
            }
        }
        else
        {
            CollisionRegionSchema cRegion = TargetCollision.getCollisionRegion(TargetCollision.CollisionType.AI, e.HitInfo.collider.name);
            SpawnBloodFX(cRegion.name, e.HitInfo.point);
        }
    }


    protected void ReactToPlayerHitEvent(ReactToHitEvent e)
    {
        if (e.SpecificObjectToAffect != "player" || !(e.Projectile.ProjectileSource is AIGun))
        {
            return;
        }
    }

    protected override void OnCharacterDamageEvent(object sender, GameEventData eData)
    {
        CharacterDamageEvent characterHitEvent = (CharacterDamageEvent)eData;

        if (characterHitEvent.Character != Character.Type.AI)
        {
            return;
        }

        CollisionRegionSchema cRegion = TargetCollision.getCollisionRegion(TargetCollision.CollisionType.AI, characterHitEvent.HealthModContext.HitLocation);

        StringBuilder sb = new StringBuilder();
        sb.AppendLine("AI has been hit (region: " + cRegion.name.ToString() + ")");
        sb.AppendLine("Damage: " + characterHitEvent.HealthModContext.FullDamageAmount.ToString() + " base");

        float percentageDamageMultiplier = 0.0f;

        if (cRegion.name == AvatarAnimationEnum.head_col)
        {
            percentageDamageMultiplier = SaveData.Instance.playerSave.PlayerStats.ModifierManager.GetStackingModifierValues(SpecialModifierNamesEnum.BonusHeadshotDamage).ValueA;
            if (percentageDamageMultiplier > 0.0f && mModHeadCritBonusDamage != null && !mModHeadCritBonusDamage.IsPlaying())
            {
                SpawnFxParams.Reset(mReusableSpawnParams);
                mReusableSpawnParams.Position = Vector3.zero;
                mModHeadCritBonusDamage.Spawn(mReusableSpawnParams);
            }
        }
        else
        {
            percentageDamageMultiplier = SaveData.Instance.playerSave.PlayerStats.ModifierManager.GetStackingModifierValues(SpecialModifierNamesEnum.BonusBodyshotDamage).ValueA;
            if (percentageDamageMultiplier > 0.0f && mModBodyCritBonusDamage != null && !mModBodyCritBonusDamage.IsPlaying())
            {
                SpawnFxParams.Reset(mReusableSpawnParams);
                mReusableSpawnParams.Position = Vector3.zero;
                mModBodyCritBonusDamage.Spawn(mReusableSpawnParams);
            }
        }

        float fDamage = characterHitEvent.HealthModContext.FullDamageAmount * (cRegion.damageMultiplier + percentageDamageMultiplier);

        sb.AppendLine("Damage: " + fDamage.ToString() +" after region modifier");
        
        // subtract armor modifier from gun damage
        if (characterHitEvent.HealthModContext.UsedResistanceModifier)
        {
            fDamage -= (fDamage * characterHitEvent.HealthModContext.DamageBlockedPercentage);
        }

        if (characterHitEvent.HealthModContext.UsedResistanceModifier)
        {
            sb.AppendLine("Damage: " + fDamage.ToString() + " after resistance modifier (" + characterHitEvent.HealthModContext.DamageType + " " + characterHitEvent.HealthModContext.DamageBlockedPercentage.ToString() + ")");
        }

        characterHitEvent.HealthModContext.FullDamageAmount = fDamage;
        characterHitEvent.HealthModContext.Region = cRegion;
        characterHitEvent.HealthModContext.CauseObject = sender;

        bool bShouldRecordHitStats = false;
        if (IsAlive())
        {
            bShouldRecordHitStats = true;

            Projectile projectile = characterHitEvent.HealthModContext.CauseObject as Projectile;
            if (projectile != null)
            {
                Gun projectileSource = projectile.ProjectileSource as Gun;
                if (projectileSource != null && projectileSource.GunData != null)
                {
                    SaveData.Instance.playerSave.GameplayStats.AddWeaponDamage(projectileSource.GunData.WeaponType, characterHitEvent.HealthModContext.FullDamageAmount);
                }
            }
        }

        ProcessDamage(characterHitEvent.HealthModContext);

        if (bShouldRecordHitStats && !IsAlive()) // just died! record some stats!
        {
            PlayerCharacter player = SingletonMonoBehaviour<ShootoutManager>.Instance.GameModeInst.GetPlayerCharacter();
            if (player != null && player.GetHealthPercent() == 1.0f)
            {
                SaveData.Instance.playerSave.GameplayStats.noDamageWins++;
            }

            if (mFullHealthAtLastUpdate)
            {
                SaveData.Instance.playerSave.GameplayStats.oneShotKills++;
            }

            switch (cRegion.name)
            {
                case AvatarAnimationEnum.head_col:
                {
                    SaveData.Instance.playerSave.GameplayStats.headShotKills++;                        
                    break;
                }

                case AvatarAnimationEnum.nut_col:
                {
                    SaveData.Instance.playerSave.GameplayStats.nutShotKills++;
                    break;
                }
            }
        }
    }

    protected override void OnCharacterHealthModificationEvent(object sender, GameEventData eData)
    {
        CharacterHealthModificationEvent modEvent = (CharacterHealthModificationEvent)eData;
        if (modEvent.Character == Character.Type.Player)
        {
            OnPlayerHealthModificationEvent(modEvent);
        }
    }

    protected void OnPlayerHealthModificationEvent(CharacterHealthModificationEvent eData)
    {
        if (eData.NewHealth <= 0)
        {
            SpawnFxParams fxParams = new SpawnFxParams();
            fxParams.Position = GetPosition();
            mTauntEndFxManager.Spawn(fxParams);
        }

        if (mGun != null && mDegredationManager != null)
        {
            mGun.accuracyScaler = mDegredationManager.GetAccuracy(eData.NewHealthPercentage);
            mGun.damageScaler = mDegredationManager.GetDamage(eData.NewHealthPercentage);
        }
    }
 
    protected override void OnSplashDamageEvent(object sender, GameEventData eData)
    {
        SplashDamageEventData damageEvent = (SplashDamageEventData)eData;

        if (damageEvent.ExcludeAI)
        {
            return;
        }
        
        float fDamage = damageEvent.GetDamageOnObject(SingletonMonoBehaviour<EnvironmentRoot>.Instance.PlayerSpawnPoint.GetPosition());

        HealthModificationContext healthModCtx = new HealthModificationContext();
        healthModCtx.BaseDamageAmount = fDamage;
        healthModCtx.FullDamageAmount = fDamage;
        healthModCtx.CameraShakeIntensity = damageEvent.DamageShakeIntensity;
        healthModCtx.CameraShakeDurationInSeconds = damageEvent.DamageShakeSeconds;
        healthModCtx.DamageType = "SplashDamage";

        // splash damage is always to the head
        string sRegionName = AvatarAnimationEnum.head_col.ToString();
        healthModCtx.HitLocation = sRegionName;
        healthModCtx.HitPosition = GetBoneTransform(sRegionName).position;

        if (healthModCtx.BaseDamageAmount == 0.0f)
        {
            return;
        }

        // send message that we've been damaged
        SingletonMonoBehaviour<GameEventBroker>.Instance.OnEvent(sender, new CharacterDamageEvent(Character.Type.AI, healthModCtx));
    }

    protected override void OnWeaponFeatureEnableEvent(object sender, GameEventData eData)
    {
        WeaponEnablerEvent weapFunc = (WeaponEnablerEvent)eData;
        if (weapFunc.Character != Character.Type.AI)
        {
            return;
        }

        WeaponEnablerEvent.WeaponFeature weaponFeature = weapFunc.Feature;
        switch (weaponFeature)
        {
            case WeaponEnablerEvent.WeaponFeature.Offense:
            {
                mBrain.OffenseEnabled= weapFunc.FeatureEnabled;
                break;
            }
        }
    }
}
