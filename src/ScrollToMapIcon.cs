/*
 * Scrolls the current map toward a named icon. ParamA, expanded by DesignerVariables, gives the
 * name, and ParamB chooses whether to snap. An empty ParamA or no current map does nothing.
 */
using System;

public class ScrollToMapIcon : TutorialCommand
{
	public ScrollToMapIcon( TutorialCommandSchema data )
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
		
		if ( String.IsNullOrEmpty( mData.ParamA ) )
		{
			return;
		}
		
		// Snapping is the default, and only "0" or "false" in any casing in ParamB turns it off.
		bool bSnap = true;
		if ( !String.IsNullOrEmpty( mData.ParamB ) )
		{
			if ( mData.ParamB == "0" || mData.ParamB.ToLower() == "false" )
			{
				bSnap = false;
			}
		}
		
		BaseMap map = BaseMap.CurrentMap;
		if ( map == null )
		{
			return;
		}
		
		string strName = SingletonSpawningMonoBehaviour<DesignerVariables>.Instance.ParseString( mData.ParamA );
		map.SetScrollTarget( strName, bSnap );
	}
}
