/*
 * Declares a Campaign-category data bundle record keyed by an integer Index. Each entry links to a
 * localized name, a location table, a load screen record and a boss map intro. It also holds
 * numbers that place the entry in a tree: XP_Level, Branch, Parent, Position, StartingFight and
 * BranchRegion. EventSchema is a plain property with no data bundle attributes.
 */
using UnityEngine;

[DataBundleClass(Category="Campaign")]
public class CampaignSchema : SchemaMetaDataBase
{	
	public CampaignSchema() {}
	
    [DataBundleKey]
    public int Index;
	
    [DataBundleField(ColumnWidth=200)]
    [DataBundleSchemaFilter(typeof(TaggedString))]
    [DataBundleRecordTableFilter("LocalizedStrings")]
    public DataBundleRecordKey Name;
	
    [DataBundleField(ColumnWidth=200)]
    [DataBundleSchemaFilter(typeof(LocationSchema))]
    public DataBundleRecordTable LocationSchema;
	
    [DataBundleRecordTableFilter("LoadScreen")]
    [DataBundleField(ColumnWidth=200)]
    [DataBundleSchemaFilter(typeof(LoadScreenSchema))]
    [DataBundleDefaultValue("LoadScreen.Default")]
    public DataBundleRecordKey LoadScreenRecord;
	
    public int XP_Level;
	
    [DataBundleDefaultValue(0)]
    public int Branch;

    /// <summary>
    /// Parent defaults to -1 when the column is left blank, while Branch and StartingFight default
    /// to 0 and Position to "C".
    /// </summary>
    [DataBundleDefaultValue(-1)]
    public int Parent;

    [DataBundleDefaultValue("C")]
    public string Position;

    [DataBundleDefaultValue(0)]
    public int StartingFight;
	
    public int BranchRegion;
	
    [DataBundleField(ColumnWidth=200)]
    [DataBundleSchemaFilter(typeof(BossMapIntroSchema))]
    [DataBundleRecordTableFilter("Introductions")]
    public DataBundleRecordKey BossMapIntro;	
	
    public CalendarEventSchema EventSchema { get; set; }
}
