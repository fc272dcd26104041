/*
 * Item-category table of cooldown times per rarity, keyed by an entry count; GetCooldown reads one
 * R{rarity}_time cell from a named table through the data bundle runtime.
 */
using UnityEngine;
using LogLevel = DataBundleRuntime.LogLevel;

[DataBundleClass(Category = "Item")]
public class ItemCooldownSchema
{
    [DataBundleKey(ColumnWidth = 200)]
    public int NumEntries;


    public int R1_time;
    public int R2_time;
    public int R3_time;
    public int R4_time;
    public int R5_time;

    //*------- Static methods -------*

    static public int GetCooldown( string table, int numEntries, int rarity)
    {
        if( DataBundleRuntime.Instance == null )
        {
            Debug.LogWarning("ItemCooldownSchema:GetCooldown called before Lantano was initialized");
            // With no runtime instance, int.MaxValue is returned.
            return int.MaxValue;
        }

        // Rarity 3 gives "R3_time"; a rarity outside 1 to 5 names a field this schema lacks.
        string fieldName = string.Format("R{0}_time", rarity);
        // The row key is the entry count as text, so 4 becomes "4".
        return DataBundleRuntime.Instance.GetValue<int>( typeof(ItemCooldownSchema), table, numEntries.ToString(), fieldName, false, null );
    }
}
