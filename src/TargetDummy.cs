/*
 * Drives a dummy through a hit-reaction loop with a state machine built in Start. Idle does
 * nothing, and OnHit queues FallBack, which plays "die" and moves to OnGround. OnGround plays
 * "idle_down" for the designer time TargetDummyDownTime, then Recover plays "recover" and returns
 * to Idle. Update ticks the machine each frame.
 */
using UnityEngine;


public class TargetDummy : MonoBehaviour
{
	private FSM mBrain;
	
	private enum AIStates
	{
		Idle = 0,
		FallBack,
		OnGround,
		Recover,
	}
	
	void Awake()
	{
	
	}
	
	void Start()
	{
		FSMAnimState animState = null;
		mBrain = new FSM(gameObject);
		
		mBrain.RegisterState((int)AIStates.Idle, new DoNothingState());
		
		
		animState = mBrain.GetGameObject().AddComponent<FSMAnimState>();
		mBrain.RegisterState((int)AIStates.FallBack, animState);
		animState.SetAnimation(this.gameObject, "die");
		animState.SetNextState((int)AIStates.OnGround);
		
		WaitState waitState = mBrain.GetGameObject().AddComponent<WaitState>();
		mBrain.RegisterState((int)AIStates.OnGround, waitState);
		// The down time is read once, when Start runs.
		waitState.SetWaitDuration(SingletonSpawningMonoBehaviour<DesignerVariables>.Instance.GetVariable<float>("TargetDummyDownTime",0.0f));
		waitState.SetNextState((int)AIStates.Recover);
		waitState.SetAnimation(this.gameObject, "idle_down");
		
		
		animState = mBrain.GetGameObject().AddComponent<FSMAnimState>();
		mBrain.RegisterState((int)AIStates.Recover, animState);
		animState.SetAnimation(this.gameObject, "recover");
		animState.SetNextState((int)AIStates.Idle);
		
		// set whatever the starting state is
		mBrain.QueueState ((int)AIStates.Idle);
		
	}
	
	void Update()
	{
		mBrain.UpdateFSM();
		
	}
	
	public void OnHit()
	{
		// Hits count only when Idle is current or queued, so hits during the fall, the down time
		// or the recovery are ignored.
		if (mBrain.IsCurrentOrQueuedState((int)AIStates.Idle))
		{
			mBrain.QueueState((int)AIStates.FallBack);
		}
	}
}
