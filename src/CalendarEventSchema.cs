/*
 * Describes a scheduled event and works out when it runs. The schedule fields (repeat type, year,
 * month, day, weekday, hour, length and preview length) feed calculateStartAndEnd, which computes
 * StartTime once in local server time and caches it. EndTime, PreviewStartTime, TimeUntil,
 * TimeRemaining, IsActive and IsComingSoon all derive from that start, and CHEAT_FORCE_ACTIVE
 * overrides the schedule when set. Prefab fields are loaded on demand by path from the
 * CalendarEvents table and released through UnloadPrefabs.
 */
using System;
using UnityEngine;


[DataBundleClass(Category="Events")]
public class CalendarEventSchema
{
    /// <summary>
    /// Selects which calculate method builds StartTime; only NoRepeat uses the year field.
    /// </summary>
    public enum EventRepeatType
    {
        Daily,
        Weekly,
        Monthly,
        Annually,
        NoRepeat
    }

    /// <summary>
    /// Numbered from 1 so that a cast to int gives the calendar month the DateTime constructor
    /// expects.
    /// </summary>
    public enum EventMonths
    {
        January = 1,
        February,
        March,
        April,
        May,
        June,
        July,
        August,
        September,
        October,
        November,
        December
    }

    [DataBundleKey]
    public string name;

    [DataBundleField(ColumnWidth = 200)]
    [DataBundleRecordTableFilter("LocalizedStrings")]
    [DataBundleSchemaFilter(typeof(TaggedString))]
    public DataBundleRecordKey Title;

    [DataBundleField(ColumnWidth = 200)]
    [DataBundleRecordTableFilter( "LocalizedStrings" )]
    [DataBundleSchemaFilter( typeof(TaggedString) )]
    public DataBundleRecordKey TypeText;
        
    public EventRepeatType repeatType;

    public float sortPriority;

    public int year;
    public EventMonths monthOfYear;
    public int dayOfMonth;
    public DayOfWeek dayOfWeek;
    /// <summary>
    /// Every repeat type starts on the hour with minutes and seconds at 0. hourOfDay must be 0 to
    /// 23 or the DateTime constructor throws.
    /// </summary>
    public int hourOfDay;

    /// <summary>
    /// Both lengths are whole hours, turned into TimeSpans of that many hours.
    /// </summary>
    public int lengthInHours;
    public int previewLengthInHours;

    [DataBundleField(ColumnWidth=300)]
    [DataBundleSchemaFilter(typeof(CampaignSchema))]
    public DataBundleRecordKey EventRegion;

    [DataBundleField(ColumnWidth = 150)]
    public GameObject EventDetailsPrefab;

    [DataBundleField(ColumnWidth = 300)]
    [DataBundleSchemaFilter( typeof(EventThemeSchema) )]
    public DataBundleRecordKey EventTheme;

    [DataBundleField(ColumnWidth = 200)]
    [DataBundleRecordTableFilter("LocalizedStrings")]
    [DataBundleSchemaFilter(typeof(TaggedString))]
    public DataBundleRecordKey Text1;

    [DataBundleField(ColumnWidth = 200)]
    [DataBundleRecordTableFilter("LocalizedStrings")]
    [DataBundleSchemaFilter(typeof(TaggedString))]
    public DataBundleRecordKey Text2;

    [DataBundleField(ColumnWidth = 150)]
    public GameObject ImagePrefab_Small;

    [DataBundleField(ColumnWidth = 150)]
    public GameObject ImagePrefab_Large;

    [DataBundleField(ColumnWidth=200)]
    [DataBundleDefaultValue(true)]
    public bool LocalNotificationsEnabled;

    [DataBundleField(ColumnWidth=200, TooltipInfo="In hours (fractional values are OK, eg 0.5 hours)")]
    [DataBundleDefaultValue(1.0f)]
    public float MinTimeAfterMinimzingToNotify;

