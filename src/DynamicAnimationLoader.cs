using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// This class gives an animation component the ability to dynamically load and unload
/// animations.  On load, the animation object will be attached to a character, gun, or other
/// object.  On unload, the animation will be removed from the animation component,
/// and the animation object will be discarded.
/// </summary>
public class DynamicAnimationLoader : DynamicAnimationLoader_Base
{
    /// <summary>
    /// Names in this list are checked every Update and detached once they are no longer playing.
    /// </summary>
    public List<string> SingleAnimationsWaitingToUnload = new List<string>();

    private int loadingAnims = 0;
    private Dictionary<string, int> AnimRefCount = new Dictionary<string, int>();

    public int AnimationsLoading
    {
        get;
        private set;
    }

    public void Update()
    {
        TestWaitingAnimationUnloads();
    }

    public void LoadAnimations( List<string> animNameList, System.Action onLoaded )
    {
        int targetLoads = animNameList.Count;
        
        foreach( string animName in animNameList )
        {
            // A name whose count is above zero is not loaded again.
            if( AnimRefCount.ContainsKey( animName ) )
            {
                if( AnimRefCount[animName] > 0 )
                {
                    AnimRefCount[animName]++;
                    --targetLoads;
                    continue;
                }
            }

            string animPath = AnimationObjectPath( animName );;

            // Loading is synchronous, so the counter returns to zero within each iteration.
            // onLoaded runs once, after every name in the list has been handled.
            loadingAnims++;

            {
                UnityEngine.Object animObjectOriginal = Resources.Load( animPath );
                GameObject animObj = animObjectOriginal as GameObject;
                if( animObj == null )
                {
                    // On a failed load the code only warns. The counter is still decremented and
                    // the callback still runs.
                    Debug.LogWarning( "Can't load Animation Object \"" + animName + "\"");
                    Debug.LogWarning( "animPath: " + animPath );
                }
                else
                {
                    AttachAnimation(animObj);
                    AnimRefCount[animName] = 1;
                }
                
                loadingAnims--;

                if( loadingAnims < 0 )
                {
                    Debug.LogError("ANIMATION LOAD ERROR: More anims loaded than requested.");
                }

                // The asset is released only after its clips have been added to the target.
                BundleLoader.UnloadAsset( animPath );
            }
        }

        if( null != onLoaded && loadingAnims <= 0)
        {
            onLoaded();
        }
    }

    public bool LoadAnimationsFromBundle( string bundleName )
    {
        string animPath = AnimationBundleObjectPath( bundleName );

        GameObject animObj = null; 
        {
            UnityEngine.Object animObjectOriginal = Resources.Load( animPath );
            animObj = animObjectOriginal as GameObject;
        }

        if( animObj == null )
        {
            Debug.LogWarning( "Can't load Animation Object \"" + bundleName + "\"");
            Debug.LogWarning( "animPath: " + animPath );

            return false;
        }

        AttachAnimation( animObj );

        // We only need to unload here in cases where the asset was requested using one interface,
        // then not fully unloaded using the same interface.
        BundleLoader.UnloadAsset( animPath );

        return true;
    }

    public void UnloadAnimations( List<string> animNameList )
    {
        // Playback is stopped before clips are removed.
        TaggedAnimPlayer player = GetComponentInChildren<TaggedAnimPlayer>();
        if( player != null && player.jointAnimation != null )
        {
            player.jointAnimation.Stop();
        }

        foreach( string animName in animNameList )
        {
            if( AnimRefCount.ContainsKey( animName ) && --AnimRefCount[animName] > 0 )
            {
                continue;
            }
            DetachAnimation( animName );
        }
    }

    private void TestWaitingAnimationUnloads()
    {
        // Names are collected during the pass and removed afterwards, rather than inside the
        // ForEach over the same list.
        List<string> unloadedAnims = new List<string>();
        SingleAnimationsWaitingToUnload.ForEach( (animName) => 
        {
            if( IsAnimationUsed( animName ) == false )
            {
                unloadedAnims.Add( animName );
                DetachAnimation( animName );
            }
        } );

        unloadedAnims.ForEach( ( animName ) =>
        {
            SingleAnimationsWaitingToUnload.Remove( animName );
        } );
    }

    private void QueueAnimationForUnload( string animName )
    {
        Debug.Log( "DynamicAnimationLoader: Queue UnloadAnimation [" + animName + "]" );

        SingleAnimationsWaitingToUnload.Add( animName );
    }

    private bool IsAnimationUsed( string animName )
    {
        ValidateTargetAnimation();

        // Only a clip that is playing counts as used. A queued clip that is merely loaded is
        // detached on the next Update.
        return TargetAnimation.IsPlaying( animName );
    }
}
