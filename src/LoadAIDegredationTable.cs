/// <summary>
/// Loads the degradation table named by ParamA into the AI character of the running shootout's game
/// mode. If there is no ShootoutManager, game mode or AI character, it does nothing.
/// </summary>
public class LoadAIDegredationTable : TutorialCommand
{
	public LoadAIDegredationTable(TutorialCommandSchema data) 
		: base(data)
	{
	}
	
	public override void Invoke()
	{
		if ( mData == null ) return;
		
		base.Invoke();
		
		if(SingletonMonoBehaviour<ShootoutManager>.Exists)
		{
			GameMode Game = SingletonMonoBehaviour<ShootoutManager>.Instance.GameModeInst;
			if(Game != null)
			{
				AICharacter AI = Game.GetAICharacter();
				if(AI == null)
					return;
				
				AI.LoadDegredationTable( mData.ParamA );
			}
		}
	}
}
