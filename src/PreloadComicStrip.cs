/// <summary>
/// Adds mData's comic strip event to a set held by the ComicStripManager.
/// </summary>
public class PreloadComicStrip : TutorialCommand
{
	public PreloadComicStrip(TutorialCommandSchema data)
		: base(data)
	{
	}
	
	public override void Invoke()
	{
		base.Invoke();
		SingletonMonoBehaviour<ComicStripManager>.Instance.AddToSet(mData.comicStripEvent);
	}
}
