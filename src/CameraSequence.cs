/*
 * Runs a boss intro or outro camera move along a rail. Initialize disables the camera, takes a
 * rail from RailSet by index or instantiates the rail prefab named in the current AI's data, and
 * subscribes to start and stop events. A start event with a matching type hides the boss KO meter
 * and turns off the environment and gun cameras; UpdateLogic then moves the camera from T to 1
 * along the rail, holds for mfMaxWaitTime while a comic strip shows, and finally restores the HUD
 * and cameras and broadcasts a done event. Shutdown unsubscribes and destroys the instantiated
 * rail.
 */
using System;
using UnityEngine;
#pragma warning disable 219

public class CameraSequence : SceneObject 
{
	////////////////////////////
	// Const Strings and Enums
	////////////////////////////
	public const string RailPath = "ScriptPrefabs/Rails/";
	public const string CameraRailPrefix = "CameraRail_";
	public const string DefaultRailName = "CameraRail_Default";
	
	public enum CameraSequenceType
	{
		BossIntroCamera,
		BossOutroCamera,
	}

	////////////////////////////
	// Public Properties
	////////////////////////////
	public CameraSequenceType		mType;
	public Camera					mCamera;

	public int 						miRailIndex = -1;		// If we want to use a default or specific rail for a camera positioning when we have a pre-placed rail in the scene
	
	public float 					mfTimeToAnimate = 0.4f;
	public float 					mfMaxWaitTime = 3.0f;	// buffers against intro animation mfTimeToAnimate 

	////////////////////////////
	// Private Members
	////////////////////////////
	private bool					mCurrentlyActive = false;
	/// <summary>
	/// Rail parameter, clamped to 0 to 1 before use; Initialize sets it to 0.01.
	/// </summary>
	private float					mfT = 0.01f;
	private Rail					mRail;

	private float 					mfWaitTime;
	/// <summary>
	/// True once T reaches 1; from then on UpdateLogic only counts mfWaitTime up to mfMaxWaitTime.
	/// </summary>
	private bool 					mbStartWaiting;

	/// <summary>
	/// Kept so Shutdown can unload the same shared asset that Initialize loaded.
	/// </summary>
	private string mstrRailAssetPath = string.Empty;
	private GameObject mRailObj;

	////////////////////////////
	// Public Methods Implementation
	////////////////////////////
	public override void Initialize(SceneObjectSet SceneObjectSetOwner)
	{		
		base.Initialize(SceneObjectSetOwner);
		
		mCamera.enabled = false;
		mCurrentlyActive = false;				
		mfT = 0.01f;
		
		mfWaitTime = 0.0f;
		mbStartWaiting = false;
		
		mRailObj = null;
		
		// -1 selects the per-AI prefab rail; any other value picks a rail already held in RailSet.
		if( miRailIndex != -1 )
		{
			mRail = RailSet.Instance.GetRailByIndex( miRailIndex );
		}
		else
		{
			GameObject goLoadedResource = null;
			
			AISchema currentAI = Singleton<CombatContextManager>.Instance.CurrentAIData;				
			// Both failure branches below only log and leave mRail unset. The start handler then
			// ends the sequence at once.
			mstrRailAssetPath = DataBundleRuntime.Instance.GetValue<string>(typeof(AISchema), "AI",  currentAI.AIName, "IntroCameraRailPrefab", true);
			if( !String.IsNullOrEmpty(mstrRailAssetPath) )
			{
				SharedResourceLoader.SharedResource sharedResource = SharedResourceLoader.LoadAsset(mstrRailAssetPath);
				goLoadedResource = sharedResource.Resource as GameObject;

				mRailObj = UnityEngine.Object.Instantiate(goLoadedResource) as GameObject;
				Rail actualRail = mRailObj.GetComponent<Rail>();
				if( actualRail != null )
				{
					// Registering the instantiated rail with RailSet makes it available like a
					// placed rail; mRailObj keeps the instance for Shutdown to destroy.
					RailSet.Instance.AddRail( actualRail );
					mRail = actualRail;
				}
				else
				{
					GameSpecificUtils.LogDesignerError("AI:\"" + currentAI.AIName + "\" path \""+ mstrRailAssetPath +"\" has no rail component on it.", null);
				}
			}
			else
			{
				GameSpecificUtils.LogDesignerError("AI:\"" + currentAI.AIName + "\" path \""+ mstrRailAssetPath +"\" does not exist.  The intro animation can not be played.", null);
    		}
		}

		RegisterEvents();
	}	

