/*
 * Story-category row describing one text element of a load screen: a localized string key, color,
 * glyph scale, position, rotation, scale, and wrap and shrink flags. Rows are grouped into tables
 * that LoadScreenSchema references.
 */
using DataBundle;
using UnityEngine;

[DataBundleClass(Category = "Story")]
public class LoadScreenElementSchema
{
    [DataBundleKey]
    public string Name;

    /// <summary>
    /// Text must be a TaggedString key from the LocalizedStrings table.
    /// </summary>
    [DataBundleField(ColumnWidth = 200)]
    [DataBundleRecordTableFilter( "LocalizedStrings" )]
    [DataBundleSchemaFilter(typeof(TaggedString))]
    public DataBundleRecordKey Text;
    public Color TextColor;
    [DataBundleDefaultValue(1f)]
    public float GlyphScale;
    public float PositionX;
    public float PositionY;
    public float PositionZ;
    public float RotationX;
    public float RotationY;
    public float RotationZ;
    /// <summary>
    /// Scale defaults to 1 on each axis, as does GlyphScale.
    /// </summary>
    [DataBundleDefaultValue(1f)]
    public float ScaleX;
    [DataBundleDefaultValue(1f)]
    public float ScaleY;
    [DataBundleDefaultValue(1f)]
    public float ScaleZ;
    [DataBundleDefaultValue(false)]
    public bool WordWrap;
    [DataBundleDefaultValue(true)]
    public bool Shrink;
}
