using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Controls the spawning and and duration of splatter objects in world space.
/// </summary>
public class BloodSplatterer : MonoBehaviour
{
	////////////////////////////
	// Public Properties
	////////////////////////////
	public BloodFader.FaderData faderData;
	public GameObject[] splatters = new GameObject[0];

	//The small count is inclusive, the large count is exclusive.
	//Therefore, you can't ever have more than count max, but you may have less  ranging from min included to max excluded
	public int countMin = 1;
	public int countMax = 1;

	////////////////////////////
	// Private Members
	////////////////////////////
	private List<GameObject> m_splatterObjs = new List<GameObject>();
	
	////////////////////////////
	// Public Methods Implementation
	////////////////////////////
	/// <summary>
	/// Remove all of the generated objects
	/// </summary>
	public void CleanUp()
	{
		// Destroys from a copy, then empties the list.
		GameObject [] splatterObjs = m_splatterObjs.ToArray();
		for ( int i = 0; i < splatterObjs.Length; ++i )
		{
			ObjectUtils.DestroyImmediate(splatterObjs[i]);
		}
		m_splatterObjs.Clear();
	}

	/// <summary>
	/// Splatter blood effect in the main world space near the HUD.
	/// </summary>
	public void Splatter()
	{
		GameObject goGUICamera = GameObject.Find("GUICamera");
		if ( goGUICamera == null )
		{
			return;
		}
		Camera camGUI = goGUICamera.GetComponent<Camera>();
		if ( camGUI == null )
		{
			return;
		}

		// The integer Random.Range excludes max, so countMin 1 and countMax 3 gives 1 or 2. Equal
		// values always give countMin.
		int splatters_count = UnityEngine.Random.Range(countMin, countMax);
		for ( int count = 0; count < splatters_count; ++count )
		{
			// splatters must hold at least one prefab whenever the count is above zero.
			GameObject splatterObj = UnityEngine.Object.Instantiate(splatters[UnityEngine.Random.Range(0, splatters.Length)]) as GameObject;
			if ( splatterObj != null )
			{
				m_splatterObjs.Add(splatterObj);
				BloodFader fader = splatterObj.GetComponent<BloodFader>();
				if ( fader != null )
				{
					// FaderData is a class, so every spawned fader shares this one instance.
					fader.faderData = faderData;
				}
				float cameraHeight = CameraHeight(camGUI);
				float cameraWidth = CameraWidth(camGUI);
				// Scatters splatters across the camera's pixel size, centred on the origin. For
				// example, a width of 960 gives x from -480 to 480. The prefab's z is kept.
				splatterObj.transform.position = new Vector3(-cameraWidth/2+UnityEngine.Random.Range(0,cameraWidth),-cameraHeight/2+UnityEngine.Random.Range(0,cameraHeight),splatterObj.transform.position.z);
				splatterObj.transform.Rotate(new Vector3(0,0,UnityEngine.Random.Range(0,359)));
				splatterObj.transform.localScale *= UnityEngine.Random.Range(1.5f, 2.5f);

				// Only splatters in the upper half move to the Ortho layer.
				if ( splatterObj.transform.position.y > 0.0f )
				{
					splatterObj.layer = LayerMask.NameToLayer("Ortho");
				}
			}
		}
	}

	////////////////////////////
	// Utility Functions
	////////////////////////////
	private float CameraHeight(Camera camera)
	{
		return camera.rect.height * Screen.height;
	}
	
	private float CameraWidth(Camera camera)
	{
		return camera.rect.width * Screen.width;
	}
}
