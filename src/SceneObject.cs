/*
 * Base for objects run by a SceneObjectSet. Initialize records the owning set and marks the object
 * live. OnUpdate calls UpdateLogic only while the object is initialized, not destroyed, enabled
 * and not paused. Shutdown destroys the GameObject once. DestroySceneObject first clears this
 * object's slot in the owner's array, so the set skips it from then on.
 */
using UnityEngine;

public class SceneObject : MonoBehaviour
{
	protected SceneObjectSet mSceneObjectSetOwner;
	
    bool mInitialized = false;
    bool mDestroyed = false;
    bool mPaused = false;
	public bool mEnabled = true;

	public SceneObject()
	{
	}
	
	public virtual void Initialize(SceneObjectSet SceneObjectSetOwner)
    {
		mSceneObjectSetOwner = SceneObjectSetOwner;
		mInitialized = true;
        mDestroyed = false;
    }

	public virtual void PostInitialize()
	{
	}
	
	public virtual void Shutdown()
    {
		// Repeat calls return early, so a second Shutdown does not destroy again.
		if (mDestroyed == true)
		{
			return;
		}
		
        Destroy(this.gameObject);
        mDestroyed = true;
    }

	protected virtual void UpdateLogic()
	{
	}
	
	public void OnUpdate()
	{
		if (mInitialized == false || mDestroyed == true || mEnabled == false || mPaused == true)
		{
			return;
		}
		
		UpdateLogic ();
	}
	
	protected void DestroySceneObject()
	{
		// remove from owner object set list
        for (int i = 0; i < mSceneObjectSetOwner.sceneObjects.Length; i++)
        {
			if (mSceneObjectSetOwner.sceneObjects[i] == this)
			{
				mSceneObjectSetOwner.sceneObjects[i] = null;
				break;
			}
		}
		Shutdown();
	}
	
	protected virtual void Cleanup()
	{
		mSceneObjectSetOwner = null;
	}

	/// <summary>
	/// Enable also toggles the GameObject, while Pause only sets the flag that OnUpdate checks.
	/// </summary>
	public virtual void Enable(bool bEnable)
	{
		mEnabled = bEnable;
		gameObject.SetActive(bEnable);
	}
	
	public virtual void Pause(bool bPause)
	{
		mPaused = bPause;
	}
}
