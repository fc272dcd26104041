/// <summary>
/// Completes once the player starts reloading and then releases the touch. HandleAction waits for
/// an "EnterReload" action whose data is the player's current gun. It counts that action only when
/// loading has finished, a shootout is running and the game mode is SPSingle, and then sets
/// completeOnRelease. From then on, Update sets complete on the first frame where finger 0 is not
/// down, so the step ends on release rather than on the touch itself.
/// </summary>
public class TutorialCompletionCriteria_EnterReload : TutorialCompletionCriteria
{
	private bool completeOnRelease = false;
	
	public TutorialCompletionCriteria_EnterReload()
	{
		dynamicType = "TutorialCompletionCriteria_EnterReload";
	}
	
	public override void Update ()
	{
		if( completeOnRelease
		   && SingletonMonoBehaviour<InputManager>.Exists)
		{
			FingerInfo info = SingletonMonoBehaviour<InputManager>.Instance.GetFingerInfo(0);
			if( !info.IsFingerDown )
			{
				complete = true;
			}
		}
	}
	
	public override void HandleAction (string action, UnityEngine.GameObject sender, object data)
	{
		if( !Complete
		   && !completeOnRelease
		   && SingletonMonoBehaviour<MobsterShootout.UI.LoadingScreen>.Exists
		   && !MobsterShootout.UI.LoadingScreen.Instance.LoadInProgress
		   && GameSpecificUtils.IsCurrentlyInShootout()
		   && 	SingletonMonoBehaviour<ShootoutManager>.Exists
		   && 	SingletonMonoBehaviour<ShootoutManager>.Instance.GetGameMode() != null
		   &&	SingletonMonoBehaviour<ShootoutManager>.Instance.GetGameMode().GetGameModeType() == EGameModeType.SPSingle )
		{
			PlayerCharacter playerCharacter = SingletonMonoBehaviour<ShootoutManager>.Instance.GameModeInst.GetPlayerCharacter();
			if(playerCharacter != null
			   && playerCharacter.GetGun() != null)
			{
				if( data != null
				   && data == (object)playerCharacter.GetGun()
				   && action=="EnterReload" )
				{
					completeOnRelease = true;
				}
			}
		}
	}
}
