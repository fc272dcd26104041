using UnityEngine;

/// <summary>
/// Instantiates a shared asset as a child of this object. If WaitTimeBeforeDetroy is zero or more,
/// it hides the prop after that many seconds; a negative value keeps it forever.
/// </summary>
public class PropSceneObject : SceneObject
{
	public AssetLink assetLink;
	public float WaitTimeBeforeDetroy = -1.0f;
	GameObject mObj;

	float mfDestroyTimer;
	
	public PropSceneObject()
	{
	}

	public override void Initialize (SceneObjectSet SceneObjectSetOwner)
	{
		base.Initialize (SceneObjectSetOwner);

		SharedResourceLoader.SharedResource sharedResource = SharedResourceLoader.LoadAsset(assetLink.Path);
		if (sharedResource == null)
		{
			return;
		}
		
		mObj = Instantiate(sharedResource.Resource) as GameObject;

		if (mObj != null)
		{
			mObj.transform.parent = base.transform;
		}

		mfDestroyTimer = 0.0f;
	}

	public override void Shutdown ()
	{
		if (assetLink != null && string.IsNullOrEmpty(assetLink.Path) == false)
		{
			if (mObj != null)
			{
				Destroy(mObj);
				mObj = null;
			}
			// Pairs with the LoadAsset call in Initialize.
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
			if (mObj != null)
			{
				mObj.SetActive(false);
			}
			// Clearing mEnabled makes OnUpdate skip this object from now on. The prop is hidden,
			// not destroyed.
			mEnabled = false;
			return;
		}
		
		mfDestroyTimer += GameTimeManager.GetGlobalDeltaTime();
	}
}
