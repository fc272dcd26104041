/*
 * Gives one AI character a blackboard whose keys are all seeded in the constructor, so later Get
 * calls on them find an entry instead of missing the dictionary. Typed accessors wrap the
 * string-keyed store, and hit state and the move flag are kept as ints, the kind the conditional
 * nodes can compare. The heavy-round accuracy modifier builds up through additions and is cleared
 * each time it is read.
 */
using System;
using UnityEngine;

// AICharacterBlackBoard:
// This holds persistent AI-character State like health, items, and
// anything else we feel like persisting.
public class AICharacterBlackBoard : BlackBoard
{
    public const string PROP_AiCharacter	= 	"aicharacter";
	public const string PROP_Health			= 	"health";
	public const string PROP_Player			= 	"player";
	public const string PROP_HitState		= 	"hitstate";
    public const string PROP_HitRegon	    = 	"hitregion";
    public const string PROP_CanMove        = 	"canmove";
    public const string PROP_Reloading      = 	"reloading";
    public const string PROP_Shooting       = 	"shooting";
    public const string PROP_AmmoCount      = 	"ammocount";
    public const string PROP_HeavyRoundAccuracyModifier = "heavyaccuracymodifier";
	public const string PROP_PlayingFancyIntroAnimation	= 	"playingfancyintroanimation";	
	
    public enum HitState
    {
        None,
        OnHit,
        OnProcessHit
    }
    
    public AICharacterBlackBoard(AICharacter aiCharacter)
        : base()
    {
		
        Set<AICharacter>(PROP_AiCharacter, aiCharacter);
		// Health is stored as a float, so readers must use Get<float>; unboxing it as another type
		// throws.
		Set<float>( PROP_Health , 100 );
        Set<CollisionRegionSchema>( PROP_HitRegon , null );
		
        SetHitState( HitState.None );
        EnableMoving( true );
        Set<int>( PROP_Reloading, 0);
        Set<int>( PROP_Shooting, 0);
        Set<int>(PROP_AmmoCount, 0);
        Set<float>( PROP_HeavyRoundAccuracyModifier, 0.0f );
		Set<int>(PROP_PlayingFancyIntroAnimation, 0);
	}

    public void SetHitState(HitState state)
    {
        Set<int>(PROP_HitState, (int)state);
    }

    public HitState GetHitState()
    {
        return (HitState)Get<int>(PROP_HitState);
    }

    public void SetHitRegion(CollisionRegionSchema region)
    {
        Set<CollisionRegionSchema>(PROP_HitRegon, region);
    }

    public CollisionRegionSchema GetHitRegion()
    {
        return Get<CollisionRegionSchema>(PROP_HitRegon);
    }

    public void EnableMoving(bool bEnable)
    {
        // Convert.ToInt32 maps true to 1 and false to 0, which MovingIsEnabled compares against
        // and a conditional node can test as canmove = 1.
        Set(PROP_CanMove, Convert.ToInt32(bEnable));
    }

    public bool MovingIsEnabled()
    {
        return (Get<int>(PROP_CanMove) == 1);
    }
	
	public void AddHeavyRoundAccuracyModifier( float additionalValue )
    {
		float existingAccuracyModifier = Get<float>( PROP_HeavyRoundAccuracyModifier );
        Set<float>( PROP_HeavyRoundAccuracyModifier , existingAccuracyModifier + additionalValue );
    }

    /// <summary>
    /// Reads and clears the modifier: after adding 0.2 and then 0.3, this returns 0.5 and the next
    /// call returns 0.
    /// </summary>
    public float GetHeavyRoundAccuracyModifier() {
        float returnValue = Get<float>(PROP_HeavyRoundAccuracyModifier);
        Set<float>(PROP_HeavyRoundAccuracyModifier, 0.0f);

        return returnValue;
    }
}
