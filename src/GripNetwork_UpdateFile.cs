/*
 * Uploads a byte array to a GameSpy cloud file and reports the outcome through a callback.
 * UpdateFile builds the CloudFile and stores the callback, then Unity's per-frame Update polls
 * Upload until the request state reads Complete. WhenDone then passes Success or Failed to the
 * callback and destroys the host GameObject.
 */
using System;
using GripNetwork;
using Gamespy.CloudStorage;
using Gamespy.Common;
using UnityEngine;

// class for updating a cloud file  
public class GripNetwork_UpdateFile : DisposableMonoBehaviour {
    string stackTrace;
    CloudFile cloudFile;
    RequestState updateFileState;

    Action<GripNetwork.Result> mUpdateFileCallback;

    public void UpdateFile(string fileid, byte[] fileData, Action<GripNetwork.Result> UpdateFileCallback) {
        mUpdateFileCallback = UpdateFileCallback;
        // Captured at request time so later warnings show the original caller rather than the
        // frame loop.
        stackTrace = GenericUtils.StackTrace();
        try {
            cloudFile = new CloudFile(GameSpyAccountManager.SecurityToken, fileData, fileid);
        } catch (Exception ex) {
            Debug.LogError("Caught Gamespy Exception:" + ex);
            WhenDone(GripNetwork.Result.Failed);
        }
    }

    void Update() {
        try {
            // updateFileState starts at the enum's default, so the first frame starts the upload
            // and each later frame polls it again.
            if (updateFileState != RequestState.Complete) {
                updateFileState = cloudFile.Upload();
                return;
            }
            // Any result other than CloudSpecificSuccess is reported as Failed.
            if (cloudFile.Result != Gamespy.Common.Result.CloudSpecificSuccess) {
                Debug.LogWarning("GripNetwork_UpdateFile did not succeed:\n" + stackTrace);
                WhenDone(GripNetwork.Result.Failed);
            }
            else
                WhenDone(GripNetwork.Result.Success);
        } catch (Exception ex) {
            Debug.LogError("Caught Gamespy Exception:" + ex);
            WhenDone(GripNetwork.Result.Failed);
            ObjectUtils.DestroyImmediate(gameObject);
        }
    }

    void WhenDone(GripNetwork.Result result) {
        var callback = mUpdateFileCallback;
        if (result != GripNetwork.Result.Success) {
            Debug.LogWarning("GripNetwork_UpdateFile " + result.ToString() + ":\n" + stackTrace);
        }
        // A missing callback is only logged, so cleanup below still runs.
        if (callback != null)
            callback(result);
        else
            Debug.LogError("GripNetwork_UpdateFile callback is null:\n" + stackTrace);
        ObjectUtils.DestroyImmediate(gameObject);
    }
}
