/// <summary>
/// The difficulty tiers; their numbers are the tier indices (0 to CombatContextManager.DifficultyCount - 1).
/// </summary>
public enum CombatContextType
{
	Standard,
	Veteran,
	Elite
}