    [DataBundleField(ColumnWidth=200)]
    [DataBundleRecordTableFilter("LocalizedStrings")]
    [DataBundleSchemaFilter(typeof(TaggedString))]
    public DataBundleRecordKey EventStarting_NotificationText;

    [DataBundleField(ColumnWidth=200, TooltipInfo="In hours (fractional values are OK, eg 0.5 hours)")]
    [DataBundleDefaultValue(1.0f)]
    public float TimeBeforeEndingToNotify;

    [DataBundleField(ColumnWidth=200)]
    [DataBundleRecordTableFilter("LocalizedStrings")]
    [DataBundleSchemaFilter(typeof(TaggedString))]
    public DataBundleRecordKey EventEnding_NotificationText;

    [DataBundleSchemaFilter(typeof(UIDListSchema))]
    public DataBundleRecordTable UIDChaseList1;

    [DataBundleSchemaFilter(typeof(UIDListSchema))]
    public DataBundleRecordTable UIDChaseList2;

    [DataBundleSchemaFilter(typeof(UIDListSchema))]
    public DataBundleRecordTable UIDChaseList3;

    /// <summary>
    /// Set only after a calculation completes, so StartTime is computed once and later reads reuse
    /// the cached value.
    /// </summary>
    private bool startTimeCalculated = false;

    /// <summary>
    /// Remembered by the Load methods so that UnloadPrefabs releases only what was loaded.
    /// </summary>
    private string eventDetailsPrefabPath;
    private string imagePrefab_SmallPath;
    private string imagePrefab_LargePath;

    public bool? CHEAT_FORCE_ACTIVE { get; set; }
    public bool UseLeftArtIcon { get; set; }

    public GameObject LoadEventDetailsPrefab()
    {
        // The table name is fixed, so the record must sit in CalendarEvents under this name. The
        // loaded prefab replaces the field's value.
        eventDetailsPrefabPath = DataBundleRuntime.Instance.GetValue<string>( typeof( CalendarEventSchema ), "CalendarEvents", name, "EventDetailsPrefab" );
        EventDetailsPrefab = SharedResourceLoader.LoadAsset( eventDetailsPrefabPath ).Resource as GameObject;
        return EventDetailsPrefab;
    }

    public GameObject LoadImagePrefab_Small()
    {
        imagePrefab_SmallPath = DataBundleRuntime.Instance.GetValue<string>( typeof( CalendarEventSchema ), "CalendarEvents", name, "ImagePrefab_Small" );
        ImagePrefab_Small = SharedResourceLoader.LoadAsset( imagePrefab_SmallPath ).Resource as GameObject;
        return ImagePrefab_Small;
    }

    public GameObject LoadImagePrefab_Large()
    {
        imagePrefab_LargePath = DataBundleRuntime.Instance.GetValue<string>( typeof( CalendarEventSchema ), "CalendarEvents", name, "ImagePrefab_Large" );
        ImagePrefab_Large = SharedResourceLoader.LoadAsset( imagePrefab_LargePath ).Resource as GameObject;
        return ImagePrefab_Large;
    }

    /// <summary>
    /// A prefab whose Load method was never called has an empty path and is skipped.
    /// </summary>
    public void UnloadPrefabs()
    {
        if( !string.IsNullOrEmpty( eventDetailsPrefabPath ) )
        {
            SharedResourceLoader.UnloadAsset( eventDetailsPrefabPath );
        }
        if( !string.IsNullOrEmpty( imagePrefab_SmallPath ) )
        {
            SharedResourceLoader.UnloadAsset( imagePrefab_SmallPath );
        }
        if( !string.IsNullOrEmpty( imagePrefab_LargePath ) )
        {
            SharedResourceLoader.UnloadAsset( imagePrefab_LargePath );
        }
    }

    private DateTime _startTime;

