/*
 * Associates a string key with one GameObject asset used for gun reloads.
 */
using UnityEngine;

[DataBundleClass(Category="Gun")]
public class GunReloadAssetSchema
{
    [DataBundleKey]
    public string key;
    public GameObject asset;
}
