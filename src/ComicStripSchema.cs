/*
 * Describes a story comic strip keyed by an event string. It holds separate high-end and low-end
 * prefabs, a camera type, and animation names for the intro, loop and outro phases. It also names
 * the sound theme and sound event to play. IsOneShot and StopSoundWhenComicStripIsHidden default
 * to true when left blank.
 */
using UnityEngine;

[DataBundleClass(Category="Story")]
public class ComicStripSchema
{
    [DataBundleKey] public string Event;

    [DataBundleField(ColumnWidth=200, TooltipInfo="", StaticResource=true)]
    public GameObject HighEndPrefab;
    [DataBundleField(ColumnWidth=200, TooltipInfo="", StaticResource=true)] 
    public GameObject LowEndPrefab;
    [DataBundleField(ColumnWidth=200)] public string AnimationName;
    [DataBundleField(ColumnWidth=200)] public ComicStripManager.CameraType CameraType;
    [DataBundleField(ColumnWidth=200)][DataBundleDefaultValue(true)] public bool IsOneShot;
    [DataBundleField(ColumnWidth=200)] public bool IsSpecificToEnemy;
    [DataBundleField(ColumnWidth=200)]
    [DataBundleSchemaFilter(typeof(USoundThemeSetSchema))]
    public DataBundleRecordKey soundTheme;
    /// <summary>
    /// soundEventName is filtered to event-set records and is chosen alongside the soundTheme
    /// above.
    /// </summary>
    [DataBundleSchemaFilter(typeof(USoundThemeEventSetSchema))]
    [DataBundleField(ColumnWidth=300)]
    public DataBundleRecordKey soundEventName;
    [DataBundleDefaultValue(true)] [DataBundleField(ColumnWidth=300)] public bool StopSoundWhenComicStripIsHidden;
    [DataBundleField(ColumnWidth=200)] public string IntroAnimation;
    [DataBundleField(ColumnWidth=200)] public string LoopAnimation;
    [DataBundleField(ColumnWidth=200)] public string OutroAnimation;
}
