/// <summary>
/// Waits the given seconds of game time from each entry, then queues the next state.
/// </summary>
public class TimerState : DoNothingState
{
	private float mfTime;
	private float mfTimer;
	private int miNextState;

	public TimerState(float fTime, int iNextState)
	{
		mfTime = fTime;
		miNextState = iNextState;
	}

	public override void OnEnter(FSM fsm, int prevState)
	{
		mfTimer = 0.0f;
	}

	public override void OnUpdate(FSM fsm)
	{
		if (mfTimer >= mfTime)
		{
			fsm.QueueState(miNextState);
			return;
		}
		mfTimer += GameTimeManager.GetGlobalDeltaTime();
	}
}
