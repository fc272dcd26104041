/// <summary>
/// Plays its animation on entry and queues the next state once the wait duration has passed on the
/// game clock, whatever the animation does.
/// </summary>
public class WaitState : FSMAnimState
{
	private float mfWaitDuration;
	private float mfTimer;

	public void SetWaitDuration(float fDuration)
	{
		mfWaitDuration = fDuration;
	}

	public override void OnEnter(FSM fsm, int prevState)
	{
		base.OnEnter(fsm, prevState);
		mfTimer = 0.0f;
	}

	public override void OnUpdate(FSM fsm)
	{
		if (mfTimer >= mfWaitDuration)
		{
			fsm.QueueState(miNextState);
			return;
		}
		mfTimer += GameTimeManager.GetGlobalDeltaTime();
	}
}
