/*
 * Plays one randomly picked clip from AnimationNames on a tagged animation player, repeating it
 * with a random pause between plays. Initialize resets the play counter and picks a random start
 * delay; UpdateLogic first counts down that delay, then, whenever the clip is not playing, counts
 * the wait, calls Reset to count a finished play and pick a new wait, and replays while under
 * NumberOfTimesToPlay. Once the limit is reached DestroySceneObject is called if DestroyWhenDone
 * is set, and Cleanup destroys the player's GameObject.
 */
using System;
using UnityEngine;

public class AnimatedObject : SceneObject
{
	////////////////////////////
	// Public Properties
	////////////////////////////
	public TaggedAnimPlayer AnimPlayer;
	public string[] AnimationNames;
	//Range to take values between for a random delay before the first play.
	public Vector2 MinMaxStartTime;
	//Range to take values between for a random time that this animation will 'wait' between plays.
	public Vector2 MinMaxWaitTime;
	public Locator OriginPosition;
	//Number of times to play. If -1, will continue playing until the end of the set or we specifically destroy it.
	public int NumberOfTimesToPlay = -1;
	//Should the animation destroy this gameObject when it's done playing?
	public bool DestroyWhenDone = true;

	////////////////////////////
	// Private Members
	////////////////////////////
	private float fTimer;
	private float fStartTimer;
	private float fWaitTimeAtEnd = 3.0f;
	private float fMaxStartTime = 2.0f;
	private bool bStarting = true;
	/// <summary>
	/// Starts at -1 because Initialize's Reset raises it to 0 before the first play; each later
	/// Reset counts one finished play. With NumberOfTimesToPlay 2: play, Reset to 1 and replay,
	/// Reset to 2 and no replay, then the next update takes the limit branch.
	/// </summary>
	private int iNumberOfTimesPlayed = -1;
	private string AnimationName = string.Empty;


	////////////////////////////
	// Public Methods Implementation
	////////////////////////////
	public override void Initialize(SceneObjectSet SceneObjectSetOwner)
	{
		base.Initialize(SceneObjectSetOwner);
		InitializeAnimation();
		iNumberOfTimesPlayed = -1;
		Reset();
		bStarting = true;
		SelectNewStartDuration();
	}
	
	//----------------------------------------------------------------------------------------------------
	protected override void UpdateLogic()
	{
		if (bStarting)
		{
			UpdateStartTime();
			return;
		}
		else if (AnimPlayer == null || AnimationName == string.Empty)
		{
			//Impossible to proceed gracefully.
			return;
		}
		else if (NumberOfTimesToPlay >= 0 && iNumberOfTimesPlayed >= NumberOfTimesToPlay)
		{
			//Play limit reached.  Destroy if set to.
			if (DestroyWhenDone)
			{
				DestroySceneObject();
			}
			return;
		}

		// Only a finished or never-started clip advances the wait timer; while the clip plays
		// nothing happens.
		if (!AnimPlayer.IsPlaying(AnimationName))
		{
			UpdateWait();
			return;
		}
	}

	//----------------------------------------------------------------------------------------------------
	private void UpdateWait()
	{
		if (fTimer >= fWaitTimeAtEnd)
		{
			Reset();
			if (NumberOfTimesToPlay < 0 || iNumberOfTimesPlayed < NumberOfTimesToPlay)
			{
				PlayAnimation();
			}
		}
		else
		{
			fTimer += GameTimeManager.GetGlobalDeltaTime();
		}
	}
	
	//----------------------------------------------------------------------------------------------------
	private void UpdateStartTime()
	{
		if (fStartTimer >= fMaxStartTime)
		{
			bStarting = false;
			// PlayAnimation runs here without the limit check, so with NumberOfTimesToPlay 0 one
			// play still starts before the next update reaches the limit branch.
			PlayAnimation();
		}
		else
		{
			fStartTimer += GameTimeManager.GetGlobalDeltaTime();
		}
	}

	//----------------------------------------------------------------------------------------------------
	private void SelectNewWaitDuration()
	{
		// Float Random.Range returns a value between x and y, both ends included.
		fWaitTimeAtEnd = UnityEngine.Random.Range(MinMaxWaitTime.x, MinMaxWaitTime.y);
	}

	//----------------------------------------------------------------------------------------------------
	private void SelectNewStartDuration()
	{
		fMaxStartTime = UnityEngine.Random.Range(MinMaxStartTime.x, MinMaxStartTime.y);
	}

	//----------------------------------------------------------------------------------------------------
	private void Reset()
	{
		fTimer = 0.0f;
		SelectNewWaitDuration();
		iNumberOfTimesPlayed++;
	}

	//----------------------------------------------------------------------------------------------------
	private void InitializeAnimation()
	{
		if (AnimPlayer == null)
		{
			return;
		}
		AnimPlayer.revertToBaseAnimation = false;
		AnimPlayer.defaultBlendSpeed = 0.0f;
	}

	//----------------------------------------------------------------------------------------------------
	private void PlayAnimation()
	{
		if ( AnimPlayer == null || AnimationNames.Length <= 0 )
		{
			return;
		}

		// Each play first moves the parent object to the locator, so every repeat starts from the
		// same origin.
		if (OriginPosition != null && gameObject.transform.parent != null)
		{
			gameObject.transform.parent.transform.position = OriginPosition.GetPosition();
		}

		if (AnimationNames.Length == 1)
		{
			AnimationName = AnimationNames[0];
		}
		else
		{
			// Integer Random.Range excludes the maximum, so every index from 0 to Length-1 can be
			// chosen.
			int randResult = UnityEngine.Random.Range(0, AnimationNames.Length);
			AnimationName = AnimationNames[randResult];
		}

		// A name missing from the Animation component is skipped without playing; the wait then
		// runs and another name is tried.
		if (AnimPlayer.animation[AnimationName] != null)
		{
			AnimPlayer.PlayAnim(AnimationName, 0.0f, WrapMode.Once);
		}
	}

	//----------------------------------------------------------------------------------------------------
	public override void Pause(bool bPause)
	{
		base.Pause(bPause);
		
		if( bPause )
		{
			AnimPlayer.currAnimSpeed = 0.0f;
		}
		else
		{
			AnimPlayer.currAnimSpeed = 1.0f;
		}
	}
	
	//----------------------------------------------------------------------------------------------------
	protected override void Cleanup()
	{		
		if ( AnimPlayer == null )
		{
			return;
		}
		GameObject toDelete = AnimPlayer.gameObject;
		GameObject.Destroy(toDelete);		
		toDelete = null;
	}	
}
