using System;

using UnityEngine;

// This class manages the blood effects to appear on the UI when the player takes damage.
public class PlayerUIBloodManager : SingletonMonoBehaviour<PlayerUIBloodManager>
{
	// Damage blood setup.
	protected SimpleFXManager mHitFxManager;
	protected SimpleFXManager mDeathFxManager;

	// Current # of hits.  Used with miHitsPerFX
	protected int miHitCount = 0;

	// The range that an FX can offset from its base position.
	protected Vector2 mVecXOffsetRange;
	protected Vector2 mVecYOffsetRange;

	protected SpawnFxParams mFxParams;
	
	// One blood hit in the shootout game will create 2 hit UI effects.  Use this value
	// to determine which # hit will spawn a UI effect.
	protected int miHitsPerFX = 1;

	#region Main
	public void Initialize()
	{
		// Create fx managers
		string groupText = "PlayerBlood";
		string fxNameText = "PlayerHit";
		
		// Create hit UI FX

		// Get max hit's in memory.
		int iMaxHitsInMemory = 5;
		// Pool size for hit splatters, 5 unless the designer variable says otherwise.
		SingletonSpawningMonoBehaviour<DesignerVariables>.Instance.TryGetVariable<int> ( groupText, "MaxHitFxInMemory", out iMaxHitsInMemory, 5, false );
		
		// Get scale ranges between designer variable 'BloodMinMaxScale'
		Vector2 vecScaleMinMax = Vector2.one;
		// Min and max splatter scale, 200 to 600 by default.
		SingletonSpawningMonoBehaviour<DesignerVariables>.Instance.TryGetVariable<Vector2> ( groupText, "BloodMinMaxScale", out vecScaleMinMax, new Vector2( 200.0f, 600.0f ), false );
		
		// Get Hit per FX
		SingletonSpawningMonoBehaviour<DesignerVariables>.Instance.TryGetVariable<int>(groupText, "HitsPerFX", out miHitsPerFX, 1, false);
		
		// Get the offset range for all available instantiations.
		SingletonSpawningMonoBehaviour<DesignerVariables>.Instance.TryGetVariable<Vector2> ( groupText, "XOffsetRange", out mVecXOffsetRange, new Vector2( -350.0f, 351.0f ), false );
		SingletonSpawningMonoBehaviour<DesignerVariables>.Instance.TryGetVariable<Vector2> ( groupText, "YOffsetRange", out mVecYOffsetRange, new Vector2( -300.0f, 301.0f ), false );
				
		FXObject hitFx = FXObject.Create ( fxNameText, fxNameText );
		hitFx.RandomRotate = true;
		hitFx.RotationAxis = Vector3.forward;
		hitFx.DynamicallyScale = true;
		hitFx.MinScale = vecScaleMinMax.x;
		hitFx.MaxScale = vecScaleMinMax.y;
		mHitFxManager = new SimpleFXManager ( hitFx, gameObject, iMaxHitsInMemory );
		
		// Create Death UI FX
		FXObject deathFx = FXObject.Create ( fxNameText, "PlayerDeath" );
		deathFx.RandomRotate = true;
		deathFx.RotationAxis = Vector3.forward;
		mDeathFxManager = new SimpleFXManager ( deathFx, gameObject, 1 );
		
		mFxParams = new SpawnFxParams();
		
		SingletonMonoBehaviour<GameEventBroker>.Instance.SubscribeForEvent<CharacterHealthModificationEvent> ( OnPlayerHealthChange );
		SingletonMonoBehaviour<GameEventBroker>.Instance.SubscribeForEvent<ShootoutHUDEventData> ( OnShootoutHUDEvent );
	}

	public void Shutdown()
	{
		// Unsubscribe only when the broker still exists.
		if (SingletonMonoBehaviour<GameEventBroker>.Exists)
		{
			SingletonMonoBehaviour<GameEventBroker>.Instance.UnsubscribeForEvent<CharacterHealthModificationEvent>(OnPlayerHealthChange);
			SingletonMonoBehaviour<GameEventBroker>.Instance.UnsubscribeForEvent<ShootoutHUDEventData>(OnShootoutHUDEvent);
		}

		mHitFxManager.Shutdown();
		mHitFxManager = null;

		mDeathFxManager.Shutdown();
		mDeathFxManager = null;
	}
	#endregion

	#region CallBacks
	protected void OnPlayerHealthChange(object sender, GameEventData eData)
	{
		CharacterHealthModificationEvent hitDeathInfo = (CharacterHealthModificationEvent)eData;
		if ( hitDeathInfo.Character != Character.Type.Player  )
			return;
		// Healing never shows blood; a drop to 0 or below shows the death splash instead.
		if ( hitDeathInfo.GainedHealth )
			return;

		if ( hitDeathInfo.NewHealth > 0.0f )
		{
			SpawnHitFx();
		} else {

			SpawnDeathFx();
		}
	}
	#endregion

	#region Routines
	protected void SpawnHitFx()
	{
		// Counts every hit, even without a manager; e.g. HitsPerFX 2 spawns on every second hit,
		// and 1 or less spawns on every hit.
		miHitCount++;
		if (miHitCount < miHitsPerFX)
		{
			return;
		}
		
		miHitCount = 0;

		if (mHitFxManager == null)
		{
			return;
		}

		// Find a start location for the slash
		float xOffset = UnityEngine.Random.Range ( mVecXOffsetRange.x, mVecXOffsetRange.y );
		float yOffset = UnityEngine.Random.Range ( mVecYOffsetRange.x, mVecYOffsetRange.y );

		Vector3 startPos = gameObject.transform.position + new Vector3 ( xOffset, yOffset, 0.0f );

		// Shared params are reset so fields from an earlier spawn do not carry over.
		SpawnFxParams.Reset(mFxParams);
		mFxParams.Position = startPos;
		mHitFxManager.Spawn(mFxParams);
	}
	protected void SpawnDeathFx()
	{
		Vector3 position = gameObject.transform.position;

		SpawnFxParams.Reset(mFxParams);
		mFxParams.Position = position;
		mDeathFxManager.Spawn(mFxParams);
	}
	#endregion
	
	#region event callbacks
	protected void OnShootoutHUDEvent(object sender, GameEventData eData)
	{
		ShootoutHUDEventData hudData = (ShootoutHUDEventData)eData;
		// Either the BloodEffect or the AmmoIred bit in the mask toggles this object, and
		// deactivating it hides the splatters.
		if ( ( hudData.miUIComponents & (int)ShootoutHUDEventData.HUDComponents.BloodEffect ) != 0 
			|| ( hudData.miUIComponents & (int)ShootoutHUDEventData.HUDComponents.AmmoIred ) != 0 )
			gameObject.SetActive ( hudData.EnableHUD );
	}
	#endregion
}
