using UnityEngine;

/// <summary>
/// The points of a first-person gun model that the code places things at, set in the gun's prefab.
/// </summary>
public class GunTransforms : MonoBehaviour
{
	public Transform MuzzleFlashTransform;
	public Transform FxTransform1;
	public Transform FxTransform2;
	public Transform CylinderTransform;
	public Transform[] ChamberTransforms = new Transform[0];
	public GameObject CritFx;
}
