/*
 * Leaf tasks for the behavior tree that either act on the AICharacter stored under the aicharacter
 * key or wait for a span of time. Shoot and reload call the character once and succeed on the same
 * tick. The two wait tasks return Failed, not Running, until the time is up, so OnTick resets them
 * each tick and OnEnter runs again. Their NeedsReset flag keeps the first start time across those
 * re-entries and is set again only on success.
 */
using System;
using UnityEngine;


public class AIReloadWeapon : BehaviorTaskNode {

	public AIReloadWeapon(string name) : base(name)
	{
	}
	
	protected override BehaviorTaskNode.Status OnUpdate()
	{
		AICharacter aiCharacter = this.mBlackboard.Get<AICharacter>("aicharacter");
		aiCharacter.Reload();
		
        return BehaviorTaskNode.Status.Success;
	}

}


public class AIShootWeapon : BehaviorTaskNode {

	public AIShootWeapon(string name) : base(name)
	{
	}
	
	protected override BehaviorTaskNode.Status OnUpdate()
	{
		AICharacter aiCharacter = this.mBlackboard.Get<AICharacter>("aicharacter");

        aiCharacter.Shoot();
		
        return BehaviorTaskNode.Status.Success;
	}

}

public class AIWaitBetweenBursts : BehaviorTaskNode {

    protected float fStartTime;
    protected float fMaxTime;
    protected bool NeedsReset = true;

    public AIWaitBetweenBursts(string name)
        : base(name)
	{
	}

	protected override void OnEnter()
	{
        if (NeedsReset)
        {
			AICharacter aiCharacter	= 	this.mBlackboard.Get<AICharacter>("aicharacter");
            // Draws a new wait between the design parameters' x and y seconds each time a burst
            // wait begins.
            fMaxTime		 = 	UnityEngine.Random.Range(aiCharacter.mDesignParameters.MinMaxSecondsBetweenBurst.x, aiCharacter.mDesignParameters.MinMaxSecondsBetweenBurst.y);
            fStartTime       =   Time.time;
            NeedsReset = false;
        }
		
	}

	// Update is called once per frame
	protected override BehaviorTaskNode.Status OnUpdate()
	{
        if (Time.time >= fStartTime + fMaxTime)
        {
            NeedsReset = true;
            return BehaviorTaskNode.Status.Success;
        }
        return BehaviorTaskNode.Status.Failed;
	}

}

public class AIWaitTimer : BehaviorTaskNode {

    protected float fStartTime;
    protected float fMaxTime;
    protected bool NeedsReset = true;

    public AIWaitTimer(string name)
        : base(name)
	{
	}

	protected override void OnEnter()
	{
        if (this.NeedsReset == true)
        {
            fStartTime = Time.time;
            // fValues[0] holds the XML attribute fValue1; with fValue1 of 2 and a start at 10
            // seconds, this fails until Time.time reaches 12.
            fMaxTime = this.fValues[0];
            NeedsReset = false;
        }
		
	}

	// Update is called once per frame
	protected override BehaviorTaskNode.Status OnUpdate()
	{
        if (Time.time >= fStartTime + fMaxTime)
        {
            NeedsReset = true;
            return BehaviorTaskNode.Status.Success;
        }

        return BehaviorTaskNode.Status.Failed;
	}
}
