/*
 * Configures a boss map intro. It holds a comic strip from the BossMapIntro table, the
 * LocationSchema records for the launch fight and the boss fight, and the scroll speed toward
 * each, which default to 0.75 and 0.
 */
using UnityEngine;

[DataBundleClass(Category="Story")]
public class BossMapIntroSchema
{
    [DataBundleKey]
    public string Name;

    [DataBundleField(ColumnWidth=200)]
    [DataBundleSchemaFilter(typeof(ComicStripSchema))]
    [DataBundleRecordTableFilter("BossMapIntro")]
    public DataBundleRecordKey ComicStrip;

    [DataBundleField(ColumnWidth=200)]
    [DataBundleSchemaFilter(typeof(LocationSchema))]
    public DataBundleRecordKey LaunchFight;

    [DataBundleField(ColumnWidth=200)]
    [DataBundleSchemaFilter(typeof(LocationSchema))]
    public DataBundleRecordKey BossFight;

    [DataBundleField(ColumnWidth=200)]
    [DataBundleDefaultValue(0.75f)]
    public float ScrollSpeedToLaunchFight;

    [DataBundleField(ColumnWidth=200)]
    [DataBundleDefaultValue(0.0f)]
    public float ScrollSpeedToBossFight;
}
