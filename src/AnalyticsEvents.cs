/// <summary>
/// The game's analytics events, each sent to the analytics service under its own name with its values.
/// </summary>
public static class AnalyticsEvents
{
	public static void LogTutorialStep(string branchName, int stepNumber)
	{
		AnalyticsService.LogEvent("TutorialStep", branchName, stepNumber);
	}

	public static void LogTutorialComplete(string branchName)
	{
		AnalyticsService.LogEvent("TutorialComplete", branchName);
	}

	public static void LogMissionCompleted()
	{
		AnalyticsService.LogEvent("MissionCompleted");
	}

	public static void LogMissionFailed()
	{
		AnalyticsService.LogEvent("MissionFailed");
	}

	public static void LogMissionQuit()
	{
		AnalyticsService.LogEvent("MissionQuit");
	}

	public static void LogNeedMoreEnergy()
	{
		AnalyticsService.LogEvent("NeedMoreEnergy");
	}

	public static void LogMysteryBoxOpened(string firstLootUID, string mysteryBoxVersionID, string mysteryBoxId)
	{
		AnalyticsService.LogEvent("MysteryBoxOpened", firstLootUID, mysteryBoxVersionID, mysteryBoxId);
	}

	/// <summary>Tokens bought with hard currency (purchased) or won as loot.</summary>
	public static void LogTokenSource(bool purchased, int rarity, int count)
	{
		AnalyticsService.LogEvent("TokenSource", purchased ? "Purchased" : "Loot", rarity, count);
	}
}
