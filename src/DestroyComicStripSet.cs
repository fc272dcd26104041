/// <summary>
/// Has the ComicStripManager shut down the comic strip set named by mData's record table.
/// </summary>
public class DestroyComicStripSet : TutorialCommand
{
	public DestroyComicStripSet(TutorialCommandSchema data)
	:base (data)
	{
	}
	
	public override void Invoke ()
	{
		base.Invoke ();
		SingletonMonoBehaviour<ComicStripManager>.Instance.ShutdownSet(mData.comicStripSet.RecordTable);
	}
}
