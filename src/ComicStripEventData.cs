/// <summary>
/// A comic strip of a table started or ended.
/// </summary>
public class ComicStripEventData : GameEventData
{
	public enum Context
	{
		OnStart,
		OnEnd,
	}

	public string mstrTableName;
	public string mstrEvent;
	public Context mContext;

	public ComicStripEventData(string strTableName, string strEvent, Context context)
	{
		mstrTableName = strTableName;
		mstrEvent = strEvent;
		mContext = context;
	}
}
