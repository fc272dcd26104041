using System;

public class TutorialCompletionCriteria_NoActiveComicStrip : TutorialCompletionCriteria 
{
	/// <summary>
	/// Static, so the designer value is read once and shared by all instances; -1 marks it as
	/// unread.
	/// </summary>
	private static float fMinTimeToWatch = -1.0f;
	private float fTimer = 0.0f;
	
	public TutorialCompletionCriteria_NoActiveComicStrip()
	{
		dynamicType = "TutorialCompletionCriteria_NoActiveComicStrip";
	}

	public override void Activate ()
	{
		base.Activate ();
		
		// Get the desired amount of time we expect a user has to watch a dialog for.
		if ( fMinTimeToWatch < 0.0f )
		{
			// Defaults to 0.7 seconds when the variable or DesignerVariables itself is missing.
			if ( SingletonSpawningMonoBehaviour<DesignerVariables>.Exists )
			{
				SingletonSpawningMonoBehaviour<DesignerVariables>.Instance.TryGetVariable( "Tutorials",
																						"MinTimeToWatchComicStripInSeconds",
																						out fMinTimeToWatch,
																						0.7f );
			}
			else
			{
				fMinTimeToWatch = 0.7f;
			}
		}
	}
	
	public override void Deactivate()
	{
		base.Deactivate();
	}
	
	public override void Update ()
	{
		if ( complete )
		{
			return;
		}

		// Something must be wrong, we couldn't even access the comic strip manager.
		if ( !SingletonMonoBehaviour<ComicStripManager>.Exists )
		{
			complete = true;
			return;
		}
		
		// Check to see if we can get a touch to nuke the comic strips so we can continue.  But we must make sure we watched it for at least the MINIMUM
		// time before they can force us to skip it.
		if ( fTimer >= fMinTimeToWatch )
		{
			if ( SingletonMonoBehaviour<InputManager>.Instance.GetFingerDown() )
			{
				SingletonMonoBehaviour<ComicStripManager>.Instance.StopAll();
			}
		}
		
		// Finally determine if the user can continue even if being forced.
		if ( !String.IsNullOrEmpty( schema.stringRef ) )
		{
			// A stringRef limits the check to one set; otherwise every set must have stopped.
			complete = !SingletonMonoBehaviour<ComicStripManager>.Instance.IsPlayingFromASet( schema.stringRef );
		}
		else
		{
			complete = !SingletonMonoBehaviour<ComicStripManager>.Instance.IsPlayingFromAnySet();
		}
		
		// Don't forget to do our timing just in case they just leave the comic strip at its end resting.
		if ( fTimer < fMinTimeToWatch )
		{
			// Accumulates only until the minimum is reached, and is not reset on activation.
			fTimer += GameTimeManager.GetGlobalDeltaTime();
		}
	}
		
	public override void LogDetails ()
	{
		base.LogDetails ();
	}
}
