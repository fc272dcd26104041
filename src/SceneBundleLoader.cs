/*
 * Loads one asset bundle per BundleScene member, named after the member plus ".unity3d". It does
 * this by stepping each BundleLoader coroutine inside its own and re-yielding that coroutine's
 * values. A static instance on a persistent GameObject marks the load as started, so later calls
 * end immediately.
 */
using System;
using System.Collections;
using UnityEngine;

public class SceneBundleLoader : MonoBehaviour
{
    private static SceneBundleLoader instance;

    public static IEnumerator LoadBundles()
    {
        if (instance != null)
        {
            yield break;
        }
        GameObject loaderObject = new GameObject("SceneBundleLoader");
        DontDestroyOnLoad(loaderObject);
        instance = loaderObject.AddComponent<SceneBundleLoader>();
        foreach (BundleScene bundleScene in Enum.GetValues(typeof(BundleScene)))
        {
            string bundleName = bundleScene.ToString() + ".unity3d";
            IEnumerator loading = BundleLoader.LoadBundle(bundleName);
            // Driving MoveNext by hand loads the bundles strictly one after another, in enum value
            // order starting with Global.
            while (loading.MoveNext())
            {
                yield return loading.Current;
            }
        }
    }

    private static string GetFullPath(BundleScene bundleScene)
    {
        string path = "Assets/Scenes/";
        // Only shootout_env01 sits under Environments, giving
        // "Assets/Scenes/Environments/shootout_env01.unity".
        if (bundleScene == BundleScene.shootout_env01)
        {
            path += "Environments/";
        }
        path += bundleScene.ToString();
        path += ".unity";
        return path;
    }

    public enum BundleScene
    {
        Global,
        Shootout,
        ShootingRange,
        shootout_env01,
        ModelViewer
    }
}
