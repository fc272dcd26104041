/*
 * Describes a named effect: a visual prefab to spawn, a sound theme and event, and a bone name.
 * Flags say whether particles loop, which kinds of parts the effect contains, and whether it is
 * enabled on low-end and high-end devices. Both device flags default to true.
 */
using UnityEngine;

[DataBundleClass(Category="FX")]
public class FXSchema
{
    [DataBundleField(ColumnWidth=200)]
    [DataBundleKey] public string name;
    [DataBundleField(ColumnWidth=200)] public string Description;
    [DataBundleField(ColumnWidth=200, TooltipInfo="The Visual Prefab to Spawn", StaticResource=true)]
    public GameObject visualFx;
    [DataBundleField(ColumnWidth=200)]
    [DataBundleSchemaFilter(typeof(USoundThemeSetSchema))]
    public DataBundleRecordKey soundTheme;
    [DataBundleSchemaFilter(typeof(USoundThemeEventSetSchema))]
    [DataBundleField(ColumnWidth=300)]
    public DataBundleRecordKey soundEventName;
    [DataBundleField(ColumnWidth=200)] public string BoneName;
    [DataBundleField(ColumnWidth=150)] public bool LoopParticleFX;
    [DataBundleField(ColumnWidth=150)] public bool HasParticleFxs;
    [DataBundleField(ColumnWidth=150)] public bool HasAnimatedObjects;
    [DataBundleField(ColumnWidth=120)][DataBundleDefaultValue(true)] public bool EnableOnLowEnd;
    [DataBundleField(ColumnWidth=120)][DataBundleDefaultValue(true)] public bool EnableOnHighEnd;
}
