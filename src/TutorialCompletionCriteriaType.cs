/// <summary>
/// Conditions that can mark a tutorial step complete; values follow declaration order, so inserting
/// one shifts later values.
/// </summary>
public enum TutorialCompletionCriteriaType
{
    TouchObject,
    TouchAnywhere,
    PassThrough,
    InShootout,
    MoveCamera,
    ShootXTimes,
    ExitReload,
    EnterReload,
    ShootoutLoading,
    NoActiveComicStrips,
    LoadStatus,
    OnReloadedClip,
    UIMessageRecieved,
    SelectMapIcon,
    OnMenuLoaded,
    OnAmmoCountIsX,
    InventoryItemSelected
}
