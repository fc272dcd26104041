/// <summary>
/// Holds a root node and the blackboard it reads, and updates the root with that blackboard on each
/// UpdateTree call while IsEnabled is true. Shutdown clears the blackboard, shuts the root down and
/// drops it, so Root must be set before either call.
/// </summary>
public class BehaviorTree
{
    public enum BehaviorTreeOptions
    {
        BossAI
    }

    public bool IsValid
    {
        get;
        protected set;
    }

    public bool IsEnabled
    {
        get;
        set;
    }

    public BBBaseNode Root
    {
        get;
        protected set;
    }

    public BehaviorTree(BlackBoard blackboard, bool isValid = false, bool enabled = true)
    {
        BlackBoard = blackboard;
        IsValid = isValid;
        IsEnabled = enabled;
    }

    public void Shutdown()
    {
        BlackBoard = null;
        Root.Shutdown();
        Root = null;
    }

    public void UpdateTree()
    {
        if (IsEnabled)
        {
            Root.Update(BlackBoard);
        }
    }

    public BlackBoard BlackBoard
    {
        get;
        private set;
    }


}
