using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Singleton class that handles hit reaction behaviors for each type of collider that shares the same name.
/// The first time HitReactionManager is referenced it will initialize itself to start listening for events.
/// </summary>
public class HitReactionManager : Singleton<HitReactionManager>
{
    /// <summary>
    /// Delegate for hit reactions to conform to
    /// </summary>
    /// <param name="e"></param>
    public delegate void OnHitDelegate(ReactToHitEvent e);
    /// <summary>
    /// Dictionary listing all of the listeners/actions for a particular collider type. The string type is the name of the
    /// collider and the OnHit event is the delegate of all objects with that collider.
    /// </summary>
    private Dictionary<string, OnHitDelegate> registeredHitReactions;
    /// <summary>
    /// These objects are the defaults to hit reaction events that don't have a defined response
    /// </summary>
    SimpleFXManager DefaultShotFXManagerInst;
    MultipleFXManager mEnvFxManager;
    MultipleFXManager mEnvDecalFxManager;

    /// <summary>
    /// A dictionary of all collider types to ignore. Listeners will not receive message about these collider names
    /// </summary>
    private Dictionary<string, string> mMapExclusionList;
    private SpawnFxParams mFxParams;
    private GameObject mObjHitReactionFxManager;

    /// <summary>
    /// Initialize HitReactionManager and start listening for events
    /// </summary>
    public void Initialize()
    {
        // Must run before any Register or Unregister call or hit, since those use these tables
        // without null checks.
        registeredHitReactions = new Dictionary<string, OnHitDelegate>();
        mMapExclusionList = new Dictionary<string, string>();

        GameObject defaultShotFX = new GameObject("DefaultShotFXs");
        // Parented under the environment root, so it is destroyed along with it.
        defaultShotFX.transform.parent = SingletonMonoBehaviour<EnvironmentRoot>.Instance.gameObject.transform;
        HitReactionSchema defaultHit = HitReactionFX.GetHitReactionRecord(HitReactionFX.MaterialTypeEnum.Default);
        FXObject defaultFXObject = HitReactionFX.GetFXObjectForMaterial(defaultHit);
        DefaultShotFXManagerInst = new SimpleFXManager(defaultFXObject, defaultShotFX, 7);

        mObjHitReactionFxManager = new GameObject("HitReactionFxManager");
        mObjHitReactionFxManager.transform.parent = SingletonMonoBehaviour<EnvironmentRoot>.Instance.gameObject.transform;
        mEnvFxManager = new MultipleFXManager(mObjHitReactionFxManager, 10);

        int maxDecals = 10;
        // The designer variable sets the decal pool size, with 10 used when it is absent.
        SingletonSpawningMonoBehaviour<DesignerVariables>.Instance.TryGetVariable<int>("Fx","MaxDecalsInPool",out maxDecals, 10, false);
        mEnvDecalFxManager = new MultipleFXManager(mObjHitReactionFxManager, maxDecals);

        // A single params object is reused for every default spawn and reset each time, so holding
        // a reference to it is not stable.
        mFxParams = new SpawnFxParams();

        // Subscribed last, so OnHit never runs before the managers exist.
        SingletonMonoBehaviour<GameEventBroker>.Instance.SubscribeForEvent<ReactToHitEvent>(OnHit);
    }

    /// <summary>
    /// Stop listening for events, clear references, and shutdown HitReactionManager
    /// </summary>
    public void Shutdown()
    {
        if (mMapExclusionList != null)
        {
            mMapExclusionList.Clear();
            mMapExclusionList = null;
        }

        if (DefaultShotFXManagerInst != null)
        {
            DefaultShotFXManagerInst = null;
        }

        if (mObjHitReactionFxManager != null)
        {
            // Destroying the holder also destroys every child parented under it.
            GameObject.Destroy(mObjHitReactionFxManager);
            mObjHitReactionFxManager = null;
        }

        // Unsubscribed before the reaction table is cleared and nulled.
        SingletonMonoBehaviour<GameEventBroker>.Instance.UnsubscribeForEvent<ReactToHitEvent>(OnHit);
        if (registeredHitReactions != null)
        {
            registeredHitReactions.Clear();
            registeredHitReactions = null;
        }

        // Assumes Initialize ran, since these managers are not null-checked.
        mEnvFxManager.Shutdown();
        mEnvDecalFxManager.Shutdown();

        mEnvFxManager = null;
        mEnvDecalFxManager = null;

        mFxParams = null;
    }

    /// <summary>
    /// Register a delegate method to a collider type
    /// </summary>
    /// <param name="colliderName">collider name to listen for</param>
    /// <param name="onHit">reference to the function to associate with the collider</param>
    public void RegisterHitReaction(string colliderName, OnHitDelegate onHit)
    {
        // Handlers for one name combine into a multicast delegate and run in registration order.
        // The same handler added twice runs twice.
        if (registeredHitReactions.ContainsKey(colliderName))
        {
            registeredHitReactions[colliderName] = registeredHitReactions[colliderName] + onHit;
        }
        else
        {
            registeredHitReactions.Add(colliderName, onHit);
        }
    }

