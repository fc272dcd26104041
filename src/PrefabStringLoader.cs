/*
 * Instantiates the prefab at prefabPath from Resources when enabled and destroys it when disabled;
 * onLoaded must be set before enabling to receive it.
 */
using System;
using UnityEngine;

public class PrefabStringLoader : MonoBehaviour
{
	public string prefabPath;

	[HideInInspector]
	public Action<GameObject> onLoaded;

	GameObject loadedPrefab;

	void OnEnable ()
	{
		if (loadedPrefab == null) {
			loadedPrefab = Instantiate(Resources.Load(prefabPath)) as GameObject;

			if (onLoaded != null)
				onLoaded(loadedPrefab);
		}
	}

	void OnDisable ()
	{
		if (loadedPrefab != null) {
			ObjectUtils.DestroyImmediate(loadedPrefab);
			loadedPrefab = null;
		}

	}
}
