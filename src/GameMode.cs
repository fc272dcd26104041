using UnityEngine;

/// <summary>
/// One match between the player and the enemy of the current fight: creates both characters, runs them each frame,
/// takes the fight's UI actions and names the menu to return to.
/// </summary>
public class GameMode : IGameMode
{
	/// <summary>
	/// The pause popup's quit button.
	/// </summary>
	public const string QuitAction = "FLEE_GAME";

	protected PlayerCharacter mPlayer;
	protected AICharacter mAI;

	public void Initialize()
	{
		mPlayer = new GameObject("PlayerCharacter").AddComponent<PlayerCharacter>();
		mPlayer.Initialize();

		LocationSchema location = Singleton<CombatContextManager>.Instance.CurrentFightData.fightRecord;
		mAI = new GameObject("AICharacter").AddComponent<AICharacter>();
		mAI.Initialize(location.Archetype, location.CharacterPawn_UID, location.Enemy_Gun_UID, location.Enemy_Armor_UID, location);
	}

	public void UpdateGameMode()
	{
		mPlayer.UpdateLogic();
		mAI.UpdateLogic();
	}

	public void Shutdown()
	{
		mPlayer.Shutdown();
		mAI.Shutdown();
		Object.Destroy(mPlayer.gameObject);
		Object.Destroy(mAI.gameObject);
	}

	/// <summary>
	/// Quitting resumes the game first, since a result stops the pause from changing.
	/// </summary>
	public bool HandleAction(string action, GameObject sender, object actionData)
	{
		if (action == QuitAction)
		{
			SingletonMonoBehaviour<ShootoutManager>.Instance.PauseGame(false);
			SingletonMonoBehaviour<ShootoutManager>.Instance.SetMatchResult(ShootoutManager.MatchResult.PlayerQuit);
			SingletonMonoBehaviour<ShootoutManager>.Instance.RequestShutdown();
			return true;
		}
		return false;
	}

	public virtual EGameModeType GetGameModeType()
	{
		return EGameModeType.None;
	}

	public int GetGameModeKindInfo()
	{
		return 0;
	}

	public bool IsATutorialMode()
	{
		return false;
	}

	/// <summary>
	/// The map, which the loading screen opens as it finishes unloading the fight.
	/// </summary>
	public string GetPostGameMenu()
	{
		return "Menu_EnterMap";
	}

	public PlayerCharacter GetPlayerCharacter()
	{
		return mPlayer;
	}

	public AICharacter GetAICharacter()
	{
		return mAI;
	}

	public Character GetCharacterByType(Character.Type type)
	{
		switch (type)
		{
			case Character.Type.Player:
				return mPlayer;
			case Character.Type.AI:
				return mAI;
		}
		return null;
	}
}
