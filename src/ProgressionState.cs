/// <summary>
/// A step the game may take between fights (a suggestion popup and the like), run by
/// ProgressionStateManager when ShouldInvoke says so. It queues ProgressionStateManager.States.Arbiter
/// when it is done.
/// </summary>
public abstract class ProgressionState : DoNothingState
{
	public abstract bool ShouldInvoke();
}
