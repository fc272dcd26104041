using UnityEngine;

/// <summary>
/// Spawns its effect on a bone: the one given, else the one the FX table names under the owner, else the owner
/// itself, or on the object set as parent. The spawn position is taken relative to it.
/// </summary>
public class BoneFXManager : SimpleFXManager
{
	private Transform mBone;
	private GameObject mParent;

	public BoneFXManager(FXObject fxDataObject, GameObject owner, int iMaxCount)
		: base(fxDataObject, owner, iMaxCount)
	{
	}

	public BoneFXManager(FXObject fxDataObject, GameObject owner, Transform bone)
		: base(fxDataObject, owner, 5)
	{
		mBone = bone;
	}

	public void SetParent(GameObject parent)
	{
		mParent = parent;
	}

	/// <summary>
	/// Takes the effects back under the owner, so they outlive the object they were attached to.
	/// </summary>
	public void SetParentToOwner()
	{
		mParent = null;
		ForEachEffect(fx => fx.Prefab.transform.parent = mOwner.transform);
	}

	protected override void SpawnFX(SpawnFxParams fxParams)
	{
		FX fx = mFx[miNextFXIndex];
		fx.Prefab.transform.parent = AttachPoint();
		fx.Prefab.transform.localPosition = fxParams.Position;
		fx.Prefab.transform.localRotation = Quaternion.identity;
		ResetFX(fx);
		PlaySpawnSound();
	}

	private Transform AttachPoint()
	{
		if (mParent != null)
		{
			return mParent.transform;
		}
		// The bone is looked up on the first spawn, since an avatar builds its skeleton after its managers exist.
		if (mBone == null && !string.IsNullOrEmpty(mFxDataObject.DesignerData.BoneName))
		{
			mBone = FindBone(mOwner.transform, mFxDataObject.DesignerData.BoneName);
		}
		return mBone != null ? mBone : mOwner.transform;
	}

	private static Transform FindBone(Transform root, string strBoneName)
	{
		if (root.name == strBoneName)
		{
			return root;
		}
		foreach (Transform child in root)
		{
			Transform bone = FindBone(child, strBoneName);
			if (bone != null)
			{
				return bone;
			}
		}
		return null;
	}
}
