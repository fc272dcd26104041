/// <summary>
/// Kinds of requirement a tutorial can check, such as menu or shootout state.
/// </summary>
public enum TutorialRequirementType
{
    TutorialBranchComplete,
    UIButtonAvailable,
    CapmpaignMissionComplete,
    AtMenu,
    InShootout,
    LastFightCompleted,
    NotPlayingAMapBossIntro
}
