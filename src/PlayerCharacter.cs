/*
 * Drives the player's side of a shootout. Initialize builds stats from equipped save data, then
 * creates the gun, its glow shader event, regen timers, critical system and death handling, and
 * registers event handlers; Shutdown releases them. Each frame, UpdateLogic turns finger input
 * into the gun trigger, ticks the critical system, scales the gun glow by remaining crit time,
 * applies health regen and ticks the death sequence. Hit and splash handlers rebroadcast damage as
 * a CharacterDamageEvent, whose handler scales it and calls ProcessDamage, then ModifyHealth, then
 * SetHealth. SetHealth clamps health and broadcasts the change.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class PlayerCharacter : Character 
{
	/// <summary>
	/// Read by SetHealth: god mode discards every health change, so neither damage nor healing
	/// applies.
	/// </summary>
	public static bool CHEAT_GOD = false;
	/// <summary>
	/// SetHealth keeps health at 1 or more while this is set, so damage can hurt the player but not
	/// bring health to zero.
	/// </summary>
	public static bool CHEAT_BUDDAH = false;
	/// <summary>
	/// Copied into the critical system at each UpdateLogic, so toggling it takes effect on the next
	/// frame.
	/// </summary>
	public static bool CHEAT_CRIT = false;
	
	// Player properties
	private PlayerGun gun;
	/// <summary>
	/// Fraction of max health left, between 0 and 1 because SetHealth clamps mHealth to at most
	/// mMaxHealth; e.g. 30 of 120 gives 0.25.
	/// </summary>
	public float HealthPercentage { get { return mHealth / mMaxHealth; } }
	/// <summary>
	/// Gates input reading in UpdateLogic; set by the player's WeaponEnablerEvent, and turned on at
	/// the end of the intro animation unless the tutorial controls shooting.
	/// </summary>
	public bool ShootingEnabled { get; set; }

	// Weapon shader changes
	private GunGlowEvent gunGlowEvent;

	/// <summary>
	/// One countdown per separately applied HealthRegen modifier: ValueA is the period in seconds,
	/// and the stored float is the time left until the next heal of ValueB times max health.
	/// </summary>
	private Dictionary<ModifierValues, float> regenModifiers;
	/// <summary>
	/// Scratch list refilled each frame so UpdateLogic iterates a fixed snapshot of keys while it
	/// rewrites the dictionary's values.
	/// </summary>
	private List<ModifierValues> regenKeys = new List<ModifierValues>();
	
	// Audio sounds.
	private USoundThemeEventClip critSoundLoop;

	/// <summary>
	/// Created in Initialize; ProcessDamage starts its death sequence, UpdateLogic ticks it, and
	/// Shutdown clears it.
	/// </summary>
	private PlayerDeathStateManager deathStateManager;
	private Vector3 vecOriginalCamPos;
	private Quaternion quatOriginalCamRot;
	/// <summary>
	/// Single-instance pool for the blood pool effect that OnCharacterDeathEvent spawns below the
	/// camera.
	/// </summary>
	private SimpleFXManager mDeathPool;
	
	/// <summary>
	/// Minimum player level for crit mode; 2 unless the designer variable CritModePlayerLevel
	/// overrides it in Initialize.
	/// </summary>
	private int miCritModeEnableLevel = 2;

	// properties
	#region Main character logic

	public override void Initialize() 
	{
		// Initialised before SetHealth below, so the blood UI's health-change subscription exists
		// when the starting health is broadcast.
		SingletonMonoBehaviour<PlayerUIBloodManager>.Instance.Initialize();

		// Player stats from equipment
		SaveData.Instance.playerSave.PlayerStats.BuildStatsFromItemList(SaveData.Instance.playerSave.GetAllEquippedItems());
		
		// gun info
		gun = PlayerGun.Create(SaveData.Instance.playerSave.GetEquippedItem(LoadoutSlotEnum.Weapon), SaveData.Instance.playerSave.PlayerStats.GunStats);
		// Visuals and state machine come before SetupGunGlowEvent, which reads the gun model and
		// visuals record.
		gun.CreateVisuals();
		gun.InitializeStateMachine();
		// Reloading starts enabled; a player WeaponEnablerEvent can toggle it later.
		gun.ReloadingEnabled = true;
		
		// Setup the shader event
		SetupGunGlowEvent();
		
		// Enable gun location
		SingletonMonoBehaviour<GameEventBroker>.Instance.OnEvent ( this, new CameraEnablerEventData ( CameraEventData.CameraType.Gun, true ) );
		
		InitializeShaderEvents();
		
		// Each regen modifier starts with a full period, so its first heal comes ValueA seconds
		// after start.
		regenModifiers = new Dictionary<ModifierValues, float>();
		foreach (ModifierValues modifierValues in SaveData.Instance.playerSave.PlayerStats.ModifierManager.GetApplySeparatelyModifierValues(SpecialModifierNamesEnum.HealthRegen))
		{
			regenModifiers[modifierValues] = modifierValues.ValueA;
		}
		
		// mHealth is assigned directly as well as through SetHealth, so the starting value holds
		// even when CHEAT_GOD makes SetHealth return early.
		mMaxHealth = SaveData.Instance.playerSave.PlayerStats.Health;
		mHealth = mMaxHealth;
		SetHealth(mMaxHealth, null);
		Debug.Log("Player character starting health: " + mHealth.ToString());

		// Built after the gun because it takes the gun's rarity; ChangeGun does not rebuild it.
		criticalSystem = new CriticalSystem ( Character.Type.Player, gun.GunData.Rarity );

		quatOriginalCamRot = SingletonMonoBehaviour<EnvironmentCameraController>.Instance.EnvironmentCamera.transform.rotation;
		vecOriginalCamPos = SingletonMonoBehaviour<EnvironmentCameraController>.Instance.EnvironmentCamera.transform.position;
		SingletonMonoBehaviour<EnvironmentCameraController>.Instance.ControlsDisabled = false;
		
		deathStateManager = new PlayerDeathStateManager ( this );

		FXObject deathFx = FXObject.Create ( "EnemyHit", "BloodPool" );
		mDeathPool = new SimpleFXManager ( deathFx, gameObject, 1 );
		
		// Load Crit mode PlayerLevel from designer variables.
		SingletonSpawningMonoBehaviour<DesignerVariables>.Instance.TryGetVariable<int>("GunDesignerVariables", "CritModePlayerLevel", out miCritModeEnableLevel, 2, false);
		
		// Registered last, after the gun, critical system and death manager exist, since the
		// overridden handlers use them.
		RegisterEvents();
	}
	
	private void InitializeShaderEvents()
	{
	}
	
	/// <summary>
	/// Calls made while criticalSystem is still null are ignored.
	/// </summary>
	public void SetCriticalTimeDuration(float fTimeLength)
	{
		if (criticalSystem == null)
		{
			return;
		}
		
		criticalSystem.SetCriticalTimeDuration(fTimeLength);
	}

	/// <summary>
	/// Stops the crit loop directly, since CriticalEnd may not have run, and resets the camera's
	/// local pose to zero and identity.
	/// </summary>
	public override void Shutdown()
	{
		if (mDeathPool != null)
		{
			mDeathPool.Shutdown();
			mDeathPool = null;
		}

		deathStateManager.Shutdown();
		deathStateManager = null;

		SingletonMonoBehaviour<EnvironmentCameraController>.Instance.EnvironmentCamera.transform.localPosition = Vector3.zero;
		SingletonMonoBehaviour<EnvironmentCameraController>.Instance.EnvironmentCamera.transform.localRotation = Quaternion.identity;

		UnregisterEvents();
		
		StopCriticalSoundFx();
		
		if (gun != null)
		{
			gun.DestroyVisuals();
			gun = null;
		}

		SingletonMonoBehaviour<PlayerUIBloodManager>.Instance.Shutdown();
		
		base.Shutdown();
	}

	public override void UpdateLogic()
	{
		if (gun != null)
		{
			// Cleared every frame so the trigger is only held while a finger is down this frame
			// and shooting is enabled; touches on the pause button never fire.
			gun.TriggerPulled = false;
			if (ShootingEnabled)
			{
				FingerInfo finger = SingletonMonoBehaviour<InputManager>.Instance.GetFingerInfo();
				gun.TriggerPulled = finger != null && finger.IsFingerDown
					&& (!SingletonMonoBehaviour<MobsterShootout.UI.Menu_ShootoutController>.Exists
					     || !SingletonMonoBehaviour<MobsterShootout.UI.Menu_ShootoutController>.Instance.IsPointOnPauseButton(finger.CursorPosition));
			}
			gun.UpdateLogic();
		}
		
		criticalSystem.CHEAT_CRIT = PlayerCharacter.CHEAT_CRIT;
		
		criticalSystem.UpdateLogic();
		
		// procedural shader update
		
		if( criticalSystem.CriticalActive )
		{
			// Maps remaining crit time onto the glow window: start 2, end 6, 4 seconds left gives
			// (4-2)/4 = 0.5; 1 second left clamps to 0, 7 to 1.
			float lineLength = gun.VisualsDataRecord().GlowPeriodEnd - gun.VisualsDataRecord().GlowPeriodStart;
			float crit = criticalSystem.TimeLeft - gun.VisualsDataRecord().GlowPeriodStart;
			float normalizedValue = Mathf.Clamp01 ( crit / lineLength );
			gunGlowEvent.SetPeriodLengthInterplant ( normalizedValue );
		}

		// Regen timers only advance while alive, so they freeze after death.
		if (IsAlive())
		{
			regenKeys.Clear();
			regenKeys.AddRange(regenModifiers.Keys);

			foreach (ModifierValues modifierValues in regenKeys)
			{
				// When a timer expires it is reloaded to ValueA rather than carrying the
				// overshoot, so each modifier heals at most once per frame even after a long
				// frame.
				regenModifiers[modifierValues] -= Time.deltaTime;
				if (regenModifiers[modifierValues] <= 0.0f)
				{
					regenModifiers[modifierValues] = modifierValues.ValueA;
					HealthModificationContext healthContext = new HealthModificationContext();
					// Negative damage heals: ValueB 0.05 with max health 200 gives
					// FullDamageAmount -10, which is +10 health after SetHealth's clamp.
					healthContext.FullDamageAmount = -modifierValues.ValueB*GetMaxHealth();
					ModifyHealth(healthContext);

					if (SingletonMonoBehaviour<MobsterShootout.UI.Menu_ShootoutController>.Exists) {
						// Assume less than 1.5 seconds is a "continuous" type regen
						if (modifierValues.ValueA < 1.5f) {
							SingletonMonoBehaviour<MobsterShootout.UI.Menu_ShootoutController>.Instance.PlayHealthRegenContinuousFX();
						} else {
							SingletonMonoBehaviour<MobsterShootout.UI.Menu_ShootoutController>.Instance.PlayHealthRegenChunkFX();
						}
					}
				}
			}
		}

		if ( deathStateManager != null )
			deathStateManager.UpdateLogic();
	}

	#endregion

	#region Weapon Management
	public override Gun GetPrimaryWeapon()
	{
		return gun;
	}
	#endregion

	#region Damage logic

	protected override void SetHealth(float health, HealthModificationContext healthContext = null)
	{
		// Returns before any broadcast, so under god mode heals, damage and the Initialize call
		// send no health event.
		if (CHEAT_GOD)
		{
			return;
		}
		
		float oldHealth = GetHealth();
		float clampHealth = 0.0f;
		if (CHEAT_BUDDAH)
		{
			clampHealth = Mathf.Max(health, 1.0f);
		}
		else
		{
			clampHealth = Mathf.Max(health, 0.0f);
		}
		
		float fFloor = 0.0f;
		// MinPlayerHealth is used as a fraction of max: 0.25 with max 200 keeps health at 50 or
		// more during the tutorial.
		if (SingletonSpawningMonoBehaviour<TutorialManager>.Instance.Active)
		{
			fFloor = SingletonSpawningMonoBehaviour<TutorialManager>.Instance.MinPlayerHealth;
		}

		// Final clamp between max times floor and max; with max 100 and floor 0, 130 becomes 100
		// and -20 becomes 0, or 1 under CHEAT_BUDDAH.
		mHealth = Mathf.Clamp(clampHealth, mMaxHealth * fFloor, mMaxHealth);
		// Old minus new, so damage gives a positive delta and healing a negative one; a change
		// fully absorbed by the clamp still broadcasts with delta 0.
		float fDelta = oldHealth - GetHealth();

		CharacterHealthModificationEvent healthModEvent = new CharacterHealthModificationEvent(Character.Type.Player, GetHealth(), fDelta, mMaxHealth);
		object causeObject = null;
		if (healthContext != null)
		{
			causeObject = healthContext.CauseObject;
		}
		// The event's sender is the context's cause object, or null when no context is given.
		SingletonMonoBehaviour<GameEventBroker>.Instance.OnEvent(causeObject, healthModEvent);
	}

	// Use the HealthModificationContext if you want to trigger stuff like screen effects, 
	// sounds, camera rumble, etc
	protected override void ModifyHealth(HealthModificationContext healthContext)
	{
		// FullDamageAmount counts as damage, so it is negated: 25 damage on 100 health requests
		// 75. A null context requests the current health, which still broadcasts.
		float fDelta = 0.0f;
		if (healthContext != null)
		{
			fDelta = -healthContext.FullDamageAmount;
		}
		
		float fOldHealth = GetHealth();
		float newHealth = fOldHealth + fDelta;

		SetHealth(newHealth, healthContext);
	}

	protected override void ProcessDamage(HealthModificationContext healthContext)
	{
		// Damage on a dead player is ignored, so the death sequence starts on the hit that brings
		// health to zero.
		if (!IsAlive())
		{
			return;
		}

		ModifyHealth(healthContext);
		if (!IsAlive())
		{
			deathStateManager.StartDeathSequence();
		}
	}
	#endregion


	#region modifier management
	public void ChangeGun(CombatItemData gunItem)
	{
		if (gun != null)
		{
			// Only the old visuals are destroyed before the replacement gun is created.
			gun.DestroyVisuals();
		}

		if (!gunItem.IsEquipped)
		{
			Debug.LogWarning("Setting the PlayerGun to a gun that is not actually equipped may result in weird gun stat behavior.  You should equip this gun before doing whatever you just did!");
		}

		// Stats are rebuilt from the saved equipment rather than from gunItem, which is why the
		// warning above matters when gunItem isn't equipped.
		SaveData.Instance.playerSave.PlayerStats.BuildStatsFromItemList(SaveData.Instance.playerSave.GetAllEquippedItems());

		gun = PlayerGun.Create(gunItem, SaveData.Instance.playerSave.PlayerStats.GunStats);
		
		gun.CreateVisuals();
		gun.InitializeStateMachine();

		SetupGunGlowEvent();
	}

	// The crit mode glow of the current gun's model.
	private void SetupGunGlowEvent()
	{
		// Takes the fade and scale endpoints, fade time and glow window from the gun's visuals
		// record. CriticalStart and CriticalEnd enable and disable the event, and UpdateLogic
		// drives its interpolant.
		gunGlowEvent = new GunGlowEvent(gun.GunModel(), "_GlowFade", "_GlowScale", gun.VisualsDataRecord().GlowT0FadeValue, gun.VisualsDataRecord().GlowTHalfFadeValue, gun.VisualsDataRecord().GlowT0ScaleValue, gun.VisualsDataRecord().GlowTHalfScaleValue, gun.VisualsDataRecord().GlowFadeInOutTime, gun.VisualsDataRecord().GlowPeriodStart, gun.VisualsDataRecord().GlowPeriodEnd);
		ProceduralShaderManager.PostShaderEvent(gunGlowEvent);
	}

	public PlayerGun GetGun()
	{
		return gun;
	}

	public List<CombatItemData> GetArmorDataList() 
	{
		return SaveData.Instance.playerSave.GetAllEquippedArmor();
	}
	#endregion

	#region Crit mode logic
	protected void CriticalStart()
	{
		gun.CriticalActive = true;
		gunGlowEvent.Enable();
		gun.EnableCritFx(true);
		gun.SoundThemePlayer().PlaySoundEvent("Crit_On");
		SingletonMonoBehaviour<ComicStripManager>.Instance.Spawn("Shootout", "OnEnterCritMode");

		// Starts the loop only when none is playing, so repeated start events don't stack loops;
		// StopCriticalSoundFx clears the handle.
		if (critSoundLoop == null)
		{
			critSoundLoop = gun.SoundThemePlayer().PlaySoundEvent("Crit_Loop");
		}
	}
	// End Crit Action:
	// Cue's off the critical look, effects, and modifier bonus for the player
	protected void CriticalEnd()
	{
		gun.CriticalActive = false;
		gunGlowEvent.Disable();
		gun.EnableCritFx(false);
		StopCriticalSoundFx();
	}

	protected void StopCriticalSoundFx()
	{
		if (critSoundLoop != null)
		{
			critSoundLoop.Stop();
			critSoundLoop = null;
		}
	}
	#endregion

	#region game event handling
	protected override void OnReactToHitEvent(object sender, GameEventData eData)
	{
		ReactToHitEvent hitEvent = (ReactToHitEvent)eData;
		// Only hits aimed at the "player" target string are handled.
		if (hitEvent.SpecificObjectToAffect != "player")
		{
			return;
		}
		// Hits arriving once health is zero are dropped.
		if (GetHealth() > 0)
		{
			HealthModificationContext healthContext = new HealthModificationContext();
			healthContext.BaseDamageAmount = hitEvent.Projectile.Damage;
			healthContext.FullDamageAmount = hitEvent.Projectile.Damage;
			healthContext.CameraShakeIntensity = hitEvent.Projectile.DamageShakeIntensity;
			healthContext.CameraShakeDurationInSeconds = hitEvent.Projectile.DamageShakeSeconds;
			healthContext.DamageType = hitEvent.Projectile.DamageType;
			healthContext.Region = TargetCollision.getCollisionRegion( TargetCollision.CollisionType.Player, hitEvent.HitRegion );

			if ( healthContext.Region != null )
			{
				// A single roll decides protection: head hits test HeadshotProtection, other
				// regions BodyshotProtection. For example, ValueA 0.2 blocks about one hit in
				// five. Hits with no region skip this check.
				float rnd = UnityEngine.Random.value;
				if ( healthContext.Region.name == AvatarAnimationEnum.head_col && rnd < ( SaveData.Instance.playerSave.PlayerStats.ModifierManager.GetStackingModifierValues ( SpecialModifierNamesEnum.HeadshotProtection ).ValueA ) )
					return;
				else if ( healthContext.Region.name != AvatarAnimationEnum.head_col && rnd < ( SaveData.Instance.playerSave.PlayerStats.ModifierManager.GetStackingModifierValues ( SpecialModifierNamesEnum.BodyshotProtection ).ValueA ) )
					return;
			}
			// Critical rounds get a second, independent roll against CritProtection.
			if ( hitEvent.Projectile.RoundData.Critical )
			{
				// critical shot
				float rnd = UnityEngine.Random.value;
				if ( rnd < ( SaveData.Instance.playerSave.PlayerStats.ModifierManager.GetStackingModifierValues ( SpecialModifierNamesEnum.CritProtection ).ValueA ) )
					return;
			}

			// Nothing is applied here: the event is rebroadcast with the projectile as sender, and
			// OnCharacterDamageEvent applies it.
			SingletonMonoBehaviour<GameEventBroker>.Instance.OnEvent(hitEvent.Projectile, new CharacterDamageEvent(Character.Type.Player, healthContext));
		}
	}

	protected override void OnSplashDamageEvent(object sender, GameEventData eData)
	{
		SplashDamageEventData splashDamageEvent = (SplashDamageEventData)eData;
		if (splashDamageEvent.ExcludePlayer) { return; }
		
		// Splash strength is measured at the player spawn point's position.
		float damage = splashDamageEvent.GetDamageOnObject ( SingletonMonoBehaviour<EnvironmentRoot>.Instance.PlayerSpawnPoint.GetPosition() );
		HealthModificationContext healthContext = new HealthModificationContext();
		healthContext.BaseDamageAmount = damage;
		healthContext.FullDamageAmount = damage;
		healthContext.CameraShakeIntensity = splashDamageEvent.DamageShakeIntensity;
		healthContext.CameraShakeDurationInSeconds = splashDamageEvent.DamageShakeSeconds;
		// This type name turns into SplashDamageResistance in the resistance lookup.
		healthContext.DamageType = "SplashDamage";
		
		// Don't spawn a CharacterDamageEvent if the player is undamaged!
		if (healthContext.BaseDamageAmount == 0 )
			return;
		
		SingletonMonoBehaviour<GameEventBroker>.Instance.OnEvent(sender, new CharacterDamageEvent(Character.Type.Player, healthContext));
	}
	
	protected override void OnCharacterDamageEvent(object sender, GameEventData eData)
	{
		CharacterDamageEvent characterDamageEvent = (CharacterDamageEvent)eData;
		
		// make sure this event is meant for the player
		if (characterDamageEvent.Character != Character.Type.Player)
		{
			return;
		}
		// Calculate damage
		StringBuilder sb = new StringBuilder();
		// Starts from BaseDamageAmount, so any FullDamageAmount already in the context is
		// overwritten below.
		float fDamage = characterDamageEvent.HealthModContext.BaseDamageAmount;
		sb.AppendLine("Player taking damage:");
		sb.AppendLine("Damage: " + fDamage.ToString() + "Base");
		if (characterDamageEvent.HealthModContext.Region != null)
		{
			fDamage *= characterDamageEvent.HealthModContext.Region.damageMultiplier;
		}
		sb.AppendLine("Damage: " + fDamage.ToString() + "after hit region multiplier");
		
		// Resistance is found by name, DamageType plus "Resistance". If no enum member has that
		// name, Enum.Parse throws ArgumentException, a warning is logged and the damage stays
		// unreduced.
		string resistanceName = string.Format("{0}Resistance", characterDamageEvent.HealthModContext.DamageType);
		try 
		{
			SpecialModifierNamesEnum resistance = (SpecialModifierNamesEnum)Enum.Parse(typeof(SpecialModifierNamesEnum), resistanceName);
			float fResistance = SaveData.Instance.playerSave.PlayerStats.ModifierManager.GetStackingModifierValues(resistance).ValueA;
			if (fResistance > 0.0f)
			{
				// Resistance is a fraction: 40 damage with 0.25 resistance leaves 30; zero or
				// negative resistance is skipped.
				fDamage -= fDamage*fResistance;
				sb.AppendLine("Damage: " + fDamage.ToString() + " after resistance modifier (" + characterDamageEvent.HealthModContext.DamageType + " " + fResistance.ToString() + ")");
			}
		} 
		catch (ArgumentException)
		{
			Debug.LogWarning(string.Format("Unable to parse SpecialModifierNamesEnum for resistance modifier '{0}'.", resistanceName));
		} 
		catch (Exception ex)
		{
			Debug.LogError(string.Format("Exception occurred trying to process resistance modifiers." + 
										 "\nException:{0}" +
			                             "\n\nStack Trace:{1}", ex.Message, ex.StackTrace));
		}
		
		characterDamageEvent.HealthModContext.FullDamageAmount = fDamage;
		ProcessDamage(characterDamageEvent.HealthModContext);

		// Only survivors flinch. The shake runs when the roll is at least ChanceIgnoreFlinch, so
		// 0.3 skips it about 30% of the time.
		if ( IsAlive() )
		{
			// Prevent flinch shake if needed.
			float fIgnoreFlinchChance = SaveData.Instance.playerSave.PlayerStats.ModifierManager.GetStackingModifierValues ( SpecialModifierNamesEnum.ChanceIgnoreFlinch ).ValueA;
			float fRndIgnoreFlinch = UnityEngine.Random.value;
			if (fRndIgnoreFlinch >= fIgnoreFlinchChance )
			{
				float fShakeIntensity = characterDamageEvent.HealthModContext.CameraShakeIntensity;
				float fShakeDuration = characterDamageEvent.HealthModContext.CameraShakeDurationInSeconds;
				sb.AppendLine("Shake: intensity: " + fShakeIntensity.ToString() + " duration: " + fShakeDuration.ToString() + "Base");
				if (characterDamageEvent.HealthModContext.Region != null)
				{
					fShakeIntensity = fShakeIntensity*characterDamageEvent.HealthModContext.Region.shakeMultiplier;
				}
				sb.AppendLine("Shake: intensity: " + fShakeIntensity.ToString() + " duration: " + fShakeDuration.ToString() + " After region multiplier");
				
				// modify damage based on modifiers
				// Flinch reduction
				float fFlinchReduction = SaveData.Instance.playerSave.PlayerStats.ModifierManager.GetStackingModifierValues ( SpecialModifierNamesEnum.FlinchReduction ).ValueA;
				if (fFlinchReduction > 0.0f)
				{
					// Intensity is reduced by subtraction and floored at zero: 1.5 minus 0.5 gives
					// 1.0.
					fShakeIntensity = Mathf.Max(fShakeIntensity - fFlinchReduction, 0.0f);
				}
				float fFlinchTime = SaveData.Instance.playerSave.PlayerStats.ModifierManager.GetStackingModifierValues ( SpecialModifierNamesEnum.FlinchReduction ).ValueB;
				if ( fFlinchTime > 0.0f )
				{
					// Duration is cut by the FlinchReduction modifier's ValueB fraction: 2 seconds
					// with 0.25 becomes 1.5.
					fShakeDuration -= fShakeDuration * fFlinchTime ;
				}
				sb.AppendLine("Shake: intensity: " + fShakeIntensity.ToString() + " duration: " + fShakeDuration.ToString() + " After modifiers");
				
				SingletonMonoBehaviour<CameraShaker>.Instance.StartShake ( fShakeIntensity, fShakeDuration );
			}
		}
	}
	
	protected override void OnWeaponFeatureEnableEvent(object sender, GameEventData eData) 
	{
		WeaponEnablerEvent wepEvent = (WeaponEnablerEvent)eData;
		
		if (wepEvent.Character == Character.Type.Player) 
		{
			switch (wepEvent.Feature)
			{
			case WeaponEnablerEvent.WeaponFeature.Shooting:
				ShootingEnabled = wepEvent.FeatureEnabled;
				break;
			case WeaponEnablerEvent.WeaponFeature.Reloading:
				if (gun != null)
				{
					gun.ReloadingEnabled = wepEvent.FeatureEnabled;
				}
				break;
			}
		}
	}
	
	protected override void OnIntroAnimationEvent(object sender, GameEventData eData)
	{
		// While the tutorial controls shooting, the intro ending leaves ShootingEnabled untouched.
		if (SingletonSpawningMonoBehaviour<TutorialManager>.Instance.IsControllingPlayerShooting)
		{
			return;
		}
		
		IntroAnimationEvent introAnimationEvent = (IntroAnimationEvent)eData;
		if (introAnimationEvent.EventTypeName == IntroAnimationEvent.EventType.OnEnd) 
		{
			ShootingEnabled = true;
		}
	}
	
	protected override void OnCharacterCriticalEvent(object sender, GameEventData eData)
	{
		CharacterCriticalEvent genericCriticalEvent = (CharacterCriticalEvent)eData;
		if (genericCriticalEvent.Character != Character.Type.Player)
		{
			return;
		}
		
		// Check player level first:  For balance reasons, crit mode should not start until the player has unlocked it, rewarded by player level.
		int iPlayerLevel = SaveData.Instance.playerSave.PlayerLevel.Level;
		if (iPlayerLevel < miCritModeEnableLevel)
		{
			return;
		}
		
		// Below the unlock level both start and end events are ignored; at or above it they toggle
		// crit visuals and sound.
		if (genericCriticalEvent.Active)
		{
			CriticalStart();
		}
		else
		{
			CriticalEnd();
		}
	}

	protected override void OnCharacterHealthModificationEvent(object sender, GameEventData eData)
	{
		// The base handling runs first, then life steal is added.
		base.OnCharacterHealthModificationEvent(sender, eData);

		CharacterHealthModificationEvent healthModEvent = (CharacterHealthModificationEvent)eData;
		if (healthModEvent.Character == Character.Type.AI)
		{
			// Heals by a fraction of an AI's positive health delta; an AI delta of 50 with
			// LifeSteal 0.1 heals the player 5.
			float lifeSteal = SaveData.Instance.playerSave.PlayerStats.ModifierManager.GetStackingModifierValues(SpecialModifierNamesEnum.LifeSteal).ValueA;
			if (lifeSteal > 0 && healthModEvent.DeltaHealth > 0.0f && IsAlive())
			{
				float fDelta = healthModEvent.DeltaHealth * lifeSteal;

				HealthModificationContext healthContext = new HealthModificationContext();
				healthContext.FullDamageAmount = -fDelta;
				ModifyHealth(healthContext);
			}
		}
	}

	protected override void OnCharacterDeathEvent(object sender, GameEventData eData)
	{
		CharacterDeathStateEvent deathEvent = (CharacterDeathStateEvent)eData;
		if (deathEvent.Character != Character.Type.Player)
		{
			return;
		}

		// Only the Begin state spawns the blood pool.
		if (deathEvent.mState != CharacterDeathStateEvent.DeathState.Begin)
		{
			return;
		}

		Camera environmentCamera = SingletonMonoBehaviour<EnvironmentCameraController>.Instance.EnvironmentCamera;
		Vector3 camPos = environmentCamera.transform.position;

		Vector3 forward = Vector3.down;
		Vector3 right = Vector3.right;
		// The offset is in world axes: 1.1 units below and 0.4 right of the camera, whichever way
		// the camera faces.
		Vector3 pos = camPos + (forward*1.1f + right*0.4f);

		SpawnFxParams fxParams = new SpawnFxParams();
		fxParams.Position = pos;
		mDeathPool.Spawn(fxParams);
	}

	protected override void OnPauseShootoutEvent(object sender, GameEventData eData)
	{
		OnPauseShootoutEventData pauseData = (OnPauseShootoutEventData)eData;
		// Pausing mutes the crit loop instead of stopping it, so the same clip continues on
		// unpause.
		if (pauseData.Paused)
		{
			if (critSoundLoop != null)
			{
				critSoundLoop.Mute = true;
			}
		}
		else
		{
			if (critSoundLoop != null)
			{
				critSoundLoop.Mute = false;
			}
		}
	}

	#endregion
}
