/*
 * Keyed settings record holding a floater lifetime and a background prefab.
 */
using UnityEngine;

[DataBundleClass(Category="FX")]
public class FloatingTextManagerSchema
{
    [DataBundleKey] public int key;
    public float floaterLifetime;
	public GameObject bgPrefab;
}
