/*
 * Extends WeightedListBaseSchema with an Index key and HC and SC amounts for each entry.
 */
using UnityEngine;

[DataBundleClass(Category="Loot")]
public class CurrencyTableSchema : WeightedListBaseSchema
{
    [DataBundleKey] public int Index;
    public int HC;
    public int SC;
}
