/// <summary>
/// Stops the camera sequences of a type.
/// </summary>
public class CameraSequenceStopEventData : GameEventData
{
	public CameraSequence.CameraSequenceType mType;

	public CameraSequenceStopEventData(CameraSequence.CameraSequenceType type)
	{
		mType = type;
	}
}
