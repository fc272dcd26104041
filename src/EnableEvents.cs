/// <summary>
/// Sets CombatContextManager's EventsDisabled flag back to false, so events there are no longer
/// switched off.
/// </summary>
public class EnableEvents : TutorialCommand
{
	public EnableEvents( TutorialCommandSchema data )
	: base( data )
	{
	}
	
	public override void Invoke ()
	{
		base.Invoke ();
		Singleton<CombatContextManager>.Instance.EventsDisabled = false;
	}
}
