/// <summary>
/// Logger singleton for loot, whose constructor names its log "Loot".
/// </summary>
public class LootLogger : LoggerSingleton<LootLogger> 
{
	public LootLogger() 
	{
		SetLoggerName("Loot");
	}
}
