/*
 * Loot-category master drop row keyed by table ID, with three item drop slots, each a drop chance,
 * a number of pulls and an ItemTableSchema table, plus a CurrencyTableSchema table.
 */
using LogLevel = DataBundleRuntime.LogLevel;

[DataBundleClass(Category = "Loot")]
public class LootMasterDropSchema
{
    [DataBundleKey]
    public string Table_ID;

    public float Item_Chance;						//chance to drop Item
    public int Item_Table_Drop_Attempts;			//how many PULLS will our Item / Gun Manager run
    
	[DataBundleField(ColumnWidth = 200)]
    [DataBundleSchemaFilter(typeof(ItemTableSchema))]
    public DataBundleRecordTable Item_Table_Name;

    /// <summary>
    /// The second and third slots repeat the first slot's chance, attempts and table layout.
    /// </summary>
    public float Item_Chance_2;
    public int Item_Table_Drop_Attempts_2;

	[DataBundleField( ColumnWidth = 200)]
	[DataBundleSchemaFilter(typeof(ItemTableSchema))]
    public DataBundleRecordTable Item_Table_Name_2;

    public float Item_Chance_3;
    public int Item_Table_Drop_Attempts_3;

	[DataBundleField(ColumnWidth = 200)]
    [DataBundleSchemaFilter(typeof(ItemTableSchema))]
    public DataBundleRecordTable Item_Table_Name_3;

    [DataBundleSchemaFilter(typeof(CurrencyTableSchema))]
    public DataBundleRecordTable Currency_Table_Name;
}
