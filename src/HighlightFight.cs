/// <summary>
/// Highlights one node on the current map. ParamA, expanded by DesignerVariables, names it, and if
/// there is no current map nothing happens.
/// </summary>
public class HighlightFight : TutorialCommand
{
	public HighlightFight( TutorialCommandSchema data )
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
		
		BaseMap map = BaseMap.CurrentMap;
		if ( map == null )
		{
			return;
		}
		
		string name = SingletonSpawningMonoBehaviour<DesignerVariables>.Instance.ParseString( mData.ParamA );
		map.SetNodeToHighlight( name, true );
	}
}
