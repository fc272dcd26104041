/// <summary>
/// Completes whenever no load is in progress, with no other condition. Update and HandleAction both
/// re-check the loading screen, so the flag is false while a load runs or no loading screen exists,
/// and true otherwise.
/// </summary>
public class TutorialCompletionCriteria_PassThrough : TutorialCompletionCriteria
{
	public TutorialCompletionCriteria_PassThrough()
	{
		dynamicType = "TutorialCompletionCriteria_PassThrough";
	}
	
	public override void Update()
	{
		if(MobsterShootout.UI.LoadingScreen.Exists &&
			!MobsterShootout.UI.LoadingScreen.Instance.LoadInProgress)
		{
			complete = true;
		}
		else
		{
			complete = false;
		}
	}
	
	public override void Activate ()
	{
		base.Activate ();
	}
	
	public override void LogDetails ()
	{
		base.LogDetails ();
	}
	
	public override void HandleAction( string action, UnityEngine.GameObject sender, object data )
	{
		if(MobsterShootout.UI.LoadingScreen.Exists &&
			!MobsterShootout.UI.LoadingScreen.Instance.LoadInProgress)
		{
			complete = true;
		}
		else
		{
			complete = false;
		}
	}
}
