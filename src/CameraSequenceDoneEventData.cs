/// <summary>
/// A camera sequence has finished.
/// </summary>
public class CameraSequenceDoneEventData : GameEventData
{
	public CameraSequence mCameraSequence;

	public CameraSequenceDoneEventData(CameraSequence cameraSequence)
	{
		mCameraSequence = cameraSequence;
	}
}
