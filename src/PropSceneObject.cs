/*
 * Loads a shared asset by path, instantiates it as a child of this object, and can hide it after a
 * delay. With WaitTimeBeforeDetroy at 0 or more, UpdateLogic counts up to it, then deactivates the
 * prop and sets mEnabled false so that OnUpdate stops calling it. A negative value keeps the prop
 * shown. Shutdown destroys the instance and unloads the shared asset by the same path.
 */
using UnityEngine;

public class PropSceneObject : SceneObject
{
	public AssetLink assetLink;
	public float WaitTimeBeforeDetroy = -1.0f;
	GameObject mProp;

	float mfDestroyTimer;
	
	public PropSceneObject()
	{
	}

	public override void Initialize (SceneObjectSet SceneObjectSetOwner)
	{
		base.Initialize (SceneObjectSetOwner);

		SharedResourceLoader.SharedResource sharedResource = SharedResourceLoader.LoadAsset(assetLink.Path);
		// If nothing loads, no prop is created, and the later steps check mProp for null.
		if (sharedResource == null)
		{
			return;
		}
		
		mProp = Instantiate(sharedResource.Resource) as GameObject;

		if (mProp != null)
		{
			mProp.transform.parent = base.transform;
		}

		mfDestroyTimer = 0.0f;
	}

	public override void Shutdown ()
	{
		if (assetLink != null && string.IsNullOrEmpty(assetLink.Path) == false)
		{
			if (mProp != null)
			{
				Destroy(mProp);
				mProp = null;
			}
			SharedResourceLoader.UnloadAsset(assetLink.Path);
		}
		base.Shutdown ();
	}

	protected override void UpdateLogic ()
	{
		if (WaitTimeBeforeDetroy < 0)
		{
			return;
		}

		if (mfDestroyTimer >= WaitTimeBeforeDetroy)
		{
			if (mProp != null)
			{
				mProp.SetActive(false);
			}
			mEnabled = false;
			return;
		}
		
		mfDestroyTimer += GameTimeManager.GetGlobalDeltaTime();
	}
}