	//----------------------------------------------------------------------------------------------------
	protected override void UpdateLogic()
	{
		if ( !mCurrentlyActive )
		{
			return;
		}
		
		mCamera.DoClear();
		
		if( mbStartWaiting )
		{
			if( mfWaitTime < mfMaxWaitTime )
			{
				mfWaitTime += GameTimeManager.GetGlobalDeltaTime();
			}
			else
			{
				// Cleanup
				mbStartWaiting = false;
				
				// Undoes what OnStartCameraSequence turned off, in the same order: HUD meter, then
				// environment and gun cameras.
				GameEventBroker.Instance.OnEvent( this, new ShootoutHUDEventData( ShootoutHUDEventData.HUDType.BossKOMeter, true ) );

				// Enable other cameras
				GameEventBroker.Instance.OnEvent(this, new CameraEnablerEventData( CameraEventData.CameraType.Environment, true ) );
				GameEventBroker.Instance.OnEvent(this, new CameraEnablerEventData( CameraEventData.CameraType.Gun, true ) );

				mCurrentlyActive = false;
				
				// Disable camera
				mCamera.enabled = false;			
				
				ComicStripManager.Instance.Stop( "Shootout", "OnEnemyIntro" );
				// The done event goes out only after the hold, so listeners wait for the whole
				// move plus mfMaxWaitTime.
				GameEventBroker.Instance.OnEvent( this, new CameraSequenceDoneEventData( this ) );
			}
			return;
		}


		// Fit the camera to the rail (needs to be active in the hierarchy for this to work) 
		mfT = Mathf.Clamp( mfT, 0.0f, 1.0f );
		mCamera.transform.position = mRail.GetPositionAtT( mfT );
		mCamera.transform.rotation = mRail.GetRotationAtT( mfT );		
		
		// Position is set before this check, so the camera lands exactly on the rail end at T 1
		// before the hold begins.
		if( mfT >= 1.0f )
		{
			mbStartWaiting = true;
			ComicStripManager.Instance.Spawn("Shootout", "OnEnemyIntro");
			return;			
		}			
		
		// Advances T by one rail length per mfTimeToAnimate seconds: with 0.4 and a 0.02 second
		// frame, T grows 0.05 a frame, so the move from 0.01 takes about 20 frames.
		mfT += GameTimeManager.GetGlobalDeltaTime()/mfTimeToAnimate;
	}
	
	//----------------------------------------------------------------------------------------------------
	public override void Shutdown () 
	{
		UnregisterEvents();

		if( mRailObj != null )
		{
			GameObject.Destroy( mRailObj );
			mRailObj = null;
		}
		
		SharedResourceLoader.UnloadAsset(mstrRailAssetPath);

		base.Shutdown();
	}	

	////////////////////////////
	// Event Listeners
	////////////////////////////
	protected void RegisterEvents()
	{
		GameEventBroker.Instance.SubscribeForEvent<CameraSequenceInvokeEventData>(OnStartCameraSequence);
		GameEventBroker.Instance.SubscribeForEvent<CameraSequenceStopEventData>(OnStopCameraSequence);
	}
	
	//----------------------------------------------------------------------------------------------------
	protected void UnregisterEvents()
	{
		// Skips unsubscribing when no broker instance exists, so Instance is not used then.
		if(GameEventBroker.Exists)
		{
			GameEventBroker.Instance.UnsubscribeForEvent<CameraSequenceInvokeEventData>(OnStartCameraSequence);
			GameEventBroker.Instance.UnsubscribeForEvent<CameraSequenceStopEventData>(OnStopCameraSequence);
		}
	}

	//----------------------------------------------------------------------------------------------------
	protected void OnStartCameraSequence( object sender, GameEventData eData )
	{
		CameraSequenceInvokeEventData invokeEvent = eData as CameraSequenceInvokeEventData;
		// Every sequence receives every invoke event; only the one whose type matches reacts.
		if( invokeEvent.mType != mType )
		{
			return;
		}

		if( mRail == null )
		{
			// Without a rail the sequence reports done at once, so callers waiting for the done
			// event are not held.
			GameEventBroker.Instance.OnEvent( this, new CameraSequenceDoneEventData( this ) );
			return;
		}

		GameEventBroker.Instance.OnEvent( this, new ShootoutHUDEventData( ShootoutHUDEventData.HUDType.BossKOMeter, false ) );
	
		GameEventBroker.Instance.OnEvent( this, new CameraEnablerEventData( CameraEventData.CameraType.Environment, false ) );
		GameEventBroker.Instance.OnEvent( this, new CameraEnablerEventData( CameraEventData.CameraType.Gun, false ) );

		mCamera.transform.position = mRail.GetPositionAtT( mfT );

		mCurrentlyActive = true;

		// Enable camera
		mCamera.enabled = true;
	}
	
	//----------------------------------------------------------------------------------------------------
	protected void OnStopCameraSequence( object sender, GameEventData eData )
	{		
		CameraSequenceStopEventData stopEvent = eData as CameraSequenceStopEventData;
		if( stopEvent.mType != mType )
		{
			return;
		}
		
		mCurrentlyActive = false;

		mCamera.enabled = false;
		
		if( mRail != null )
		{
			// Stopping parks the camera at the rail start but leaves mfT as it was.
			mCamera.transform.position = mRail.GetPositionAtT( 0.0f );
		}
	}
}
