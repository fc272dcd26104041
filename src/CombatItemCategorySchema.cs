/*
 * Describes one item category record keyed by uid. It holds a type string, a loadout slot, a
 * weapon type, and references to the tables for stat translation, level progression, upgrades,
 * modifiers, token and hurry costs, and sale value. Each reference is filtered to one schema, so
 * the editor only offers tables of the matching type.
 */
using UnityEngine;

[DataBundleClass(Category="Item")]
public class CombatItemCategorySchema
{
    [DataBundleKey] public int uid;
	
    public string Type;
	
    public LoadoutSlotTypeEnum LoadoutSlotType;
	
    public WeaponTypeEnum WeaponType;
	
    [DataBundleField(ColumnWidth=200)]
    [DataBundleSchemaFilter(typeof(StatTranslationSchema))]
    public DataBundleRecordTable StatTranslationTable;

    [DataBundleField(ColumnWidth=200)]
    [DataBundleSchemaFilter(typeof(CombatItemProgressionSchema))]
    public DataBundleRecordTable ProgressionTable;
	
    [DataBundleField(ColumnWidth=200)]
    [DataBundleSchemaFilter(typeof(UpgradeProgressionSchema))]
    public DataBundleRecordTable UpgradeProgressionTable;
	
    /// <summary>
    /// UpgradeAndModifierCounts is a DataBundleRecordKey rather than a DataBundleRecordTable. It
    /// therefore names one row of UpgradeAndModifierCountsSchema, not a whole table.
    /// </summary>
    [DataBundleField(ColumnWidth=200)]
    [DataBundleSchemaFilter(typeof(UpgradeAndModifierCountsSchema))]
    public DataBundleRecordKey UpgradeAndModifierCounts;

    [DataBundleField(ColumnWidth=200)]
    [DataBundleSchemaFilter(typeof(ModifierSchema))]
    public DataBundleRecordTable ModifierTable;
	
    [DataBundleField(ColumnWidth=200)]
    [DataBundleSchemaFilter(typeof(ItemUpgradeAndModifierCostSchema))]
    public DataBundleRecordTable UpgradeAndModifierCostTable;

    [DataBundleField(ColumnWidth=200)]
    [DataBundleSchemaFilter(typeof(ItemUpgradeTokenCostSchema))]
    public DataBundleRecordTable UpgradeTokenCostTable;
	
    [DataBundleField(ColumnWidth=200)]
    [DataBundleSchemaFilter(typeof(ItemHurryUpgradeCostSchema))]
    public DataBundleRecordTable HurryUpgradeCostTable;
	
    [DataBundleField(ColumnWidth=200)]
    [DataBundleSchemaFilter(typeof(ItemModifierTokenCostSchema))]
    public DataBundleRecordTable ModifierTokenCostTable;

    [DataBundleField(ColumnWidth=200)]
    [DataBundleSchemaFilter(typeof(ItemSaleValueSchema))]
    public DataBundleRecordTable SellValueTable;
}
