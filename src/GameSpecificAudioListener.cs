using UnityEngine;

/// <summary>
/// The audio listener: it rides on the environment camera during a fight and goes back where it was after.
/// </summary>
public class GameSpecificAudioListener : SingletonMonoBehaviour<GameSpecificAudioListener>
{
	private Transform mOriginalParent;

	public void MoveToEnvironmentCamera()
	{
		mOriginalParent = transform.parent;
		transform.parent = SingletonMonoBehaviour<EnvironmentCameraController>.Instance.EnvironmentCamera.transform;
		transform.localPosition = Vector3.zero;
		transform.localRotation = Quaternion.identity;
	}

	public void ReturnToOriginalTransform()
	{
		transform.parent = mOriginalParent;
		transform.localPosition = Vector3.zero;
		transform.localRotation = Quaternion.identity;
	}
}
