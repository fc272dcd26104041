using UnityEngine;

// UseHealthConsumableNode:
// A node that uses a health consumable and then refills the health blackboard value.
public class UseHealthConsumableNode : BehaviorTaskNode
{
	public UseHealthConsumableNode(string name) : base(name)
	{
	}
	
	protected override void OnEnter()
	{
		iTicks = 0;
	}
	
	protected override BehaviorTaskNode.Status OnUpdate()
	{
		// Reports Running for 300 ticks, then refills health to 100 on tick 301. OnEnter restarts
		// the count.
		if (iTicks < iMaxTicks)
		{
			// Lets pretend I drank consumable.
			Debug.Log("Drinking Healthy Drink...");
			iTicks++;
		
			return BehaviorTaskNode.Status.Running;
		}
		
		// Lets pretend my Health is now refilled.
		this.mBlackboard.Set<float>("health", 100);
        
        return BehaviorTaskNode.Status.Success;		
	}

	int iTicks = 0;
	int iMaxTicks = 300;
}
