using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using System.Xml;
using System.Globalization;

/// <summary>
/// BehaviorTreeLoader:
/// This class will load a behavior tree from XML.
/// </summary>
public class BehaviorTreeLoader : Singleton<BehaviorTreeLoader> {
	/// <summary>
	/// Magic Strings
	/// </summary>
	private const 	string BehaviorTreePath = "AI/BehaviorTrees/";
	private const 	string MasterFileName = "master";
    private Dictionary<string, Type> mMapBehaviors = new Dictionary<string, Type>();
    
    public void Load(BehaviorTree tree, string strShortFilePath) 
    {
		// Just assume Its going to be the "Master" XML file
		Load(tree, strShortFilePath, MasterFileName);
	}
	
	public void Load(BehaviorTree tree, string strShortFilePath, string strFileName) 
    {
		// Append the Full Path to File.
		string strFullFilePath = BehaviorTreePath + strShortFilePath + "/" + strFileName;
        TextAsset asTxtAsset = Resources.Load(strFullFilePath) as TextAsset;
		
        // A missing asset is logged and leaves the tree unchanged.
        if (asTxtAsset == null)
        {
            Debug.LogError("Could not find behavior tree \"" + strShortFilePath + "\".");
            return;
        }
		
        StringReader reader = new StringReader ( asTxtAsset.text );
		XmlReader xTreeXML = XmlReader.Create (reader);
        Stack<BehaviorTaskNode> stackParents = new Stack<BehaviorTaskNode>();
		
		while (xTreeXML.Read())
		{
			switch (xTreeXML.NodeType)
			{
			case XmlNodeType.Element:
			{
				// Read Values
				string strType = xTreeXML.GetAttribute ("Type");
				
				//     Public Behavior node: 	Name        |           Type
				BehaviorTaskNode newNode = CreateBehaviorNode( xTreeXML.Name , strType );
				// Import Values
				ImportNodeAttributes( xTreeXML , newNode );
				
				// The first element becomes the root. Each later one goes under the node on top of
				// the stack, which is the innermost open element.
				if (tree.IsEmpty == true)
				{
					tree.AddNode( null ,newNode );
					stackParents.Push(newNode); // Store this for a later lookup
				} else {
					// We have children
					BehaviorTaskNode parent = stackParents.Peek();
					tree.AddNode(parent, newNode);
					stackParents.Push(newNode); // Store this for a later lookup
				}
				// A self-closing element has no end tag, so it is closed here.
				if (xTreeXML.IsEmptyElement)
				{
					stackParents.Pop();
				}
				break;
			}
			case XmlNodeType.EndElement:
				// A node is popped only when the closing tag matches its name, which is the
				// element name it was created from.
				string strNodeName = stackParents.Peek().mName;
				if (xTreeXML.Name == strNodeName)
				{
					stackParents.Pop();
				}
			break;
			}
		}
		
		xTreeXML.Close();
		xTreeXML = null;
	}
	
	// Called from behavior tree: new the behavior node	
	public BehaviorTaskNode CreateBehaviorNode( string strNodeName, string strType )
	{
		// Type is matched case-insensitively. An element without a Type, or with one not in the
		// table, throws.
		strType = strType.ToLower();
		
		// The table is filled on first use, and new node classes must be registered here in
		// lowercase.
		if( this.mMapBehaviors.Count <= 0 )
		{
			mMapBehaviors["task"] 				= 	typeof( BehaviorTaskNode );
			mMapBehaviors["selector"] 			= 	typeof( BehaviorSelectorNode );
			mMapBehaviors["sequence"] 			= 	typeof( BehaviorSequenceNode );
			mMapBehaviors["conditional"] 		= 	typeof( BehaviorConditionalNode );
			mMapBehaviors["fireweaponnode"]		= 	typeof( FireWeaponNode );
			mMapBehaviors["UseHealthConsumableNode".ToLower()] = typeof(UseHealthConsumableNode);
			
			mMapBehaviors["AIShootWeapon".ToLower()] = typeof(AIShootWeapon);
			mMapBehaviors["AIReloadWeapon".ToLower()] = typeof(AIReloadWeapon);
			mMapBehaviors["AIWaitTimer".ToLower()] = typeof(AIWaitTimer);
			mMapBehaviors["AIWaitBetweenBursts".ToLower()] = typeof(AIWaitBetweenBursts);
		} 
		
		Type type = mMapBehaviors[strType];
		
		// Every registered class needs a public constructor that takes just the name string.
		return (BehaviorTaskNode) Activator.CreateInstance( type , strNodeName );
	}
	// While reading the XML file, import the attributes and values
	public void ImportNodeAttributes( XmlReader xIn , BehaviorTaskNode node )
	{
		// Composite nodes take no attributes. The conditional check must come before the task
		// check, since every node is a BehaviorTaskNode.
		if( node is BehaviorCompositeNode ) return;
		
		if( node is BehaviorConditionalNode )
		{
			ImportConditionalNodeAttributes( xIn, (BehaviorConditionalNode) node );;
		}
		else if (node is BehaviorTaskNode)
		{
			ImportTaskNodeAttributes( xIn , node );
		}
	}
	/// <summary>
	/// ImportTaskNodeAttributes: This imports all the information that is in a task node
	/// </summary>
	/// <param name="xIn">X in.</param>
	/// <param name="node">Node.</param>
	public void ImportTaskNodeAttributes( XmlReader xIn , BehaviorTaskNode node )
    {
		// Import Float Values
        float tempFloat = 0;
        // TryParse leaves 0 for a missing or unparsable attribute, so absent numbers read as 0.
        // Missing texts stay null.
        float.TryParse( xIn.GetAttribute( "fValue1" ) , NumberStyles.Float | NumberStyles.AllowThousands , CultureInfo.InvariantCulture , out tempFloat );
        node.fValues[0] = tempFloat;

        float.TryParse( xIn.GetAttribute( "fValue2" ) , NumberStyles.Float | NumberStyles.AllowThousands , CultureInfo.InvariantCulture , out tempFloat );
        node.fValues[1] = tempFloat;

        float.TryParse( xIn.GetAttribute( "fValue3" ) , NumberStyles.Float | NumberStyles.AllowThousands , CultureInfo.InvariantCulture , out tempFloat );
        node.fValues[2] = tempFloat;

        float.TryParse( xIn.GetAttribute( "fValue4" ) , NumberStyles.Float | NumberStyles.AllowThousands , CultureInfo.InvariantCulture , out tempFloat );
        node.fValues[3] = tempFloat;

        // Import Integer Values
        int tempInt = 0;
        int.TryParse( xIn.GetAttribute( "iValue1" ) , out tempInt );
        node.iValues[0] = tempInt;

        int.TryParse( xIn.GetAttribute( "iValue2" ) , out tempInt );
        node.iValues[1] = tempInt;

        node.Texts[0] = xIn.GetAttribute( "Text1" );
        node.Texts[1] = xIn.GetAttribute( "Text2" );
    }
	public void ImportConditionalNodeAttributes( XmlReader xIn , BehaviorConditionalNode  node)
    {
        string PropertyName = xIn.GetAttribute("PropertyName");
		// Operation must be one of =, <, >, <=, >=, != or ><; anything else throws.
		BehaviorConditionalNode.CompareOperation op = BehaviorConditionalNode.ConvertStringToOp( xIn.GetAttribute("Operation") );
        string Arg1 = xIn.GetAttribute("Arg1");
        string Arg2 = xIn.GetAttribute("Arg2");
        node.SetupParams(PropertyName, op, Arg1, Arg2);
	}
}