    public DateTime StartTime
    {
        get
        {
            // When forced, the start is DateTime.MinValue for true and DateTime.MaxValue for
            // false, so the event reads as long started or never started.
            if( CHEAT_FORCE_ACTIVE.HasValue )
            {
                if( CHEAT_FORCE_ACTIVE.Value )
                {
                    return DateTime.MinValue;
                }
                else
                {
                    return DateTime.MaxValue;
                }
            }

            // If server time was unavailable, the calculation returns without setting the flag.
            // This getter then keeps returning the default DateTime.MinValue and retries on each
            // read.
            if( !startTimeCalculated )
            {
                calculateStartAndEnd();
            }
            return _startTime;
        }
        private set
        {
            _startTime = value;
        }
    }

    public DateTime EndTime
    {
        get
        {
            if( CHEAT_FORCE_ACTIVE.HasValue )
            {
                // Any forced state ends at DateTime.MaxValue, since adding the length to a forced
                // MaxValue start would throw.
                return DateTime.MaxValue;
            }
            return StartTime + new TimeSpan( lengthInHours, 0, 0 );
        }
    }

    public DateTime PreviewStartTime
    {
        get
        {
            // Subtracting the preview length from MinValue would throw, so the start is returned
            // unchanged. This covers both a forced-active event and a start not yet calculated.
            if( StartTime == DateTime.MinValue )
            {
                return StartTime;
            }
            // Example: a start of 18:00 with previewLengthInHours 24 gives a preview start of
            // 18:00 the day before.
            return StartTime - new TimeSpan( previewLengthInHours, 0, 0 );
        }
    }

    public TimeSpan TimeUntil
    {
        get
        {
            DateTime currentLocalTime = ServerTime.GetCurrentLocalTime();

            if (currentLocalTime < StartTime)
            {
                return StartTime - currentLocalTime;
            }
            return TimeSpan.Zero;
        }
    }

    public TimeSpan TimeRemaining
    {
        get
        {
            DateTime currentLocalTime = ServerTime.GetCurrentLocalTime();
            if( currentLocalTime >= StartTime && currentLocalTime < EndTime )
            {
                return EndTime - currentLocalTime;
            }
            return TimeSpan.Zero;
        }
    }

    public bool IsActive
    {
        get
        {
            if( CHEAT_FORCE_ACTIVE.HasValue )
            {
                return CHEAT_FORCE_ACTIVE.Value;
            }
            // Equivalent to the current time lying in [StartTime, EndTime), so a zero-length event
            // is never active.
            return TimeRemaining > TimeSpan.Zero;
        }
    }
    
    public bool IsComingSoon
    {
        get
        {
            if( CHEAT_FORCE_ACTIVE.HasValue )
            {
                return false;
            }
            // True from the preview start up to, but not including, the start.
            return ServerTime.GetCurrentLocalTime() >= PreviewStartTime && TimeUntil > TimeSpan.Zero;
        }
    }

    public void calculateStartAndEnd()
    {
        if(ServerTime.GetCurrentUTCTime() == DateTime.MinValue)
        {
            return;
        }   
        switch( repeatType )
        {
            case EventRepeatType.Daily:
            {
                calculateDaily();
                break;
            }
            case EventRepeatType.Weekly:
            {
                calculateWeekly();
                break;
            }
            case EventRepeatType.Monthly:
            {
                calculateMonthly();
                break;
            }
            case EventRepeatType.Annually:
            {
                calculateAnnually();
                break;
            }
            case EventRepeatType.NoRepeat:
            {
                calculateNoRepeat();
                break;
            }
        }

        startTimeCalculated = true;
    }

    /// <summary>
    /// Example: hourOfDay 22 and lengthInHours 4. At 01:00, today's 22:00 start is later, and
    /// yesterday's 22:00 to 02:00 run covers 01:00, so StartTime becomes yesterday 22:00. At 03:00
    /// it stays today 22:00.
    /// </summary>
    private void calculateDaily()
    {
        DateTime currentLocalTime = ServerTime.GetCurrentLocalTime();
        StartTime = new DateTime( currentLocalTime.Year, currentLocalTime.Month, currentLocalTime.Day, hourOfDay, 0, 0 );

        // Yesterday's occurrence may still be running past midnight.
        UsePreviousOccurrenceIfRunning( currentLocalTime, 1 );
    }

