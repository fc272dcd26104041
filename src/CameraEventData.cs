/// <summary>
/// The base of the camera events: which camera they are about.
/// </summary>
public class CameraEventData : GameEventData
{
	public enum CameraType
	{
		Environment,
		Gun,
	}

	public CameraType mType;

	public CameraEventData(CameraType type)
	{
		mType = type;
	}
}
