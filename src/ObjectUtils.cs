using UnityEngine;

/// <summary>
/// Helpers for engine objects.
/// </summary>
public static class ObjectUtils
{
	/// <summary>
	/// Destroys the object at once; a null or already destroyed object is left alone.
	/// </summary>
	public static void DestroyImmediate(Object obj)
	{
		if (obj != null)
		{
			Object.DestroyImmediate(obj);
		}
	}

	public static void SetLayerRecursively(GameObject go, int layer)
	{
		SetLayerRecursively(go.transform, layer);
	}

	/// <summary>
	/// Puts the object and all below it on the layer.
	/// </summary>
	public static void SetLayerRecursively(Transform root, int layer)
	{
		root.gameObject.layer = layer;
		foreach (Transform child in root)
		{
			SetLayerRecursively(child, layer);
		}
	}
}
