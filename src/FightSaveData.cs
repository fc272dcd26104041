/// <summary>
/// Holds one fight's attempts and wins for each difficulty tier, under the key used to match it
/// when loading; out-of-range tiers read as 0 and writes to them do nothing.
/// </summary>
public class FightSaveData : SerializableObject
{
	public string SaveDictionaryKey;
	private int[] attempts;
	private int[] wins;
	
	public FightSaveData() : base()
	{
		// The array lengths are fixed here, and OnSerialize and Copy both loop up to the current
		// DifficultyCount.
		attempts = new int[CombatContextManager.DifficultyCount];
		wins = new int[CombatContextManager.DifficultyCount];
	}
	
	public int GetDifficultyAttempts(int difficulty)
	{
		if(difficulty < 0 || difficulty >= attempts.Length)
		{
			
			return 0;
		}
		return attempts[difficulty];
	}
	
	public int GetDifficultyWins(int difficulty)
	{
		if(difficulty < 0 || difficulty >= wins.Length)
		{
			return 0;
		}
		return wins[difficulty];
	}
	
	public void SetDifficultyAttempts(int difficulty, int attemptValue)
	{
		if(difficulty < 0 || difficulty >= attempts.Length)
		{
			return;
		}
		attempts[difficulty] = attemptValue;
	}
	
	public void SetDifficultyWins(int difficulty, int winValue)
	{
		if(difficulty < 0 || difficulty >= wins.Length)
		{
			return;
		}
		wins[difficulty] = winValue;
	}
	
	protected override void OnSerialize()
	{
		// The key comes first, then "Attempts_0" onward, then "Wins_0" onward. The region manager
		// reads the key to choose which live entry to copy into.
		Serialize(ref SaveDictionaryKey, "SaveDictionaryKey");
		for(int i = 0; i < CombatContextManager.DifficultyCount; i++)
		{
			int val = attempts[i];
			Serialize(ref val, "Attempts_" + i);
			attempts[i] = val;
		}
		
		for(int i = 0; i < CombatContextManager.DifficultyCount; i++)
		{
			int val = wins[i];
			Serialize(ref val, "Wins_" + i);
			wins[i] = val;
		}
	}
	
	public void Copy(FightSaveData other)
	{
		SaveDictionaryKey = other.SaveDictionaryKey;
		for(int i = 0; i < CombatContextManager.DifficultyCount; i++)
		{
			attempts[i] = other.attempts[i];
			wins[i] = other.wins[i];
		}
	}
}
