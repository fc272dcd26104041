/*
 * Story-category row pairing a load screen image, marked as a static resource, with a table of
 * LoadScreenElementSchema rows for its text elements.
 */
using DataBundle;
using UnityEngine;

[DataBundleClass(Category = "Story")]
public class LoadScreenSchema
{
    [DataBundleKey]
    public string Name;

    [DataBundleField(ColumnWidth = 200, StaticResource = true, TooltipInfo = "The image that will be shown in the load screen")]
    public Texture2D Image;

    [DataBundleSchemaFilter(typeof(LoadScreenElementSchema))]
    [DataBundleField(ColumnWidth = 200)]
    public DataBundleRecordTable LoadScreenElementTable;
}
