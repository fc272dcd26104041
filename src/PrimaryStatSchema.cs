/// <summary>
/// Pairs each loadout slot type, used as the key so each type has one record, with its primary
/// stat, a localized short label and a format string.
/// </summary>
[DataBundleClass(Category = "Item")]
public class PrimaryStatSchema
{
	[DataBundleKey]								public LoadoutSlotTypeEnum	ItemType;
	[DataBundleField(ColumnWidth = 150)]			public ValidPrimaryStatsEnum PrimaryStat;
	[DataBundleField(ColumnWidth = 200, TooltipInfo = "Should be like 'PWR'"), DataBundleSchemaFilter(typeof(TaggedString), false)]
													public DataBundleRecordKey StatString;
	[DataBundleField(ColumnWidth = 150)]			public string FormatString;
}