    private void calculateWeekly()
    {
        DateTime currentLocalTime = ServerTime.GetCurrentLocalTime();
        StartTime = new DateTime( currentLocalTime.Year, currentLocalTime.Month, currentLocalTime.Day, hourOfDay, 0, 0 );

        // DayOfWeek runs from Sunday = 0 to Saturday = 6, so the shift is -6 to +6 days within the
        // current Sunday-based week; for example, Wednesday (3) with target Monday (1) gives -2.
        // _startTime is read directly because the StartTime getter would re-enter
        // calculateStartAndEnd while the flag is still false.
        int daysToAdd = (int)dayOfWeek - (int)_startTime.DayOfWeek;
        StartTime = _startTime.AddDays( daysToAdd );

        // Example: Saturday 20:00 with lengthInHours 30, checked on Sunday at 10:00. The +6 shift
        // gives next Saturday, but last Saturday's run lasts until Monday 02:00, so it is used.
        UsePreviousOccurrenceIfRunning( currentLocalTime, 7 );
    }

    /// <summary>
    /// Before the computed start, the occurrence that began daysBack days earlier is used if it
    /// is still running.
    /// </summary>
    private void UsePreviousOccurrenceIfRunning( DateTime currentLocalTime, int daysBack )
    {
        // Reads _startTime rather than StartTime for the same re-entry reason as calculateWeekly;
        // a start already reached is kept.
        if( currentLocalTime < _startTime )
        {
            DateTime prevStart = _startTime.AddDays( -daysBack );
            DateTime prevEnd = prevStart + new TimeSpan( lengthInHours, 0, 0 );
            if( currentLocalTime >= prevStart && currentLocalTime < prevEnd )
            {
                StartTime = prevStart;
            }
        }
    }

    private void calculateMonthly()
    {
        DateTime currentLocalTime = ServerTime.GetCurrentLocalTime();
        // dayOfMonth is clamped to the month's length, so 31 in a 30-day April becomes 30. It must
        // be at least 1 or the constructor throws.
        StartTime = new DateTime( currentLocalTime.Year, currentLocalTime.Month, Mathf.Min( dayOfMonth, DateTime.DaysInMonth( currentLocalTime.Year, currentLocalTime.Month ) ), hourOfDay, 0, 0 );
    }

    private void calculateAnnually()
    {
        DateTime currentLocalTime = ServerTime.GetCurrentLocalTime();
        // The clamp uses the current year, so 29 February becomes the 28th in a non-leap year.
        StartTime = new DateTime( currentLocalTime.Year, (int)monthOfYear, Mathf.Min( dayOfMonth, DateTime.DaysInMonth( currentLocalTime.Year, (int)monthOfYear ) ), hourOfDay, 0, 0 );
    }
    private void calculateNoRepeat()
    {
        // year must be 1 to 9999 and monthOfYear a defined month, or DaysInMonth throws
        // ArgumentOutOfRangeException.
        StartTime = new DateTime( year, (int)monthOfYear, Mathf.Min( dayOfMonth, DateTime.DaysInMonth( year, (int)monthOfYear ) ), hourOfDay, 0, 0 );
    }

    /// <summary>
    /// Logs the start, end and remaining time for every CalendarEvents record. Reading StartTime on
    /// each freshly initialized record triggers its calculation.
    /// </summary>
    public static void DumpEvents()
    {
        DataBundleRecordTable table = new DataBundleRecordTable("CalendarEvents");
        CalendarEventSchema[] records = table.InitializeRecords<CalendarEventSchema>();

        foreach(CalendarEventSchema schema in records)
        {
            Debug.Log(schema.name + " start: " + schema.StartTime.ToLongDateString() + " " + schema.StartTime.ToLongTimeString() +
                " end: " + schema.EndTime.ToLongDateString() + " " + schema.EndTime.ToLongTimeString() + " remaining: " + schema.TimeRemaining.ToString() );
        }
    }
}
