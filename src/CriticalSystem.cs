using UnityEngine;

/// <summary>
/// Critical mode is active while criticalTimer is above zero. Entry is rolled per projectile hit,
/// with a chance that grows with recently queued damage.
/// </summary>
public class CriticalSystem 
{
	//DEBUG ONLY
	private bool cheat_crit = false;
	public bool CHEAT_CRIT
	{
		get { return cheat_crit; }
		set
		{
			// Switching the cheat off leaves a tiny positive timer. The next UpdateLogic then runs
			// the normal expiry, clearing the queue and sending the end event.
			if(cheat_crit != value && value == false)
			{
				criticalTimer = 0.0000001f;
			}
			cheat_crit = value;
		}
	}

	private float criticalTimer = 0f;
	private bool critActive = false;

	private float criticalDuration;

	//Loaded from designers variables
	private float baseCritChance;
	private float maxCritChance;
	
	private float damageQueueTime;
	private float damagePerCritChancePercentage;

	private Character.Type characterType = Character.Type.COUNT;

	private TimerQueue<float> RecentDamageQueue;


	/// <summary>
	/// Damage per crit percent comes from the crit table keyed by the gun rarity as text. The
	/// chance and duration bonuses always come from the player save's modifiers, whatever charType
	/// is.
	/// </summary>
	public CriticalSystem(Character.Type charType, float gunRarity)
	{
		characterType = charType;

		//Load
		var damageRecord = DataBundleRuntime.Instance.InitializeRecord<GunCriticalDamageSchema>("CritDamageTable", gunRarity.ToString());
		damagePerCritChancePercentage = damageRecord.Damage;


		SingletonSpawningMonoBehaviour<DesignerVariables>.Instance.TryGetVariable<float>("GunDesignerVariables", 
			                                                                             "CritMaxPercentChance", 
			                                                                             out maxCritChance);
		
		SingletonSpawningMonoBehaviour<DesignerVariables>.Instance.TryGetVariable<float>("GunDesignerVariables", 
			                                                                             "CritDamageQueueTime", 
			                                                                             out damageQueueTime);
		
		SingletonSpawningMonoBehaviour<DesignerVariables>.Instance.TryGetVariable<float>("GunDesignerVariables", 
			                                                                             "CritBasePercentChance", 
			                                                                             out baseCritChance);
		float modBaseCrit = 0f;
		modBaseCrit = SaveData.Instance.playerSave.PlayerStats.ModifierManager.GetStackingModifierValues(SpecialModifierNamesEnum.CriticalHitChance).ValueA;
		baseCritChance += modBaseCrit;
		SingletonSpawningMonoBehaviour<DesignerVariables>.Instance.TryGetVariable<float>("GunDesignerVariables", 
			                                                                             "CritBaseTime", 
			                                                                             out criticalDuration);
		float modCritDuration = 0f;
		modCritDuration = SaveData.Instance.playerSave.PlayerStats.ModifierManager.GetStackingModifierValues(SpecialModifierNamesEnum.CriticalDuration).ValueA;
		criticalDuration += modCritDuration;

		critActive = false;
		
		RecentDamageQueue = new TimerQueue<float>(damageQueueTime);
	}

	public void RegisterEvents()
	{
		SingletonMonoBehaviour<GameEventBroker>.Instance.SubscribeForEvent<CharacterHealthModificationEvent>(OnCharacterHealthModificationEvent);
	}
	
	public void UnregisterEvents()
	{
		if ( SingletonMonoBehaviour<GameEventBroker>.Exists )
		{
			SingletonMonoBehaviour<GameEventBroker>.Instance.UnsubscribeForEvent<CharacterHealthModificationEvent>(OnCharacterHealthModificationEvent);
		}
	}

	public bool CriticalActive
	{
		get { return critActive; }
	}

	public float TimeLeft
	{
		get { return criticalTimer; }
	}

	/// <summary>
	/// Gets the critical chance.
	/// </summary>
	/// <returns>The critical chance.</returns>
	public float GetCriticalChance()
	{
		float totalDamage = 0;

		foreach(float recentDamage in RecentDamageQueue.GetQueuedValues())
		{
			totalDamage += recentDamage;
		}

		//The 0.01F is to convert to the percentage
		float percentage = 0.01f * ((int)totalDamage / damagePerCritChancePercentage);
		// Max chance based on designerVariable, base chance to start
		return baseCritChance + Mathf.Min(maxCritChance, percentage); 
	}

	/// <summary>
	/// This event handler will only take account for damage from the player's weapons.
	/// </summary>
	/// <param name='sender'>
	/// Sender.
	/// </param>
	/// <param name='eData'>
	/// E data.
	/// </param>
	protected void OnCharacterHealthModificationEvent( object sender, GameEventData eData )
	{
		// While the timer runs, hits are neither rolled nor queued.
		if(criticalTimer > 0f)
		{
			return;
		}

		CharacterHealthModificationEvent healthEvent = eData as CharacterHealthModificationEvent;

		//Only count damage that was delt by the player and dealt to the NPC
		if(healthEvent.Character == characterType) { return; }
		if(!(sender is Projectile)) { return; }

		Projectile projectile = sender as Projectile;

		//Get critical chance
		float criticalChance = GetCriticalChance();
		// The chance is split across a shot's projectiles, so a multi-projectile shot is not
		// favoured. For example, 0.12 over 6 projectiles gives 0.02 per hit.
		if(projectile != null)
		{
			//we divide the crit chance by the amount of projectiles shot at a time.
			//Otherwise, it will make the chance more likely to proc
			criticalChance /= projectile.RoundData.ProjectileCount;
		}

		float random = UnityEngine.Random.value;
		if(random < criticalChance)
		{
			criticalTimer = criticalDuration;
		}
			

		// The hit is queued after the roll, so it never raises its own chance.
		RecentDamageQueue.Add(healthEvent.DeltaHealth);
	}
	
	/// <summary>
	/// Setting the timer directly skips the roll. CriticalActive and the start event follow on the
	/// next UpdateLogic.
	/// </summary>
	public void SetCriticalTimeDuration(float fTimeLength)
	{
		criticalTimer = fTimeLength;
	}
	
	public void UpdateLogic()
	{
		// The cheat refills the timer every frame, so expiry never happens while it is on.
		if(CHEAT_CRIT)
		{
			criticalTimer = criticalDuration;
		}


		//Tick method
		if(criticalTimer > 0)
		{
			criticalTimer -= Time.deltaTime;
			
			// On expiry the queue is cleared, so the chance falls back to base. The start event is
			// sent on the first tick after the timer is set, not when the roll succeeds.
			if(criticalTimer <= 0)
			{
				critActive = false;
				criticalTimer = 0f;
				// Clear the recent damage list
				RecentDamageQueue.Clear();
				
				CharacterCriticalEvent charCritEvent = new CharacterCriticalEvent(characterType, false);
				SingletonMonoBehaviour<GameEventBroker>.Instance.OnEvent(this, charCritEvent);
			}
			else if(!critActive)
			{
				critActive = true;
				CharacterCriticalEvent charCritEvent = new CharacterCriticalEvent(characterType, true);
				SingletonMonoBehaviour<GameEventBroker>.Instance.OnEvent(this, charCritEvent);
			}
		}

		//Update the timer queue
		RecentDamageQueue.Update(Time.deltaTime);
	}
	
}
