/*
 * Gives or removes exclusive input focus on a GameObject found by name, using the same steps
 * ForceFightButtonSelect uses for map buttons. ParamA selects adding unless it is "0" or "false"
 * in any casing. ParamB is the object's name, passed straight to GameObject.Find with no
 * DesignerVariables expansion. Adding registers the object and each GluiScrollable ancestor at
 * priority 100 and points those scrollables at the object. Removing unregisters them and clears
 * their exclusive object.
 */
using System;
using UnityEngine;

public class SetInputFocusOnGameObject : TutorialCommand
{
	public SetInputFocusOnGameObject( TutorialCommandSchema data )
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
		
		bool bAdd = true;
		
		if ( !String.IsNullOrEmpty( mData.ParamA ) )
		{
			if ( mData.ParamA == "0" || mData.ParamA.ToLower() == "false" )
			{
				bAdd = false;
			}
		}
		
		// GameObject.Find returns only active objects, so an inactive or unknown name ends the
		// command quietly.
		GameObject go = GameObject.Find(mData.ParamB);
		if ( go == null )
		{
			return;
		}
		
		GameObject goContainer = go;
		if ( bAdd )
		{
			SingletonMonoBehaviour<InputManager>.Instance.AddExclusiveInputContainer( go, 100, InputLayerType.Exclusive );
			
			// goContainer climbs toward the root, while go stays the object that every scrollable
			// found on the way is locked to.
			while ( goContainer.transform.parent != null )
			{
				if ( goContainer.transform.parent.GetComponent<GluiScrollable>() )
				{
					SingletonMonoBehaviour<InputManager>.Instance.AddExclusiveInputContainer( goContainer.transform.parent.gameObject, 
																			100, 
																			InputLayerType.Exclusive );
					goContainer.transform.parent.GetComponent<GluiScrollable>().SetExclusiveInputObject( go );
				}
				
				goContainer = goContainer.transform.parent.gameObject;
			}
		}
		else
		{
			// Removal walks the same ancestors at the same priority 100 as adding, so an add
			// followed by a remove leaves no scrollable locked to go.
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
