/*
 * Holds one boss progression step by integer Index: its energy cost and three keys into
 * LootMasterDropTable, one each for the first, second and third time.
 */
using System;
using UnityEngine;

[DataBundleClass(Category="Campaign")]
public class BossProgressionSchema
{
    [DataBundleKey]
    public int Index;

    public int EnergyCost;

    [DataBundleSchemaFilter(typeof(LootMasterDropSchema))]
    [DataBundleRecordTableFilter("LootMasterDropTable")]
    public DataBundleRecordKey First_Time_Loot_Table;

    [DataBundleSchemaFilter(typeof(LootMasterDropSchema))]
    [DataBundleRecordTableFilter("LootMasterDropTable")]
    public DataBundleRecordKey Second_Time_Loot_Table;

    [DataBundleSchemaFilter(typeof(LootMasterDropSchema))]
    [DataBundleRecordTableFilter("LootMasterDropTable")]
    public DataBundleRecordKey Third_Time_Loot_Table;
}
