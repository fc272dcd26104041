// BehaviorSequenceNode
//
//	This class will go through children in a sequence
//
// - If all children succeed then this node will succeed.
//
// - If a node is a failure then this node will fail.
//
public class BehaviorSequenceNode : BehaviorCompositeNode 
{
	public BehaviorSequenceNode(string name) : base(name)
	{
	}
	
	protected override void OnEnter()
	{
		iCurrentIndex = 0;
	}
	
	/// <summary>
	/// Like the selector, this advances one child per tick. Two succeeding children report Running
	/// twice, then Success on the third tick.
	/// </summary>
	protected override BehaviorTaskNode.Status OnUpdate()
	{
		// An empty sequence succeeds.
		if(children == null || children.Count <= 0)
			return BehaviorTaskNode.Status.Success;
		
		if(iCurrentIndex >= children.Count)
			return BehaviorTaskNode.Status.Success;

		
		BehaviorTaskNode.Status status = children[iCurrentIndex].OnTick();

		// Did this child succeed?
		if (status == BehaviorTaskNode.Status.Success)
		{
			children[iCurrentIndex].Reset();

			++iCurrentIndex;

			return BehaviorTaskNode.Status.Running;
		}
		// Did this child fail?
		else if (status == BehaviorTaskNode.Status.Failed)
		{
			children[iCurrentIndex].Reset();
			
			return BehaviorTaskNode.Status.Failed;
		}
		
		return BehaviorTaskNode.Status.Running;
	}
	
	public override void Reset()
	{
		base.Reset();
		
		iCurrentIndex = 0;
	}
	
	private int iCurrentIndex = 0;
}
