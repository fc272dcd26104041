// BehaviorSelectorNode
//
//	This class will go through children
// and find the ONE child that succeeds.
//
// If it fails then you will move on
// to the next child.
//
// If a child SUCCEEDS:
//  - then this node will set the "mCurrentIndex" back to "0" and return success.
//
// If a child Fails:
//  - then this node will go to the next child by incrementing "mCurrentIndex" and return running
//
// If a child is running then this node will return running.
//
public class BehaviorSelectorNode : BehaviorCompositeNode
{
	public BehaviorSelectorNode(string name) : base(name)
	{
	}
	
	protected override void OnEnter()
	{
		iCurrentIndex = 0;
	}
	
	/// <summary>
	/// Only one child runs per tick, because a failure advances the index and reports Running. A
	/// selector of three failing children takes four ticks to fail.
	/// </summary>
	protected override BehaviorTaskNode.Status OnUpdate()
	{
		if( children == null || children.Count <= 0 )
			return BehaviorTaskNode.Status.Failed;

		if(iCurrentIndex >= children.Count)
			return BehaviorTaskNode.Status.Failed;
		
		// Get the Current Child
		BehaviorTaskNode.Status status = children[iCurrentIndex].OnTick();
		
		// Did this child succeed?
		if (status == BehaviorTaskNode.Status.Success)
		{
			children[iCurrentIndex].Reset();
			return BehaviorTaskNode.Status.Success;
		}
		// Did this child fail?
		else if (status == BehaviorTaskNode.Status.Failed)
		{
			children[iCurrentIndex].Reset();
			++iCurrentIndex;
			
			return BehaviorTaskNode.Status.Running;
		}
		
		// A child that reports Running or Invalid keeps this node running on the same child.
		return BehaviorTaskNode.Status.Running;
	}
	
	public override void Reset()
	{
		base.Reset();
		
		iCurrentIndex = 0;
	}
	
	private int iCurrentIndex = 0;
}
