using UnityEngine;

/// <summary>
/// The gun's crosshair; its size in screen units follows the spread of the shots.
/// </summary>
public class GunReticle : MonoBehaviour
{
	public void SetExpansion(float fSize)
	{
		transform.localScale = new Vector3(fSize, fSize, 1.0f);
	}
}
