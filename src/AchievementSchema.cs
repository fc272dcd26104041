/*
 * Achievement record keyed by AchievementID, storing only a maxValue.
 */
using UnityEngine;

[DataBundleClass(Category="Achievements")]
public class AchievementSchema 
{
    [DataBundleKey]
    [DataBundleField(ColumnWidth=150)]
    public string AchievementID;

    public float maxValue;
}
