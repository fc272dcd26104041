/*
 * For each material type, names the FXSchema record to play on a hit and a separate FXSchema
 * record for the decal.
 */
using UnityEngine;

[DataBundleClass(Category="FX")]
public class HitReactionSchema
{
    [DataBundleField(ColumnWidth=200)]
    [DataBundleKey] public HitReactionFX.MaterialTypeEnum MaterialType;
    [DataBundleField(ColumnWidth=200)]
    [DataBundleSchemaFilter(typeof(FXSchema))]
    public DataBundleRecordKey Fx;
    [DataBundleField(ColumnWidth=200)]
    [DataBundleSchemaFilter(typeof(FXSchema))]
    public DataBundleRecordKey DecalFx;
}
