using UnityEngine;

/// <summary>
/// An effect set on a screen object in the editor, spawned where the object is.
/// </summary>
public class SimpleFXSpawner : MonoBehaviour
{
	[DataBundleSchemaFilter(typeof(FXSchema), false)]
	public DataBundleRecordKey FXKey;
	public int PoolSize = 1;

	private SimpleFXManager mFxManager;
	private SpawnFxParams mFxParams = new SpawnFxParams();

	public bool Initialized
	{
		get { return mFxManager != null; }
	}

	public void Initialize()
	{
		mFxManager = new SimpleFXManager(FXObject.Create(FXKey), gameObject, PoolSize);
	}

	public void Spawn()
	{
		if (!Initialized)
		{
			Initialize();
		}
		SpawnFxParams.Reset(mFxParams);
		mFxParams.Position = transform.position;
		mFxManager.Spawn(mFxParams);
	}

	public void Shutdown()
	{
		if (mFxManager != null)
		{
			mFxManager.Shutdown();
			mFxManager = null;
		}
	}

	private void OnDestroy()
	{
		Shutdown();
	}
}
