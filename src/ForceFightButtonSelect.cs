/*
 * Gives or takes exclusive input focus for one map node's button during a tutorial. ParamA chooses
 * adding, the default, or removing. ParamB, after DesignerVariables expansion, names the node
 * whose GameObject the current BaseMap supplies. Its first GluiButtonContainer_StateTracker child
 * is the target. Adding registers the button and each GluiScrollable ancestor as exclusive
 * containers at priority 100, so enclosing scroll views still route input to it. Removing undoes
 * both.
 */
using System;
using UnityEngine;

public class ForceFightButtonSelect : TutorialCommand
{
	public ForceFightButtonSelect( TutorialCommandSchema data )
	: base( data )
	{
	}
	
	public override void Invoke ()
	{
		if ( mData == null )
		{
			return;
		}
		
		base.Invoke ();
		
		// An empty ParamA keeps adding, and only "0" or "false" in any casing selects removal.
		bool bAdd = true;
		
		if ( !String.IsNullOrEmpty( mData.ParamA ) )
		{
			if ( mData.ParamA == "0" || mData.ParamA.ToLower() == "false" )
			{
				bAdd = false;
			}
		}
		
		BaseMap map = BaseMap.CurrentMap;
		if ( map == null )
		{
			return;
		}
		
		if ( String.IsNullOrEmpty( mData.ParamB ) )
		{
			return;
		}
		
		string strNodeName = SingletonSpawningMonoBehaviour<DesignerVariables>.Instance.ParseString( mData.ParamB );
		
		// The map, the node name and the button are each checked in turn, and any missing one ends
		// the command with no input changes.
		GameObject go = map.GetGameObjectForNodeByName( strNodeName );
		if ( go == null )
		{
			return;
		}
		
		GluiButtonContainer_StateTracker tap = go.GetComponentInChildren<GluiButtonContainer_StateTracker>();
		if ( tap == null )
		{
			return;
		}
		
		// Just worry about the tap itself and the regular input.  We can worry about the glow and animation stuff 
		// later if we need to.
		GameObject goContainer = tap.gameObject;
		if ( bAdd )
		{
			SingletonMonoBehaviour<InputManager>.Instance.AddExclusiveInputContainer( goContainer, 100, InputLayerType.Exclusive );
			
			// Walks up to the scene root, so a button inside nested scroll views gets every one of
			// them locked to it.
			while ( goContainer.transform.parent != null )
			{
				if ( goContainer.transform.parent.GetComponent<GluiScrollable>() )
				{
					SingletonMonoBehaviour<InputManager>.Instance.AddExclusiveInputContainer( goContainer.transform.parent.gameObject, 
																			100, 
																			InputLayerType.Exclusive );
					goContainer.transform.parent.GetComponent<GluiScrollable>().SetExclusiveInputObject( tap.gameObject );
				}
				
				goContainer = goContainer.transform.parent.gameObject;
			}
		}
		else
		{
			// Removal walks the same ancestors at the same priority 100, so removing after an add
			// on the same node clears each scrollable that the add locked.
			SingletonMonoBehaviour<InputManager>.Instance.RemoveExclusiveInputContainer( goContainer, 100 );
			
			while ( goContainer.transform.parent != null )
			{
				GluiScrollable goScroll = goContainer.transform.parent.GetComponent<GluiScrollable>();
				if ( goScroll != null )
				{
					SingletonMonoBehaviour<InputManager>.Instance.RemoveExclusiveInputContainer( goScroll.gameObject, 100 );
					goScroll.SetExclusiveInputObject( null );
				}
				
				goContainer = goContainer.transform.parent.gameObject;
			}
		}
	}
}