    /// <summary>
    /// Unregister a collider type/listener from HitReactionManager
    /// </summary>
    /// <param name="colliderName">name of the collider to remove</param>
    /// <param name="onHit">reference to the method to remove</param>
    public void UnregisterHitReaction(string colliderName, OnHitDelegate onHit)
    {
        // Returns quietly after Shutdown, when the table is null.
        if (registeredHitReactions == null) { return; }

        if (registeredHitReactions.ContainsKey(colliderName))
        {
            registeredHitReactions[colliderName] = registeredHitReactions[colliderName] - onHit;
            // Removing the last handler leaves null, so the key is dropped and that name falls
            // back to the default effect.
            if (registeredHitReactions[colliderName] == null)
            {
                registeredHitReactions.Remove(colliderName);
            }
        }
    }

    /// <summary>
    /// Register a single collider to exclude from hit reaction events
    /// </summary>
    /// <param name="colliderName">collider to ignore</param>
    public void RegisterExclusion(string colliderName)
    {
        RegisterExclusion(new string[] { colliderName });
    }

    /// <summary>
    /// Register a list of collider types to exclude from hit reaction events
    /// </summary>
    /// <param name="colliderNames">array of colliders to ignore</param>
    public void RegisterExclusion(string[] colliderNames)
    {
        foreach (string cn in colliderNames)
        {
            // Works as a set: values are unused and duplicates ignored. One Unregister removes a
            // name however often it was added.
            if (!mMapExclusionList.ContainsKey(cn))
            {
                mMapExclusionList.Add(cn, string.Empty);
            }
        }
    }

    /// <summary>
    /// Unregister a single collider to exclude from hit reaction events
    /// </summary>
    /// <param name="colliderName">collider to ignore</param>
    public void UnregisterExclusion(string colliderName)
    {
        UnregisterExclusion(new string[] { colliderName });
    }

    /// <summary>
    /// Unregister a list of collider types to exclude from hit reaction events
    /// </summary>
    /// <param name="colliderNames"></param>
    public void UnregisterExclusion(string[] colliderNames)
    {
        foreach (string cn in colliderNames)
        {
            if (mMapExclusionList.ContainsKey(cn))
            {
                mMapExclusionList.Remove(cn);
            }
        }
    }

    protected void OnHit(object sender, GameEventData eData)
    {
        // The direct cast throws for any other event type. Null data passes the cast and is
        // rejected below.
        ReactToHitEvent hit = (ReactToHitEvent)eData;
        if (hit == null || hit.HitInfo.collider == null)
        {
            return;
        }

        // Matching is by collider object name, so all colliders sharing a name share handlers and
        // exclusions.
        ReactToHit(hit.HitInfo.collider.name, hit);
    }

    protected void ReactToHit(string colliderName, ReactToHitEvent e)
    {
        // An exclusion wins over any registered handler.
        if (mMapExclusionList.ContainsKey(colliderName))
            return;

        if (registeredHitReactions.ContainsKey(colliderName))
        {
            registeredHitReactions[colliderName](e);
        }
        else
        {
            // The shared params are reset first, so nothing from the previous hit carries over.
            SpawnFxParams.Reset(mFxParams);
            mFxParams.Position = e.HitInfo.point;
            mFxParams.Normal = e.HitInfo.normal;
            DefaultShotFXManagerInst.Spawn(mFxParams);
        }
    }

    public void AddFx<T>(HitReactionFX.MaterialTypeEnum materialType, FXObject fxDataObject, FXObject fxDecalDataObject) where T : BaseFXManager
    {
        if (mEnvFxManager != null)
        {
            // Entries are keyed by the material's enum name. T picks the effect manager type,
            // while decals always use SimpleFXManager and are added only when given.
            mEnvFxManager.AddFx<T>(materialType.ToString(), fxDataObject);

            if (fxDecalDataObject != null)
            {
                mEnvDecalFxManager.AddFx<SimpleFXManager>(materialType.ToString(), fxDecalDataObject);
            }
        }
    }

    public void SpawnFx(HitReactionFX.MaterialTypeEnum materialType, SpawnFxParams fxParams)
    {
        // Does nothing before Initialize or after Shutdown.
        if (mEnvFxManager != null)
        {
            mEnvFxManager.Spawn(materialType.ToString(), fxParams);
            mEnvDecalFxManager.Spawn(materialType.ToString(), fxParams);
        }
    }

    public void ReclaimDecalsFromObject(GameObject obj)
    {
        System.Action<FX> func = (fx) =>
        {
            bool isAChild = IsAChildOfObject(fx.Prefab.transform, obj.transform);
            if (isAChild)
            {
                // Reparenting to the holder first keeps the decal alive when obj is later
                // destroyed.
                fx.Prefab.transform.parent = mObjHitReactionFxManager.transform;
                mEnvDecalFxManager.MoveOffScreen(fx);
            }
        };

        // The lambda above only runs after this check, so obj is never null inside it.
        if (obj == null)
        {
            return;
        }

        // Each pooled decal is checked against obj's whole hierarchy.
        mEnvDecalFxManager.ForEachEffect(func);
    }

    private bool IsAChildOfObject(Transform objToFind, Transform rootObj)
    {
        // Depth-first search below rootObj, with rootObj itself counting as a match.
        if (rootObj == objToFind)
        {
            return true;
        }

        foreach (Transform t in rootObj)
        {
            bool isChild = IsAChildOfObject(objToFind, t);

            if (isChild)
            {
                return true;
            }
        }

        return false;
    }
}
