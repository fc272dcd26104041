/*
 * Completes after the environment camera has turned through more than schema.numRef degrees in
 * total during a shootout. Update samples only while loading is finished and the camera exists.
 * Each time, it adds the angle between the current rotation and the last recorded one.
 */
using UnityEngine;

public class TutorialCompletionCriteria_MoveCamera : TutorialCompletionCriteria
{
	private bool initialized = false;
	
	private Quaternion oldOrientation = new Quaternion();
	private float angleSoFar = 0.0f;
	
	public TutorialCompletionCriteria_MoveCamera()
	{
		dynamicType = "TutorialCompletionCriteria_MoveCamera";
	}
	
	public override void Update()
	{
		if(!Complete &&
			MobsterShootout.UI.LoadingScreen.Exists &&
			!MobsterShootout.UI.LoadingScreen.Instance.LoadInProgress &&
			GameSpecificUtils.IsCurrentlyInShootout() &&
			SingletonMonoBehaviour<EnvironmentCameraController>.Exists &&
			SingletonMonoBehaviour<EnvironmentCameraController>.Instance.EnvironmentCamera != null)
		{
			// The first eligible frame only records the starting rotation, so no angle is counted
			// for it.
			if(!initialized)
			{
				oldOrientation = SingletonMonoBehaviour<EnvironmentCameraController>.Instance.EnvironmentCamera.transform.rotation;
				initialized = true;
			}
			else
			{
				Quaternion newOrientation = SingletonMonoBehaviour<EnvironmentCameraController>.Instance.EnvironmentCamera.transform.rotation;
				
				float newAngle = Quaternion.Angle(newOrientation, oldOrientation);
				angleSoFar += newAngle;
				
				oldOrientation = newOrientation;
			}
			
			// The test is strictly greater: with numRef 10, frames turning 4, 4 and 3 degrees
			// complete on the third frame, at 11.
			if(angleSoFar > schema.numRef)
			{
				complete = true;
			}
		}
	}
}
