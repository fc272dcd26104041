using UnityEngine;


/// <summary>
/// BehaviorTaskNode - BASE NODE for all Behavior Tree Nodes.
/// 
/// This is the base class for all other nodes, including composite
/// nodes like "sequence" and "selector" and leaf nodes.
/// 
/// Base State:
/// ===========
/// This contains base logic for keeping track of state,
/// and we like to state a name to make debuging easier.
/// 
/// </summary>
public class BehaviorTaskNode
{
    public BehaviorTaskNode(string name)
    {
        mName = name;
        // The blackboard starts null; BehaviorTree.AddNode assigns it.
        SetBlackBoard(null);
        Reset();
    }

    public BehaviorTaskNode(string name, BlackBoard blackBoard)
    {
        mName = name;
        SetBlackBoard(blackBoard);
        Reset();
    }
    /// <summary>
    /// The status enum.
    /// </summary>
    public enum Status
    {
        Invalid, // When we have just been initialized (This is the default)
        Success, // When we are pass
        Running, // When we are doing something
        Failed,  // When we didn't finish with success.
    };
    
    /// <summary>
    /// SetBlackBoard
    /// 
    /// Sets the node to use the blackboard.
    /// </summary>
    public void SetBlackBoard(BlackBoard blackBoard)
    {
        mBlackboard = blackBoard;
    }

	/// <summary>
	/// Reset this instance.
	/// </summary>
	public virtual void Reset ()
	{
		// This is set to the default state.
		mCurrentStatus = Status.Invalid;
	}
	
    /// <summary>
    /// OnTick:
    /// 
    /// </summary>
    /// <returns></returns>
    public Status OnTick()
    {
        // Initial entry
        Status s = mCurrentStatus;
        // Invalid means the node has not started since its last Reset, so OnEnter runs before this
        // tick's OnUpdate.
        if (mCurrentStatus == Status.Invalid)
        {
            if (mVerboseMode)
			{
                Debug.Log("\"" + mName + "\" - OnEnter Invoked");
			}
			// Set our current status state
            OnEnter();
        }


        if (mVerboseMode)
		{
            Debug.Log("\"" + mName + "\" - OnUpdate Invoked");
		}
		
		mCurrentStatus = OnUpdate();
        s = mCurrentStatus;

        // It has finished - switch on new state
        if (mCurrentStatus != Status.Running)
        {
            if(mVerboseMode)
			{
                Debug.Log("\"" + mName + "\" - OnExit Invoked with Status: " + mCurrentStatus.ToString());
			}
            // Any status other than Running, Invalid included, ends the node. OnExit runs and
            // Reset sets Invalid, so the next tick calls OnEnter again.
            OnExit(mCurrentStatus);
            Reset();
        }

        // s holds the finished status, since Reset has already overwritten mCurrentStatus.
        return s;
    }
	
	/// <summary>
	/// OnEnter - called on the first frame the node is run on.
	/// </summary>
	protected virtual void OnEnter()
	{
		
	}
	
	/// <summary>
	/// OnUpdate is called every frame the node is runing but is not the
	/// first frame it is run
	/// </summary>
	/// <returns>The update.</returns>
	protected virtual Status OnUpdate()
	{
		// A plain "task" node from the loader keeps this. It ends every tick with Invalid, which
		// selectors and sequences treat as still running.
		return Status.Invalid;
	}
	
	/// <summary>
	/// OnExit is always called either following a failed or successful update.
	/// </summary>
	/// <param name="nextStatus">Next status.</param>
	protected virtual void OnExit(Status nextStatus)
	{
		
	}

	/// <summary>
	/// Determines if AI should be Verbose or Not.
	/// </summary>
	/// <value><c>true</c> if m verbose mode; otherwise, <c>false</c>.</value>
	public bool mVerboseMode  = false;
	public BlackBoard mBlackboard = null;	
	
	// Identification for the Node and
    // allows us to print out name.
	public string mName = string.Empty;

    // This is the current state of this Node
	public Status mCurrentStatus = Status.Invalid;

    // This is where we keep some numbers and text.
    public float[] fValues = new float[4];
    /// <summary>
    /// The loader fills these from iValue1 and iValue2, fValues from fValue1 to fValue4, and Texts
    /// from Text1 and Text2.
    /// </summary>
    public int[]    iValues = new int[2];
    public string[] Texts = new string[2];
}
