/*
 * Notifications-category row per event name configuring one local notification: whether it is
 * enabled, its localized text key, and a designer-variable key for its scheduled time in minutes.
 */
using DataBundle;

[DataBundleClass(Category="Notifications")]
public class LocalNotificationsSchema
{
    [DataBundleKey]
    [DataBundleField(ColumnWidth = 200)]
    public string EventName;

    [DataBundleField(ColumnWidth = 200)]
    [DataBundleDefaultValue(true)]
    public bool Enabled;

    [DataBundleField(ColumnWidth = 200)]
    [DataBundleSchemaFilter(typeof(TaggedString))]
    [DataBundleRecordTableFilter( "LocalizedStrings" )]
    public DataBundleRecordKey TaggedStringText;

    /// <summary>
    /// Points into the LocalNotifications table of DesignerVariablesSchema rows rather than storing
    /// the minutes directly.
    /// </summary>
    [DataBundleField(ColumnWidth = 200)]
    [DataBundleSchemaFilter(typeof(DesignerVariablesSchema))]
    [DataBundleRecordTableFilter( "LocalNotifications" )]
    public DataBundleRecordKey DVScheduledTimeInMinutes;

    /// <summary>
    /// Defaults to false, like WordWrap elsewhere; only the flag is stored here.
    /// </summary>
    [DataBundleField(ColumnWidth = 200)]
    [DataBundleDefaultValue(false)]
    public bool TimeIsDeterminedByCode;
}
