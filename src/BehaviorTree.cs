using UnityEngine;

public class BehaviorTree
{
	public BehaviorTree( BlackBoard blackBoard )
	{
		this.mBlackBoard = blackBoard;
	}

	public bool IsEmpty
	{
		get { return mRoot == null; }		
	}
	
	/// <summary>
	/// The first node added becomes the root whatever parent is passed. Later nodes attach only
	/// under a composite parent and are otherwise dropped. Every attached node gets this tree's
	/// blackboard.
	/// </summary>
	public void AddNode(BehaviorTaskNode parent, BehaviorTaskNode child)
	{
		// I don't have a parent so let's make this the ROOT!
		if (mRoot == null)
		{
			mRoot = child;
			mRoot.SetBlackBoard(this.mBlackBoard);
			return;
		}
		// Let's add Node as a child of the Parent
		else if (parent != null)
		{
			BehaviorCompositeNode comp = parent as BehaviorCompositeNode;
			if( comp != null )
			{
				comp.AddChild(child);
				child.SetBlackBoard(this.mBlackBoard);
				return;
			}
		}
	}
	
	public void UpdateTree()
	{
		if( mRoot == null || IsEnabled == false )
			return;

		// Each call gives the root one tick.
		mRoot.OnTick();
	}
	// Used to Turn Behavior Tree "ON" and "OFF" while its in existence
	public bool IsEnabled = true;
	// Reference to this character's blackboard for persistant values.
	protected BlackBoard mBlackBoard;
	// The first node of the tree.
	private BehaviorTaskNode mRoot;
}
