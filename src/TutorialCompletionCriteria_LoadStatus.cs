/*
 * Completes when the loading screen reports a wanted load status, optionally for a named
 * environment. Activate subscribes OnLoadingEvent to LoadingEventData, and Deactivate unsubscribes
 * it. schema.stringRef names a LoadingScreen.LoadStatus member, and schema.stringRef2 names an
 * environment that is compared without regard to case.
 */
using System;
using UnityEngine;

public class TutorialCompletionCriteria_LoadStatus : TutorialCompletionCriteria
{
	public TutorialCompletionCriteria_LoadStatus()
	{
		dynamicType = "TutorialCompletionCriteria_LoadStatus";
	}
	
	public override void Activate ()
	{
		base.Activate ();
		
		SingletonMonoBehaviour<GameEventBroker>.Instance.SubscribeForEvent< LoadingEventData >(OnLoadingEvent);
	}

	public override void Deactivate ()
	{
		base.Deactivate ();
		
		SingletonMonoBehaviour<GameEventBroker>.Instance.UnsubscribeForEvent< LoadingEventData >(OnLoadingEvent);
	}
	
	public override void LogDetails ()
	{
		base.LogDetails ();
	}

	protected void OnLoadingEvent( System.Object sender, GameEventData eData )
	{
		LoadingEventData data = (LoadingEventData)eData;
		
		// If no status is named, the first loading event of any kind completes the criterion,
		// setting the flag without calling OnCompletedCriteria.
		if ( string.IsNullOrEmpty( schema.stringRef ) )
		{
			complete = true;
			return;
		}
		
		// The current load status
		string strLoadType = data.mLoadStatus.ToString();
		
		Debug.Log(strLoadType);
		
		// The one we want to load
		MobsterShootout.UI.LoadingScreen.LoadStatus expectedLoadType = (MobsterShootout.UI.LoadingScreen.LoadStatus)Enum.Parse(typeof(MobsterShootout.UI.LoadingScreen.LoadStatus), schema.stringRef);
		
		// Check the environment if specified
		string strEnvironment = string.Empty;
		if ( !string.IsNullOrEmpty( schema.stringRef2 ) )
		{
			strEnvironment = schema.stringRef2.ToLower();
		}
		
		if ( expectedLoadType == data.mLoadStatus  )
		{
			if ( string.IsNullOrEmpty( strEnvironment ) )
			{
				OnCompletedCriteria();
			}
			else if ( ( string.IsNullOrEmpty( data.mTargetEnvironment ) && 
						strEnvironment == "UNLOAD".ToLower()
					) 
					|| 
					( !string.IsNullOrEmpty( data.mTargetEnvironment ) && 
						strEnvironment == data.mTargetEnvironment.ToLower()
					) )
			{
				OnCompletedCriteria();
			}
		}
	}
}
