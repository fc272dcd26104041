using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LoadSceneBundles : MonoBehaviour {

    /// <summary>
    /// Set once every request has finished, even if some failed; failures appear only in the error
    /// log.
    /// </summary>
    public static bool ready = false;

	/// <summary>
	/// The scene bundle names.
	/// </summary>
    private static string[] sceneBundleNames =
    {
        "lineup_env.unity3d",
        "lineup_menu.unity3d",
		"ModelViewer.unity3d",
        "safehouse_env.unity3d",
        "safehouse_menu.unity3d",
        "Shootout.unity3d",
        "shootout_env01.unity3d"
    };

	/// <summary>
	/// The AssetBundle request.
	/// </summary>
    private WWW[] www;

    /// <summary>
    /// The <see cref="UnityEngine.AssetBundle"/> instance
    /// </summary>
    private AssetBundle[] bundleInstance;

    /// <summary>
    /// All requests are started before any is awaited, so the loads overlap.
    /// </summary>
    IEnumerator Start()
	{
		this.www = new WWW[sceneBundleNames.Length];
        this.bundleInstance = new AssetBundle[sceneBundleNames.Length];

		// make WWW calls
		for(int ii = 0; ii < sceneBundleNames.Length; ++ii)
		{
			// With a fixed version of 0, a bundle already cached under the same URL is reused
			// rather than reloaded.
			this.www[ii] = WWW.LoadFromCacheOrDownload( "file://" + Application.streamingAssetsPath + "/AssetBundles/" + sceneBundleNames[ii], 0 );
		}

		// wait for all WWW calls
		for(int ii = 0; ii < sceneBundleNames.Length; ++ii)
		{
			while(!this.www[ii].isDone)
			{
				yield return null;
			}
		}

		// error check, assign bundles
		for(int ii = 0; ii < sceneBundleNames.Length; ++ii)
		{
			if(!string.IsNullOrEmpty(this.www[ii].error))
			{
				Debug.LogError(this.www[ii].error);
			}

            // The bundles are kept in this field so they stay referenced for the component's
            // lifetime.
            this.bundleInstance[ii] = this.www[ii].assetBundle;
		}

        Debug.Log("Ready!");
        ready = true;
	}

}
