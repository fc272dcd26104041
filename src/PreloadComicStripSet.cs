/// <summary>
/// Loads the comic strip set named by mData's record table. Missing data or an empty table name
/// skips everything, including base.Invoke.
/// </summary>
public class PreloadComicStripSet : TutorialCommand
{
	public PreloadComicStripSet(TutorialCommandSchema data)
	:base (data)
	{
	}
	
	public override void Invoke ()
	{
		if ( mData == null ||
			mData.comicStripSet == null ||
			string.IsNullOrEmpty(mData.comicStripSet.RecordTable) )
		{
			return;
		}
		
		base.Invoke ();
		SingletonMonoBehaviour<ComicStripManager>.Instance.LoadSet(mData.comicStripSet.RecordTable);
	}
}
