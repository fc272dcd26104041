using UnityEngine;

[RequireComponent (typeof (Camera))]
public class EnvironmentCameraSettings : MonoBehaviour
{
	//Debug tools
	public bool DrawGizmosWhenUnselected = false;
	
	//This class allows camera settings to live in one place in a prefab, and then the camera settings can be 
	//copied to the actual scene camera once needed
	public void Awake()
	{
		Camera myCamera = gameObject.GetComponent<Camera>();
		// Needs the controller's Awake to have found EnvironmentCamera already; otherwise the copy
		// below throws.
		Camera environmentCamera = SingletonMonoBehaviour<EnvironmentCameraController>.Instance.EnvironmentCamera;
		
		environmentCamera.fieldOfView = myCamera.fieldOfView;
		environmentCamera.nearClipPlane = myCamera.nearClipPlane;
		environmentCamera.farClipPlane = myCamera.farClipPlane;
		
		SingletonMonoBehaviour<CameraShaker>.Instance.transform.position = transform.position;
		SingletonMonoBehaviour<CameraShaker>.Instance.transform.rotation = transform.rotation;
		
		DrawGizmosWhenUnselected = false;
		
		// Removes the whole object, so these settings are applied once per instantiation.
		Destroy(gameObject);
	}
}
