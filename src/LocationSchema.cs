/*
 * Campaign-category row for one fight, keyed by fight number, holding its branch and parent fight,
 * requirements and energy cost, enemy stats and equipment per difficulty tier, AI, names, load
 * screen and loot tables. Each tier getter checks the difficulty index against
 * CombatContextManager.DifficultyCount, maps Standard, Veteran and Elite to the _1, _2 and _3
 * field, and returns the _1 field for any other index. GetLootTable_ForFightTier first tries the
 * optional BossProgression table, picked by win count, before falling back to this row's own loot
 * keys.
 */
using System;
using UnityEngine;

[DataBundleClass(Category = "Campaign")]
public class LocationSchema : SchemaMetaDataBase
{
    [DataBundleKey]
    public int Fight;
    public int RelativeFight;

    [DataBundleDefaultValue(0)]
    public int Branch;

    [DataBundleDefaultValue(-1)]
    public int ParentFight;

    [DataBundleDefaultValue("C")]
    public string Position;
    
    [DataBundleField(ColumnWidth = 200)]
    public string Gun_Requirement;
    public int Energy_Cost;

    /// <summary>
    /// The _1, _2 and _3 suffixes here and in the DPS, HP and movement groups are read for
    /// Standard, Veteran and Elite by the getters below.
    /// </summary>
    public int Expected_Player_Level_1;
    public int Expected_Player_Level_2;
    public int Expected_Player_Level_3;

    public float DPS_1;
    public float DPS_2;
    public float DPS_3;

    /// <summary>
    /// Each tier's HP defaults to 1, whereas DPS and movement speed declare no default.
    /// </summary>
    [DataBundleDefaultValue(1f)]
    public float HP_1;
    [DataBundleDefaultValue(1f)]
    public float HP_2;
    [DataBundleDefaultValue(1f)]
    public float HP_3;

    public float Movement_Speed_1;
    public float Movement_Speed_2;
    public float Movement_Speed_3;

    public string Archetype;
    public int AIRailIndex;

    public string Enemy_Gun_UID;
    public string Enemy_Armor_UID;
    public string Enemy_Consumable_UID;

    public string CharacterPawn_UID;

    public int Challenge_Type;


    [DataBundleRecordTableFilter( "Environments" )]
    [DataBundleSchemaFilter(typeof(EnvironmentSchema))]
    [DataBundleField(ColumnWidth = 200)]
    public DataBundleRecordKey Environment;

    /// <summary>
    /// These row-level keys serve when BossProgression yields no row; Grind_Time_Loot_Table is not
    /// read by any method here.
    /// </summary>
    [DataBundleRecordTableFilter( "LootMasterDropTable" )]
    [DataBundleSchemaFilter(typeof(LootMasterDropSchema))]
    public DataBundleRecordKey First_Time_Loot_Table;

    [DataBundleRecordTableFilter( "LootMasterDropTable" )]
    [DataBundleSchemaFilter(typeof(LootMasterDropSchema))]
    public DataBundleRecordKey Second_Time_Loot_Table;

    [DataBundleRecordTableFilter( "LootMasterDropTable" )]
    [DataBundleSchemaFilter(typeof(LootMasterDropSchema))]
    public DataBundleRecordKey Third_Time_Loot_Table;

    [DataBundleRecordTableFilter( "LootMasterDropTable" )]
    [DataBundleSchemaFilter(typeof(LootMasterDropSchema))]
    public DataBundleRecordKey Grind_Time_Loot_Table;

    [DataBundleSchemaFilter(typeof(TaggedString))]
    [DataBundleRecordTableFilter("LocalizedStrings")]
    [DataBundleField(ColumnWidth = 200)]
    public DataBundleRecordKey Name;

    public bool IsBoss;

    public bool IsMoney;

    public int AIDataNodeGroupIndex;

    [DataBundleField(ColumnWidth = 200)]
    [DataBundleRecordTableFilter( "AI" )]
    [DataBundleSchemaFilter(typeof(AISchema))]
    public DataBundleRecordKey AI;

    [DataBundleField(ColumnWidth = 200)]
    [DataBundleRecordTableFilter("LocalizedStrings")]
    [DataBundleSchemaFilter( typeof(TaggedString))]
    public DataBundleRecordKey AIDisplayName;

    /// <summary>
    /// Defaults to the LoadScreen.Default record in the LoadScreen table.
    /// </summary>
    [DataBundleField(ColumnWidth = 200)]
    [DataBundleDefaultValue("LoadScreen.Default")]
    [DataBundleRecordTableFilter("LoadScreen")]
    [DataBundleSchemaFilter(typeof(LoadScreenSchema))]
    public DataBundleRecordKey LoadScreen;

