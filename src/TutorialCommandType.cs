/// <summary>
/// Kinds of tutorial command, numbered implicitly from 0 in declaration order, so inserting a
/// member shifts every later value.
/// </summary>
public enum TutorialCommandType
{
    PreloadComicStrip,
    DestroyComicStripSet,
    HideComicStrip,
    HideAllComicStrips,
    GotoMapMenu,
    EnableInput,
    ForceFightButtonSelect,
    SetInputFocusOnGameObject,
    ClearInputExclusiveLayer,
    ForceEquipItem,
    PreloadComicStripSet,
    AddItemToInventory,
    EnableEvents,
    LoadAIDegredationTable,
    ScrollToMapIcon,
    SetCharacterAmmoCount,
    HighlightFight
}
