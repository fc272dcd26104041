/*
 * Batches requests to unload unused assets. Callbacks pile up while one
 * Resources.UnloadUnusedAssets operation runs, and Update fires them all once it finishes. Update
 * then resets both fields so a later request starts a fresh operation.
 */
using UnityEngine;

public class ResourceUnloader : SingletonSpawningMonoBehaviour<ResourceUnloader>
{
    #region Private Members

    private AsyncOperation unloadOperation = null;
    private System.Action onUnloadComplete = null;

    #endregion // Private Members

    #region Class Methods

    public void UnloadUnusedAssets(System.Action whenDone)
    {
        Debug.Log("ResourceUnloader - UnloadUnusedAssets");

        if (onUnloadComplete == null)
        {
            onUnloadComplete = whenDone;
        }
        else
        {
            onUnloadComplete += whenDone;
        }

        // A request that arrives mid-unload only adds its callback and joins the running
        // operation.
        if (unloadOperation == null || unloadOperation.isDone)
        {
            unloadOperation = Resources.UnloadUnusedAssets();
            unloadOperation.priority = int.MaxValue;

            DontDestroyOnLoad(this);
        }
    }

    void Update()
    {
        if (unloadOperation != null && unloadOperation.isDone)
        {
            Debug.Log("WE JUST FINISHED UNLOADING");
            GenericUtils.TryInvoke(onUnloadComplete);
            unloadOperation = null;
            onUnloadComplete = null;
        }
    }
    #endregion // Class Methods
}
