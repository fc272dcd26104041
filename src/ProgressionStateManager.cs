/// <summary>
/// Runs the progression states: while the Arbiter state is current and nothing is queued, a state
/// whose ShouldInvoke is true is queued; it queues the Arbiter again when done.
/// </summary>
public class ProgressionStateManager
{
	public enum States
	{
		Arbiter,
		UpgradeSuggestion
	}

	private FSM mFsm;
	private ProgressionState mUpgradeSuggestion = new UpgradeSuggestionState();

	public ProgressionStateManager()
	{
		mFsm = new FSM();
		mFsm.Init(this);
		mFsm.RegisterState<States>(States.Arbiter, new DoNothingState());
		mFsm.RegisterState<States>(States.UpgradeSuggestion, mUpgradeSuggestion);
		mFsm.QueueState<States>(States.Arbiter);
	}

	public void UpdateLogic()
	{
		mFsm.UpdateFSM();
		if (mFsm.GetCurrentState() == (int)States.Arbiter && mFsm.GetQueuedState() == FSM.NoState && mUpgradeSuggestion.ShouldInvoke())
		{
			mFsm.QueueState<States>(States.UpgradeSuggestion);
		}
	}

	public void Shutdown()
	{
		mFsm.Shutdown();
	}
}
