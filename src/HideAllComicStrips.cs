/// <summary>
/// Stops every comic strip currently handled by the ComicStripManager, through StopAll.
/// </summary>
public class HideAllComicStrips : TutorialCommand
{
	public HideAllComicStrips( TutorialCommandSchema data )
	: base( data )
	{
	}
	
	public override void Invoke ()
	{
		base.Invoke ();
		SingletonMonoBehaviour<ComicStripManager>.Instance.StopAll();
	}
}
