/*
 * Drives startup content updating as a coroutine over a sibling UpdateSystem component.
 * TryToUpdate wipes cached bundle data when a PlayerPrefs flag is set. It then seeds the cache
 * from app-bundled assets whenever the stored version differs from GeneralConfig.Version, and then
 * checks for remote updates if configured. Each stage logs any UpdateSystem error and stops the
 * coroutine. The object survives scene loads.
 */
using UnityEngine;
using System.Collections;

public class UpdateHandler : MonoBehaviour
{
    #region Private Members
    float deltaTime = 0;
    #endregion

    #region Public Members
    public UpdateSystem updateSystem = null;
    #endregion

    #region Properties
    public UpdateSystem.UpdateError Error
    {
        get
        {
            if (updateSystem != null)
            {
                return updateSystem.Error;
            }
            // With no UpdateSystem attached, no error is reported.
            return null;
        }
    }
    #endregion

    #region Class Methods

    // Use this for initialization
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        // TryToUpdate uses this without a null check, so the same GameObject needs an UpdateSystem
        // before the coroutine runs.
        updateSystem = gameObject.GetComponent<UpdateSystem>();
    }

    public IEnumerator TryToUpdate()
    {
        // This is useful while testing to ensure you update to the latest bundle infos
        if (PlayerPrefs.HasKey("ClearBundleInfo"))
        {
            DataBundleRuntime.Clear();
            IEnumerator e = BundleLoader.UnloadAllBundles();
            // The nested enumerator is stepped by hand so its yields pass through to this
            // coroutine's caller.
            while (e.MoveNext()) { yield return e.Current; }
            BundleLoader.UnloadAssetInfo();
            PlayerPrefs.DeleteKey("ClearBundleInfo");
            PlayerPrefs.Save();
            yield return null;
        }

        if (!PlayerPrefs.HasKey("CachedVersion") || PlayerPrefs.GetString("CachedVersion") != GeneralConfig.Version)
        {
            IEnumerator e = updateSystem.InitializeCacheWithAppBundleAssets(false);
            while (e.MoveNext()) { yield return e.Current; }

            // make sure nothing went wrong
            if (updateSystem.Error == null)
            {
                // The version is recorded only after a successful seed, so a failed seed is
                // retried on the next run.
                PlayerPrefs.SetString("CachedVersion", GeneralConfig.Version);
                PlayerPrefs.Save();
            }
            else
            {
                string strErrMsg = "Error during cache initialization: " + updateSystem.Error.type.ToString() + " " + updateSystem.Error.bundleName + " " + updateSystem.Error.bundleVersion;
                Debug.LogError(strErrMsg);

                yield break;
            }
        }

        Debug.Log("app bundle cache ready");

        if (AWSServerConfig.CheckForUpdates)
        {
            Debug.Log("Checking for updates");
            IEnumerator e = updateSystem.BeginUpdate(true);
            while (e.MoveNext()) { yield return e.Current; }

            // make sure nothing went wrong
            if (updateSystem.Error != null)
            {
                string strErrMsg = "Error during update: " + updateSystem.Error.type.ToString() + " " + updateSystem.Error.bundleName + " " + updateSystem.Error.bundleVersion + " " + AWSServerConfig.DownloadUrl;
                Debug.LogError(strErrMsg);

                yield break;
            }
        }
        else
        {
            Debug.Log("Not Checking for updates");
        }

        Debug.Log("initialization of update completed");
    }

    #endregion
}
