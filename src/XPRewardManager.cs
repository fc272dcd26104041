/*
 * Looks up fight XP and level rewards from data bundle tables keyed by level number. It also keeps
 * the XP awarded for the last fight so it can be read afterwards. GivePlayerFightReward computes
 * the base amount, adds any stacking XP modifier, then credits the player.
 */
using UnityEngine;
using System.Globalization;

public class XPRewardManager
{
	static int xpGivenLastMatch = 0;
	public static int GetXPGivenLastMatch()
	{
		return xpGivenLastMatch;
	}
	public static void GivePlayerFightReward(int expectedPlayerLevel, int challengeType, bool wonTheFight)
	{
		xpGivenLastMatch = 0;
		GetFightXPBasedOnLevel(expectedPlayerLevel, challengeType, wonTheFight, out xpGivenLastMatch);

		float extraXPPercentage = SaveData.Instance.playerSave.PlayerStats.ModifierManager.GetStackingModifierValues(SpecialModifierNamesEnum.XPEarned).ValueA;
		if(extraXPPercentage > 0)
		{
			// The modifier is applied as a fraction and rounded up: 45 XP with 0.1 gives 4.5, so 5
			// extra and 50 in total.
			int extraXP = Mathf.CeilToInt(xpGivenLastMatch * extraXPPercentage);
			xpGivenLastMatch += extraXP;
		}

		SaveData.Instance.playerSave.PlayerLevel.AddXP(xpGivenLastMatch);
	}

	public static void GetFightXPBasedOnLevel(int expectedPlayerLevel, int challengeType, bool wonTheFight, out int xp)
	{
		if(DataBundleRuntime.Instance == null)
		{
			Debug.LogError("DataBundleRuntime MUST be available at this point...");
			xp = 0;
			return;
		}

	    FightRewardSchema record = DataBundleRuntime.Instance.InitializeRecord<FightRewardSchema>("XPRewardTable", expectedPlayerLevel.ToString());
		if(record == null)
		{
			Debug.LogError("GetFightXPBasedOnLevel: entry not found for expectedPlayerLevel " + expectedPlayerLevel);
			xp = 0;
			return;
		}

		// Challenge types 1 to 5 each pick a column; any other value logs an error and falls back
		// to type 1. A missing runtime or table row gives 0 XP.
		switch(challengeType)
		{
		case 1:
			xp = record.Challenge_Type_1;
			break;
		case 2:
			xp = record.Challenge_Type_2;
			break;
		case 3:
			xp = record.Challenge_Type_3;
			break;
		case 4:
			xp = record.Challenge_Type_4;
			break;
		case 5:
			xp = record.Challenge_Type_5;
			break;
		default:
			Debug.LogError("GetFightXPBasedOnLevel: bad challengeType: " + challengeType);
			xp = record.Challenge_Type_1;
			break;
		}

		if(!wonTheFight)
		{
			//Apply the fail XP scalar to result
			DesignerVariablesSchema failScalarSchema = DataBundleRuntime.Instance.InitializeRecord<DesignerVariablesSchema>("DesignerVariables", "ChallengeFailXPScalar");
			// The scalar is parsed with invariant culture, so a decimal point reads the same in
			// any locale. The int cast then truncates: 45 XP at 0.5 gives 22.
			xp = (int)(xp * float.Parse(failScalarSchema.A, CultureInfo.InvariantCulture));
		}
	}

	/// <summary>
	/// When the runtime or the level row is missing, returns false with defaults of 100 XP required
	/// and no rewards, so callers can tell defaults from table values.
	/// </summary>
	public static bool GetLevelProgressionData(int nextLevel, out float xpRequired, out int scReward, out int hcReward)
	{
		if(DataBundleRuntime.Instance == null)
		{
			Debug.LogError("DataBundleRuntime MUST be available at this point...");
			xpRequired = 100;
			scReward = 0;
			hcReward = 0;
			return false;
		}

		LevelProgressionSchema result = DataBundleRuntime.Instance.InitializeRecord<LevelProgressionSchema>("LevelProgressionTable", nextLevel.ToString());
		if(result == null)
		{
			Debug.LogWarning("GetLevelProgressionData: entry not found for next playerLevel " + nextLevel);
			Debug.LogError("GetLevelProgressionData: entry not found for next playerLevel " + nextLevel);
			xpRequired = 100;
			scReward = 0;
			hcReward = 0;
			return false;
		}

		xpRequired 	= result.XP_Required;
		scReward 	= result.SC_Reward;
		hcReward 	= result.HC_Reward;
		return true;
	}

}
