/*
 * Spawns the effect named by FxTable and FxName through a SimpleFXManager of PoolSize, placed at
 * this object's position on a repeating timer. After Initialize, a random start delay drawn from
 * MinMaxStartTime runs. When it expires, Reset spawns the first effect, and afterwards each random
 * wait drawn from MinMaxWaitTime ends in another Reset and spawn. Reset also counts plays, and a
 * non-negative NumberOfTimesToPlay stops the cycle once the count reaches it.
 */
using UnityEngine;

public class FXSceneObject : SceneObject
{
	public int PoolSize = 1;
	public int NumberOfTimesToPlay = -1;
	public string FxTable;
	public string FxName;
	public Vector2 MinMaxStartTime;
	public Vector2 MinMaxWaitTime;
	
	float fWaitTimeAtEnd = 3.0f;
	float fTimer;
	float fMaxStartTime = 2.0f;
	float fStartTimer;
	bool bStarting = true;
	int iNumberOfTimesPlayed;
	FXObject mFxObject;
	SimpleFXManager mFxPool;
	SpawnFxParams mFxParams;

	public FXSceneObject()
	{
	}
	
	public override void Initialize(SceneObjectSet SceneObjectSetOwner)
	{
		base.Initialize(SceneObjectSetOwner);
		mFxObject = FXObject.Create(FxTable, FxName);
		mFxPool = new SimpleFXManager(mFxObject, base.gameObject, PoolSize);
		mFxParams = new SpawnFxParams();
		// Starts at -1 because Initialize's own Reset adds one without spawning (bStarting is
		// still true), leaving the count at 0.
		iNumberOfTimesPlayed = -1;
		bStarting = true;
		Reset();
		SelectNewStartDuration();
	}

	protected override void UpdateLogic()
	{
		if (bStarting)
		{
			UpdateStartTime();
		}
		else
		{
			// The limit is checked only after the start phase, so a NumberOfTimesToPlay of 0 still
			// gets the first spawn. With 2, the cycle stops after the second spawn.
			if (NumberOfTimesToPlay >= 0 && iNumberOfTimesPlayed >= NumberOfTimesToPlay)
			{
				return;
			}
			UpdateWait();
		}
	}
	
	void UpdateWait()
	{
		if (fTimer >= fWaitTimeAtEnd)
		{
			// reset
			Reset();			
			return;
		}
		
		fTimer += GameTimeManager.GetGlobalDeltaTime();
	}

	void UpdateStartTime()
	{
		if (fStartTimer >= fMaxStartTime)
		{
			bStarting = false;
			Reset();
			return;
		}
		fStartTimer += GameTimeManager.GetGlobalDeltaTime();
	}
	
	void SelectNewWaitDuration()
	{
		fWaitTimeAtEnd = Random.Range(MinMaxWaitTime.x, MinMaxWaitTime.y);
	}
	
	void SelectNewStartDuration()
	{
		fMaxStartTime = Random.Range(MinMaxStartTime.x, MinMaxStartTime.y);
	}
	
	void Reset()
	{
		fTimer = 0.0f;
		
		SelectNewWaitDuration();
		iNumberOfTimesPlayed++;

		// While starting, Reset only rearms the timers; spawns begin once bStarting is false.
		if (bStarting == false)
		{
			SpawnFxParams.Reset(mFxParams);
			mFxParams.Position = this.gameObject.transform.position;
			mFxPool.Spawn(mFxParams);
		}
	}
}
