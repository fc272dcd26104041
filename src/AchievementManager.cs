using System.Reflection;
using UnityEngine;

/// <summary>
/// The player's progress toward each achievement of the Achievements table: the gameplay stat of the achievement's
/// name against its maximum, reported to the device's game service (here, the log).
/// </summary>
public class AchievementManager : SingletonSpawningMonoBehaviour<AchievementManager>
{
	public void ReportAllAchievementProgress()
	{
		foreach (AchievementSchema achievement in DataBundleRuntime.Instance.InitializeRecords<AchievementSchema>("Achievements"))
		{
			FieldInfo stat = typeof(GameplayStats).GetField(achievement.AchievementID);
			if (stat == null || achievement.maxValue <= 0.0f)
			{
				continue;
			}
			float fProgress = Mathf.Min(1.0f, System.Convert.ToSingle(stat.GetValue(SaveData.Instance.playerSave.GameplayStats)) / achievement.maxValue);
			Debug.Log("Achievement " + achievement.AchievementID + " progress " + (fProgress * 100.0f).ToString("F0") + "%");
		}
	}
}
