/*
 * Combines a character's health values with virtual hooks that subclasses fill in. IsAlive and
 * GetHealthPercent both go through the virtual GetHealth and GetMaxHealth, so an override changes
 * them too. RegisterEvents lets the optional critical system subscribe first, then attaches nine
 * handlers to the global game event broker, and UnregisterEvents detaches the same set to balance
 * it. Every health-changing method and event handler is empty here, so all behaviour comes from
 * subclasses.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// \brief
/// Contains all the logic to actually define a character including stats, needs, vitals, etc
/// Should never be shown on screen.  Everything needed to visualize or represent the character should go into a subclass of CharacterPawn housed under the Character object.
/// Should never hold the actually rendered avatar object because Character's should be fire and forget.
public class Character : MonoBehaviour
{
	/// <summary>
	/// COUNT follows the real values, so it equals their number (2); CriticalSystem uses it as its
	/// default when no character type is given.
	/// </summary>
	public enum Type
	{
		Player = 0,
		AI,
		COUNT,
	}

	protected CriticalSystem criticalSystem;
	protected float mHealth;
    protected float mMaxHealth;
    protected Dictionary<string, Action<object, GameEventData >> mEvents = null;

	public virtual void Initialize()
	{
	}	
	
	/// <summary>
	/// The test is strictly greater than zero, so a character with exactly 0 health counts as dead.
	/// </summary>
	public bool IsAlive()
	{
		return GetHealth() > 0;
	}

	public virtual float GetHealth()
	{
		return mHealth;
	}

	public virtual float GetMaxHealth()
	{
		return mMaxHealth;
	}

	/// <summary>
	/// A base character has no weapon, so callers must handle null unless a subclass overrides
	/// this.
	/// </summary>
	public virtual Gun GetPrimaryWeapon()
	{
		return null;
	}

	/// <summary>
	/// The result is a fraction from 0 to 1, not a percentage: 30 health of 120 gives 0.25. A max
	/// health of zero or less returns 0 instead of dividing by zero.
	/// </summary>
	public virtual float GetHealthPercent()
	{
		float percent = 0.0f;

		if ( GetMaxHealth() > 0 )
		{
			percent = GetHealth() / GetMaxHealth();
		}
		
		return percent;
	}
	
	/// <summary>
	/// Empty in the base class, so mHealth keeps its default of 0 unless a subclass sets it, and
	/// IsAlive returns false until then.
	/// </summary>
	protected virtual void SetHealth( float health, HealthModificationContext healthContext = null )
	{
	}

	protected virtual void ModifyHealth( HealthModificationContext healthContext )
	{
	}

	protected virtual void ProcessDamage( HealthModificationContext healthContext )
	{
	}

	public virtual void UpdateLogic()
	{
	}

	public virtual void Shutdown()
	{
	}

	/// <summary>
	/// criticalSystem stays null unless a subclass assigns it, so the check lets characters run
	/// without critical hits. Each handler below is subscribed to its own event type.
	/// </summary>
	public virtual void RegisterEvents()
	{
		if(criticalSystem != null)
		{
			criticalSystem.RegisterEvents();
		}

		SingletonMonoBehaviour<GameEventBroker>.Instance.SubscribeForEvent<ReactToHitEvent>(OnReactToHitEvent);
		SingletonMonoBehaviour<GameEventBroker>.Instance.SubscribeForEvent<SplashDamageEventData>(OnSplashDamageEvent);
		SingletonMonoBehaviour<GameEventBroker>.Instance.SubscribeForEvent<CharacterDamageEvent>(OnCharacterDamageEvent);
		SingletonMonoBehaviour<GameEventBroker>.Instance.SubscribeForEvent<WeaponEnablerEvent>(OnWeaponFeatureEnableEvent);
		SingletonMonoBehaviour<GameEventBroker>.Instance.SubscribeForEvent<CharacterHealthModificationEvent>(OnCharacterHealthModificationEvent);
		SingletonMonoBehaviour<GameEventBroker>.Instance.SubscribeForEvent<IntroAnimationEvent>(OnIntroAnimationEvent);
		SingletonMonoBehaviour<GameEventBroker>.Instance.SubscribeForEvent<CharacterCriticalEvent>(OnCharacterCriticalEvent);
		SingletonMonoBehaviour<GameEventBroker>.Instance.SubscribeForEvent<CharacterDeathStateEvent>(OnCharacterDeathEvent);
		SingletonMonoBehaviour<GameEventBroker>.Instance.SubscribeForEvent<OnPauseShootoutEventData>(OnPauseShootoutEvent);
	}

	public virtual void UnregisterEvents()
	{
		if(criticalSystem != null)
		{
			criticalSystem.UnregisterEvents();
		}

		// Skips unsubscribing when the broker no longer exists, for example during teardown.
		if ( SingletonMonoBehaviour<GameEventBroker>.Exists )
		{
			SingletonMonoBehaviour<GameEventBroker>.Instance.UnsubscribeForEvent<ReactToHitEvent>(OnReactToHitEvent);
			SingletonMonoBehaviour<GameEventBroker>.Instance.UnsubscribeForEvent<SplashDamageEventData>(OnSplashDamageEvent);
			SingletonMonoBehaviour<GameEventBroker>.Instance.UnsubscribeForEvent<CharacterDamageEvent>(OnCharacterDamageEvent);
			SingletonMonoBehaviour<GameEventBroker>.Instance.UnsubscribeForEvent<WeaponEnablerEvent>(OnWeaponFeatureEnableEvent);
			SingletonMonoBehaviour<GameEventBroker>.Instance.UnsubscribeForEvent<CharacterHealthModificationEvent>(OnCharacterHealthModificationEvent);
			SingletonMonoBehaviour<GameEventBroker>.Instance.UnsubscribeForEvent<IntroAnimationEvent>(OnIntroAnimationEvent);
			SingletonMonoBehaviour<GameEventBroker>.Instance.UnsubscribeForEvent<CharacterCriticalEvent>(OnCharacterCriticalEvent);
			SingletonMonoBehaviour<GameEventBroker>.Instance.UnsubscribeForEvent<CharacterDeathStateEvent>(OnCharacterDeathEvent);
			SingletonMonoBehaviour<GameEventBroker>.Instance.UnsubscribeForEvent<OnPauseShootoutEventData>(OnPauseShootoutEvent);
		}
	}
	
    /// <summary>
    /// The broker calls these hooks for the events subscribed above, and the base versions ignore
    /// the event. An override must cast eData to the event type it was registered for.
    /// </summary>
    protected virtual void OnReactToHitEvent( object sender, GameEventData eData )
	{
	}	
	
	protected virtual void OnSplashDamageEvent( object sender, GameEventData eData )
	{
	}
	
	protected virtual void OnCharacterDamageEvent( object sender, GameEventData eData  )
	{
	}
	
	protected virtual void OnWeaponFeatureEnableEvent( object sender, GameEventData eData  )
	{
	}

	protected virtual void OnCharacterHealthModificationEvent( object sender, GameEventData eData  )
	{
	}

	protected virtual void OnIntroAnimationEvent( object sender, GameEventData eData  )
	{
	}

	protected virtual void OnCharacterCriticalEvent( object sender, GameEventData eData  )
	{

	}

	protected virtual void OnCharacterDeathEvent(object sender, GameEventData eData  )
	{
		
	}

	protected virtual void OnPauseShootoutEvent( object sender, GameEventData eData  )
	{
		
	}
}
