/// <summary>
/// Starts the camera sequences of a type.
/// </summary>
public class CameraSequenceInvokeEventData : GameEventData
{
	public CameraSequence.CameraSequenceType mType;

	public CameraSequenceInvokeEventData(CameraSequence.CameraSequenceType type)
	{
		mType = type;
	}
}
