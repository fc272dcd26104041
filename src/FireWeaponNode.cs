using UnityEngine;

public class FireWeaponNode : BehaviorTaskNode
{
	public FireWeaponNode(string name) : base(name)
	{
	}
	
	protected override BehaviorTaskNode.Status OnUpdate()
	{
		// Lets pretend I shot my weapon.
        Debug.Log("Shoot Gun!");
		
		// Lets pretend I inflicted damage.
		float health = this.mBlackboard.Get<float>("health");
		Debug.Log("Enemy Health = \"" + health.ToString() + "\".");
        health--;
        // Health drops by one per tick and clamps at 0, so 0.5 becomes 0. Health must be stored as
        // a float.
        health = Mathf.Max(0, health);
        this.mBlackboard.Set<float>("health", health);
		
        return BehaviorTaskNode.Status.Success;
	}
}
