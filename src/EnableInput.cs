/// <summary>
/// Turns game input off or on from ParamA, where "0" or "false" in any casing means off. Turning
/// off disables the InputEnabler and makes every GluiScrollable in the scene take input only from
/// the InputEnabler's object. Turning on enables it and clears each scrollable's exclusive object.
/// A null mData does nothing.
/// </summary>
public class EnableInput : TutorialCommand
{
	public EnableInput( TutorialCommandSchema data )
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

		if ( ( mData.ParamA == "0" || mData.ParamA.ToLower() == "false" ) )
		{
			Singleton<InputEnabler>.Instance.Enable(false);
			GluiScrollable[] _scrollables = UnityEngine.Object.FindObjectsOfType(typeof(GluiScrollable)) as GluiScrollable[];
			for(int i = 0; i < _scrollables.Length; ++i )
			{
				_scrollables[i].SetExclusiveInputObject( Singleton<InputEnabler>.Instance.GetGameObject() );
			}
		}
		else
		{
			Singleton<InputEnabler>.Instance.Enable(true);
			GluiScrollable[] _scrollables = UnityEngine.Object.FindObjectsOfType(typeof(GluiScrollable)) as GluiScrollable[];
			for (int i = 0; i < _scrollables.Length; ++i)
			{
				_scrollables[i].SetExclusiveInputObject(null);
			}
		}
	}
}
