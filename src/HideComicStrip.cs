/// <summary>
/// Stops one comic strip, which the ComicStripManager finds by the table and key of
/// mData.comicStripEvent.
/// </summary>
public class HideComicStrip : TutorialCommand
{
	public HideComicStrip( TutorialCommandSchema data )
	: base( data )
	{
	}
	
	public override void Invoke ()
	{
		base.Invoke ();
		string strKey = mData.comicStripEvent.Key;
		SingletonMonoBehaviour<ComicStripManager>.Instance.Stop(mData.comicStripEvent.Table, strKey);
	}
}
