/*
 * Moves this object along a rail taken from RailSet, in timed loops. Initialize places it at the
 * rail's starting t and picks a random start delay. After that delay a sound plays, and t advances
 * from there toward 1 over fMoveTime seconds, optionally turning the object to face its direction
 * of travel. At t >= 1 it waits a random time; then Reset sets t to 0, picks new move and wait
 * times and counts a play, and the sound plays again. A non-negative NumberOfTimesToPlay stops the
 * movement once the count reaches it.
 */
using UnityEngine;

public class MovingObject : SceneObject
{
	public LantanoSoundThemePlayer SoundPlayer;
	public string SoundEvent = string.Empty;
	public int RailIndex;
	public int NumberOfTimesToPlay = -1;
	public Vector2 MinMaxStartTime;
	public Vector2 MinMaxMoveTime;
	public Vector2 MinMaxWaitTime;
	public bool UpdateRotation = true;
	public float RotationalOffsetInDegrees;
	
	Rail mRail;
	
	float fWaitTimeAtEnd = 3.0f;
	float fTimer;
	float fMoveTime = 2.0f;
	float fMaxStartTime = 2.0f;
	float fStartTimer;
	bool bStarting = true;
	float fT;
	int iNumberOfTimesPlayed;
	Vector3 OldPos;

	public MovingObject()
	{
	}
	
	public override void Initialize(SceneObjectSet SceneObjectSetOwner)
	{
		base.Initialize(SceneObjectSetOwner);
		mRail = RailSet.Instance.GetRailByIndex(RailIndex);
		// A bad index leaves mRail null, and UpdateLogic then does nothing for this object.
		if (mRail == null)
		{
			GameSpecificUtils.LogDesignerError("Scene Object \"" + this.gameObject.name + "\" is assigned to a NULL rail.");
			return;
		}
		OldPos = transform.position;
		iNumberOfTimesPlayed = -1;
		// Reset raises the count from -1 to 0 and also sets fT to 0, so the starting t must be
		// read after it, as below.
		Reset();
		bStarting = true;
		SelectNewStartDuration();
		fT = mRail.GetStartingTValue();
		transform.position = mRail.GetPositionAtT(fT);
	}

	protected override void UpdateLogic()
	{
		if (mRail == null)
		{
			return;
		}

		if (bStarting)
		{
			UpdateStartTime();
		}
		else if (NumberOfTimesToPlay >= 0 && iNumberOfTimesPlayed >= NumberOfTimesToPlay)
		{
			return;
		}
		else if (fT >= 1.0f)
		{
			UpdateWait();
		}
		else
		{
			fT = Mathf.Clamp(fT, 0.0f, 1.0f);
			Vector3 Pos = mRail.GetPositionAtT(fT);
			if (UpdateRotation == true)
			{
				// Faces along the step from last frame's position; RotationalOffsetInDegrees adds
				// a turn about the world up axis.
				Vector3 lookVec = Pos - OldPos;
				lookVec.Normalize();
				Quaternion LookAt = Quaternion.LookRotation(lookVec);
				if (RotationalOffsetInDegrees != 0)
				{
					LookAt *= Quaternion.AngleAxis(RotationalOffsetInDegrees, Vector3.up);
				}
				transform.rotation = LookAt;
			}

			// A full traversal takes fMoveTime seconds: with fMoveTime 2 and a 0.016 s frame, t
			// grows by 0.008 per frame. The position applied this frame was sampled before this
			// step.
			fT += GameTimeManager.GetGlobalDeltaTime() / fMoveTime;
			transform.position = Pos;
			OldPos = Pos;
		}
	}
	
	void UpdateWait()
	{
		if (fTimer >= fWaitTimeAtEnd)
		{
			// reset
			Reset();
			PlaySound();
			return;
		}
		
		fTimer += GameTimeManager.GetGlobalDeltaTime();
	}

	void UpdateStartTime()
	{
		if (fStartTimer >= fMaxStartTime)
		{
			bStarting = false;
			PlaySound();
			return;
		}
		fStartTimer += GameTimeManager.GetGlobalDeltaTime();
	}
	
	void SelectNewWaitDuration()
	{
		fWaitTimeAtEnd = Random.Range(MinMaxWaitTime.x, MinMaxWaitTime.y);
	}
	
	void SelectNewMoveDuration()
	{
		fMoveTime = Random.Range(MinMaxMoveTime.x, MinMaxMoveTime.y);
	}
	
	void SelectNewStartDuration()
	{
		fMaxStartTime = Random.Range(MinMaxStartTime.x, MinMaxStartTime.y);
	}
	
	void Reset()
	{
		fTimer = 0.0f;
		fT = 0.0f;
		
		SelectNewWaitDuration();
		SelectNewMoveDuration();
		iNumberOfTimesPlayed++;
	}

	void PlaySound()
	{
		// The sound plays only when a player is set and the event name is not empty.
		if (SoundPlayer != null && SoundEvent != string.Empty)
		{
			SoundPlayer.PlaySoundEvent(SoundEvent);
		}
	}
}
