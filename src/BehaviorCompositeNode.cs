using System.Collections.Generic;
using UnityEngine;

// BehaviorCompositeNode
//
// This is the base class for all composite nodes.  A composite
// node is a node that contains one or more children.  A selector
// would be an example of a composite node.
//
public class BehaviorCompositeNode : BehaviorTaskNode
{
	public BehaviorCompositeNode(string name) : base(name)
	{
	}

	// Add:
	//
	//	This method adds an AINode to this Composite List
	//
	public void AddChild(BehaviorTaskNode child)
	{
		// The list stays null until the first child is added, so subclasses check for null as well
		// as empty.
		if (children == null)
			children = new List<BehaviorTaskNode>();

		// This only attaches the child. BehaviorTree.AddNode is what gives it the blackboard.
		children.Add(child);
	}

	protected List<BehaviorTaskNode> children;
}
