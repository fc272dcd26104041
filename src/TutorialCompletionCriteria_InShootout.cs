/// <summary>
/// Is complete exactly while a shootout is running and no load is in progress. Update and
/// HandleAction both re-evaluate the same check, so the flag can fall back to false when a load
/// starts or the shootout ends.
/// </summary>
public class TutorialCompletionCriteria_InShootout : TutorialCompletionCriteria
{
	public TutorialCompletionCriteria_InShootout()
	{
		dynamicType = "TutorialCompletionCriteria_InShootout";
	}
	
	public override void Update()
	{
		if(MobsterShootout.UI.LoadingScreen.Exists &&
			!MobsterShootout.UI.LoadingScreen.Instance.LoadInProgress &&
			GameSpecificUtils.IsCurrentlyInShootout())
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
			!MobsterShootout.UI.LoadingScreen.Instance.LoadInProgress &&
			GameSpecificUtils.IsCurrentlyInShootout())
		{
			complete = true;
		}
		else
		{
			complete = false;
		}
	}
}
