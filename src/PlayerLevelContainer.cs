using System.Collections.Generic;

/// <summary>
/// The player's level and the XP gained toward the next one. Each level reached pays its soft and hard currency
/// rewards and queues a level-up for the popup.
/// </summary>
public class PlayerLevelContainer : SerializableObject
{
	public class PendingLevelUpInfo
	{
		public int Level;
		public int SCReward;
		public int HCReward;
	}

	private int level = 1;
	private float xp;

	public Queue<PendingLevelUpInfo> PendingLevelUps = new Queue<PendingLevelUpInfo>();

	public int Level
	{
		get { return level; }
	}

	/// <summary>XP past a level's requirement carries over to the next level.</summary>
	public void AddXP(float amount)
	{
		xp += amount;
		float xpRequired;
		int scReward;
		int hcReward;
		while (XPRewardManager.GetLevelProgressionData(level + 1, out xpRequired, out scReward, out hcReward) && xp >= xpRequired)
		{
			xp -= xpRequired;
			level++;
			SaveData.Instance.ModifySoftCurrency(scReward, "LEVEL_UP");
			SaveData.Instance.ModifyHardCurrency(hcReward, "CREDIT_IN_GAME_AWARD", "LEVEL_UP");
			PendingLevelUps.Enqueue(new PendingLevelUpInfo { Level = level, SCReward = scReward, HCReward = hcReward });
		}
	}

	protected override void OnSerialize()
	{
		Serialize(ref level, "level", 1);
		Serialize(ref xp, "xp", 0f);
	}
}
