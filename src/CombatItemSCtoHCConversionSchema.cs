/*
 * Stores one SCtoHCConversionFactor float for each ItemLevel key.
 */
using UnityEngine;

[DataBundleClass(Category="Item")]
public class CombatItemSCtoHCConversionSchema
{
    [DataBundleKey] public int ItemLevel;
    [DataBundleField(ColumnWidth=250)] public float SCtoHCConversionFactor;
}