    /// <summary>
    /// Optional table of per-win loot overrides, consulted before the row-level loot keys.
    /// </summary>
    [DataBundleSchemaFilter(typeof(BossProgressionSchema))]
    public DataBundleRecordTable BossProgression;

    /// <summary>
    /// Picks the loot key for a difficulty index and a win count. A matching BossProgression row
    /// supplies its First, Second or Third key; otherwise the row's own key for that tier is used,
    /// and an index outside 0 to DifficultyCount-1 gets First_Time_Loot_Table.
    /// </summary>
    public DataBundleRecordKey GetLootTable_ForFightTier( int difficultyLevel, int winCount)
    {
        if (difficultyLevel >= 0 && difficultyLevel < CombatContextManager.DifficultyCount)
        {
            if (!DataBundleRecordTable.IsNullOrEmpty(BossProgression))
            {
                BossProgressionSchema[] bossProgressionArray = BossProgression.InitializeRecords<BossProgressionSchema>();
                // Rows are matched by Index, not array position: winCount 0 looks for Index 1, and
                // with 5 rows winCount 7 clamps to Index 5, so the top row repeats only if rows
                // are numbered 1 to Length.
                int clampedWinCount = Mathf.Min(winCount + 1, bossProgressionArray.Length);
                // Array.Find gives null when no row carries that Index, which drops to the
                // row-level switch below.
                BossProgressionSchema schema = Array.Find(bossProgressionArray, (BossProgressionSchema row) => { return row.Index == clampedWinCount; });

                if (schema != null)
                {
                    // An index with no case here also misses below and ends at
                    // First_Time_Loot_Table.
                    switch ( difficultyLevel )
                    {
                        case ((int)CombatContextType.Standard): return schema.First_Time_Loot_Table;
                        case ((int)CombatContextType.Veteran):  return schema.Second_Time_Loot_Table;
                        case ((int)CombatContextType.Elite):    return schema.Third_Time_Loot_Table;
                    }
                }
            }

            switch ( difficultyLevel )
            {
                case ((int)CombatContextType.Standard): return First_Time_Loot_Table;
                case ((int)CombatContextType.Veteran):  return Second_Time_Loot_Table;
                case ((int)CombatContextType.Elite):    return Third_Time_Loot_Table;
            }
        }

        return First_Time_Loot_Table;
    }

    /// <summary>
    /// Veteran returns DPS_2; -1 or DifficultyCount returns DPS_1.
    /// </summary>
    public float GetDPS_ForFightTier( int difficultyLevel)
    {
        if (difficultyLevel >= 0 && difficultyLevel < CombatContextManager.DifficultyCount)
        {
            switch ( difficultyLevel )
            {
                case ((int)CombatContextType.Standard): return DPS_1;
                case ((int)CombatContextType.Veteran):  return DPS_2;
                case ((int)CombatContextType.Elite):    return DPS_3;
            }
        }

        return DPS_1;
    }

	/// <summary>
	/// Same tier mapping as the DPS getter, over HP_1 to HP_3.
	/// </summary>
	public float GetHP_ForFightTier( int difficultyLevel ) 
	{
		if( difficultyLevel >= 0 && difficultyLevel < CombatContextManager.DifficultyCount )
		{
			switch( difficultyLevel )
			{
				case ((int)CombatContextType.Standard): return HP_1;
				case ((int)CombatContextType.Veteran):	return HP_2;
				case ((int)CombatContextType.Elite):	return HP_3;
			}
		}
		
		return HP_1;
	}




    /// <summary>
    /// Same mapping over the three movement speeds, defaulting to Movement_Speed_1.
    /// </summary>
    public float GetMovementSpeed_ForFightTier( int difficultyLevel )
    {
        if (difficultyLevel >= 0 && difficultyLevel < CombatContextManager.DifficultyCount)
        {
            switch ( difficultyLevel )
            {
                case ((int)CombatContextType.Standard): return Movement_Speed_1;
                case ((int)CombatContextType.Veteran):  return Movement_Speed_2;
                case ((int)CombatContextType.Elite):    return Movement_Speed_3;
            }
        }

        return Movement_Speed_1;
    }


    /// <summary>
    /// Same mapping over the expected player levels, defaulting to Expected_Player_Level_1.
    /// </summary>
    public int GetExpectedPlayerLevel_ForFightTier( int difficultyLevel)
    {
        if (difficultyLevel >= 0 && difficultyLevel < CombatContextManager.DifficultyCount)
        {
            switch ( difficultyLevel )
            {
                case ((int)CombatContextType.Standard): return Expected_Player_Level_1;
                case ((int)CombatContextType.Veteran):  return Expected_Player_Level_2;
                case ((int)CombatContextType.Elite):    return Expected_Player_Level_3;
            }
        }

        return Expected_Player_Level_1;
    }
}
