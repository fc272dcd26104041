/// <summary>
/// Turns a camera on or off.
/// </summary>
public class CameraEnablerEventData : CameraEventData
{
	public bool mbEnable;

	public CameraEnablerEventData(CameraType type, bool bEnable)
		: base(type)
	{
		mbEnable = bEnable;
	}
}
