/*
 * Shared helpers that copy animation clips from a loaded animation object into TargetAnimation and
 * remove clips by name. Resource paths are built from AnimationPath, ModelName and the requested
 * name. When TargetAnimation is unset, ValidateTargetAnimation fills it with the first child
 * Animation that is not on this object itself. AttachAnimation calls it before adding each clip.
 */
using UnityEngine;
using System.Collections;

public class DynamicAnimationLoader_Base : MonoBehaviour 
{
    public Animation TargetAnimation;
    public string AnimationPath;
    public string ModelName;

    /// <summary>
    /// Copies every AnimationState's clip from the source component, skipping null clips with a
    /// warning. If the target already has a clip of the same name, that clip is removed first, so
    /// the new one replaces it.
    /// </summary>
    protected void AttachAnimation( GameObject animObj )
    {
        IEnumerator enumerator = GetAnimationClipEnumerator(animObj);

        if( enumerator != null )
        {
            enumerator.Reset() ;

            while( enumerator.MoveNext() )
            {
                AnimationState animState = (AnimationState)enumerator.Current ;

                AnimationClip clip = animState.clip ;
                if( clip == null )
                {
                    Debug.LogWarning( "Animation Object \"" + animObj.name + "\" contains a null clip");
                    continue ;
                }

                ValidateTargetAnimation();

                if( TargetAnimation.GetClip( clip.name ) != null )
                {
                    TargetAnimation.RemoveClip( clip.name );
                }

                TargetAnimation.AddClip( clip, clip.name );
            }
        }
    }

    protected void DetachAnimation( string animName )
    {
        // Returns when there is no target or no clip of that name, so unknown names are ignored.
        if( TargetAnimation == null || TargetAnimation.GetClip( animName ) == null )
        {
            return;
        }

        ValidateTargetAnimation();

        TargetAnimation.RemoveClip( animName );
    }
    
    protected string AnimationObjectPath( string animObjName )
    {
        // For example, AnimationPath "Anims", ModelName "Hero" and name "Run" give
        // "Anims/Hero@Run". The empty first argument adds nothing.
        return string.Format( "{0}{1}/{2}@{3}", string.Empty, AnimationPath, ModelName, animObjName );
    }

    protected string AnimationBundleObjectPath( string bundleName )
    {
        // Same scheme inside a BundledAnims folder, for example "Anims/BundledAnims/Hero@Combat".
        return string.Format( "{0}{1}/BundledAnims/{2}@{3}", string.Empty, AnimationPath, ModelName, bundleName );
    }

    /// <summary>
    /// Returns null when the object is null, has no Animation component or has no clips, logging a
    /// warning in the last two cases. Otherwise returns the component's enumerator over
    /// AnimationState.
    /// </summary>
    protected IEnumerator GetAnimationClipEnumerator( GameObject animObj )
    {
        if( animObj != null )
        {
            Animation anim = animObj.GetComponent<Animation>();
            if( anim == null )
            {
                Debug.LogWarning( "Animation Object \"" + animObj.name + "\" contains no animation component");
            }
            else
            {
                if( anim.GetClipCount() < 1 )
                {
                    Debug.LogWarning( "Animation Object \"" + animObj.name + "\" contains no animations");
                }
                else
                {
                    return anim.GetEnumerator() ;
                }
            }
        }

        return null;
    }

    protected void ValidateTargetAnimation()
    {
        // the component may already be destroyed, in which case there is nothing to do.
        if( this == null )
            return;

        // if we still do not have an animation, try to find one on our gameObject.
        // use the first one that is not this gameObject's 
        if( TargetAnimation == null && gameObject != null )
        {
            Animation[] anims = GetComponentsInChildren<Animation>();
            // With no child Animation found, TargetAnimation stays null.
            if( anims == null || anims.GetLength(0) <= 0 )
            {
                return;
            }

            foreach( Animation anim in anims )
            {
                if( anim == null )
                    continue;

                if( anim.gameObject == null )
                    continue;

                // ignore if the target component is the gameObject.
                if( anim.gameObject == gameObject )
                    continue;
                
                TargetAnimation = anim;
                break;
            }
        }
    }
}
