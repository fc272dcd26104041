/*
 * Each frame, turns this object to face the same way as the assigned camera, unless none is set or
 * it is disabled.
 */
using UnityEngine;

public class CameraFacingBillboard : MonoBehaviour {

	public Camera billboardCamera;
    public bool yOnly;
    public bool disabled;
	
	void Update() {
        if (billboardCamera != null && !disabled)
        {
            if (yOnly)
            {
                // World up as the hint keeps the object from rolling with the camera.
                transform.LookAt(transform.position + billboardCamera.transform.rotation * Vector3.forward,
                   Vector3.up);
            }
            else
            {
                // The camera's own up copies its roll as well.
                transform.LookAt(transform.position + billboardCamera.transform.rotation * Vector3.forward,
                    billboardCamera.transform.rotation * Vector3.up);
            }
        }
	}
}
