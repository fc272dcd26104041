/// <summary>
/// Primary stats accepted: Power and Health, each with a percentage variant.
/// </summary>
public enum ValidPrimaryStatsEnum
{
    Power,
    PowerPercentage,
    Health,
    HealthPercentage
}
