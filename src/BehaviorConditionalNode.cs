using System;
using System.Collections.Generic;
using System.Globalization;

// BehaviorConditionalNode
//
//	This class is similar to the class "Selector" but this
// class will also use the blackboard.
//
public class BehaviorConditionalNode : BehaviorTaskNode
{
	public BehaviorConditionalNode(string name) : base(name)
	{
	}
	
    /// <summary>
    /// Arg2 defaults to "0" and is read only by InRange.
    /// </summary>
    public BehaviorConditionalNode(string name, string PropertyName, CompareOperation op, string Arg1) : base(name)
    {
        SetupParams(PropertyName, op, Arg1, "0");
    }

    public BehaviorConditionalNode(string name, string PropertyName, CompareOperation op, string Arg1, string Arg2) : base(name)
    {
        SetupParams(PropertyName, op, Arg1, Arg2);
    }


    public enum CompareOperation
    {
        Equal,
        LessThan,
        GreatherThan,
        EqualToOrLessThan,
        EqualToOrGreaterThan,
        Not,
        InRange
    }

	// ConvertStringToOp:
    //
    //	This function will take a "string" and return an
    // Enum of type BehaviorConditionalNode.CompareOperation
    public static Dictionary<string, CompareOperation> mapStringToOp = null;

    /// <summary>
    /// An operator string not in the table throws KeyNotFoundException, and a null one throws
    /// ArgumentNullException. Every conditional in the XML therefore needs a valid Operation
    /// attribute.
    /// </summary>
    public static CompareOperation ConvertStringToOp(string strOp)
    {
        if (mapStringToOp == null)
        {
            mapStringToOp = new Dictionary<string, CompareOperation>();
            mapStringToOp.Add("=", CompareOperation.Equal);
            mapStringToOp.Add("<", CompareOperation.LessThan);
            mapStringToOp.Add(">", CompareOperation.GreatherThan);
            mapStringToOp.Add("<=", CompareOperation.EqualToOrLessThan);
            mapStringToOp.Add(">=", CompareOperation.EqualToOrGreaterThan);
            mapStringToOp.Add("!=", CompareOperation.Not);
            mapStringToOp.Add("><", CompareOperation.InRange);
        }

        return mapStringToOp[strOp];
    }

    	// SetupParams:
	//
	//	This function sets up the name of the properity and what to compare to.
	//
	// Example:
	//	this.SetupParams("health", CompareOperation.LessThan, "10", "0");
	//  - Compare the value "health", in less than 10
	//
	//	This function is called when the "BehaviorTree" Class loads an XML File.
	//
	// Note:
	// 	deal with arg1 arg2 independently. this is for things like mouse position, or orientation, or remember where I last saw the player which wont be
	// represented by a single number but an x y or x y z.
	public void SetupParams(string PropertyName, CompareOperation op, string Arg1, string Arg2)
	{
		mPropertyName 	= 	PropertyName;
		mOperation 		= 	op;
        mArg1 = Arg1;
        mArg2 = Arg2;
	}
	
    // OnEnter:This gets called when the Node goes from Idle => to Running.
	protected override void OnEnter()
	{
	}

    // OnUpdate: 	This gets called AFTER "OnEnter", and while the Node is still nodeStatus = RUNNING = TRUE
	//
	// Returns:		- Success if we pass the conditional test.
	//				- Failed if we don't.
	protected override BehaviorTaskNode.Status OnUpdate()
	{
		// A missing blackboard or property fails rather than throwing. Property names match
		// case-insensitively because the blackboard lowercases its keys.
		if(mBlackboard == null)
			return BehaviorTaskNode.Status.Failed;
		// Did we find the Property?
		if(mBlackboard.ContainsProperty(mPropertyName) == false)
			return BehaviorTaskNode.Status.Failed;
		
        object propertyValue = mBlackboard.Get<object>(mPropertyName);

        Type type = propertyValue.GetType();
        IBehaviorConditionalNodeTest strategy = null;

        // Only float and int values get a strategy. Any other stored type, such as the AICharacter
        // entry, always fails.
        if(type == typeof(float) || type == typeof(int))
            strategy = new FloatConditionalTest();

			
		// Does this pass?
		if(strategy != null && strategy.Test(propertyValue, mOperation, mArg1, mArg2 ))
			return BehaviorTaskNode.Status.Success;
		
		return BehaviorTaskNode.Status.Failed;
	}
	
	
	protected override void OnExit(BehaviorTaskNode.Status nextStatus)
	{

	}
	private string mPropertyName = string.Empty;
	private CompareOperation mOperation;

    private string mArg1;
    private string mArg2;
}



/// <summary>
/// Arguments are parsed with Convert.ToSingle under the invariant culture. A null argument, as when
/// an XML attribute is absent, reads as 0.
/// </summary>
public class FloatConditionalTest : IBehaviorConditionalNodeTest {
    public bool Test(object property, BehaviorConditionalNode.CompareOperation op, string Arg1, string Arg2)
    {
        float Value = Convert.ToSingle(property, CultureInfo.InvariantCulture);
        float Op1 = Convert.ToSingle(Arg1, CultureInfo.InvariantCulture);
        float Op2 = Convert.ToSingle(Arg2, CultureInfo.InvariantCulture);

        // Compare
        switch (op)
        {
            // Each test puts the property value on the left and Arg1 on the right. Equal uses
            // exact float equality.
            case BehaviorConditionalNode.CompareOperation.Equal:
                if (Value == Op1)
                {
                    return true;
                }
                break;
            case BehaviorConditionalNode.CompareOperation.EqualToOrGreaterThan:
                if (Value >= Op1)
                    return true;
                break;
            case BehaviorConditionalNode.CompareOperation.EqualToOrLessThan:
                if (Value <= Op1)
                    return true;
                break;
            case BehaviorConditionalNode.CompareOperation.GreatherThan:
                if (Value > Op1)
                    return true;
                break;
            case BehaviorConditionalNode.CompareOperation.LessThan:
                if (Value < Op1)
                    return true;
                break;
            case BehaviorConditionalNode.CompareOperation.Not:
                if (Op1 != Value)
                    return true;
                break;
            // InRange is inclusive at both ends: a value of 5 passes for Arg1 1 and Arg2 5.
            case BehaviorConditionalNode.CompareOperation.InRange:
                if (Value >= Op1 && Value <= Op2)
                    return true;
                break;
        }

        return false;
    }
}
