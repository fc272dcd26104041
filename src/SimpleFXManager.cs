/*
 * The constructor fills the pool through Init, which starts from an empty array and hands the
 * count to GrowCache. GrowCache loads the designer's prefab once and appends that many new copies,
 * keeping the ones already made. SpawnFX takes the copy at miNextFXIndex and sets its parent,
 * position, rotation and scale from the spawn parameters and the effect's data. It then resets
 * that copy and plays the effect's sound event if one is named.
 */
using UnityEngine;

/// <summary>
/// A pool of copies of one effect's prefab, kept under the owner and parked off screen; each spawn places the next
/// copy and restarts it.
/// </summary>
public class SimpleFXManager : BaseFXManager
{
	protected GameObject mFxObject;

	public SimpleFXManager(FXObject fxDataObject, GameObject owner, int iMaxCount)
		: base(fxDataObject, owner, iMaxCount)
	{
		Init(iMaxCount);
	}

	public void Init(int iCount)
	{
		if (!CanUseFx())
		{
			return;
		}
		// Starting from an empty array lets GrowCache serve both the first fill and any later
		// growth.
		mFx = new FX[0];
		GrowCache(iCount);
	}

	protected void loadFxResource()
	{
		if (mFxObject == null)
		{
			mFxObject = mFxDataObject.DesignerData.visualFx;
		}
	}

	protected void GrowCache(int iCount)
	{
		if (!CanUseFx())
		{
			return;
		}
		loadFxResource();
		// With 3 copies and iCount 2, the new array holds 5: slots 0 to 2 are copied over, slots 3
		// and 4 get new copies, and miMaxFxCount becomes 5.
		FX[] pool = new FX[mFx.Length + iCount];
		mFx.CopyTo(pool, 0);
		for (int i = mFx.Length; i < pool.Length; i++)
		{
			GameObject copy = Object.Instantiate(mFxObject) as GameObject;
			copy.transform.parent = mOwner.transform;
			pool[i] = new FX();
			pool[i].Prefab = copy;
			pool[i].Parent = mOwner;
			// The scale is recorded before any spawn rescales the copy, so DynamicallyScale always
			// multiplies from the prefab's own scale and repeated spawns do not compound.
			pool[i].OriginalScale = copy.transform.localScale;
			MoveOffScreen(pool[i]);
		}
		mFx = pool;
		miMaxFxCount = pool.Length;
	}

	protected override void SpawnFX(SpawnFxParams fxParams)
	{
		FX fx = mFx[miNextFXIndex];
		Transform fxTransform = fx.Prefab.transform;
		fxTransform.parent = (mFxDataObject.ParentToObject && fxParams.ParentObject != null) ? fxParams.ParentObject.transform : mOwner.transform;
		fxTransform.position = fxParams.Position;

		Quaternion rotation = Quaternion.identity;
		if (mFxDataObject.UseNormalForLookVector && fxParams.Normal != Vector3.zero)
		{
			rotation = Quaternion.LookRotation(fxParams.Normal);
		}
		if (mFxDataObject.RandomRotate || mFxDataObject.RandomRotateAroundLookVector)
		{
			// RandomRotate spins about RotationAxis; otherwise the spin is about forward, which
			// after LookRotation is the surface normal.
			rotation = rotation * Quaternion.AngleAxis(Random.Range(0.0f, 360.0f), mFxDataObject.RandomRotate ? mFxDataObject.RotationAxis : Vector3.forward);
		}
		fxTransform.rotation = rotation;

		// With MinScale 0.5 and MaxScale 1.5, the copy ends between half and one and a half times
		// its original scale.
		fxTransform.localScale = mFxDataObject.DynamicallyScale ? fx.OriginalScale * Random.Range(mFxDataObject.MinScale, mFxDataObject.MaxScale) : fx.OriginalScale;
		ResetFX(fx);
		PlaySpawnSound();
	}

	protected void PlaySpawnSound()
	{
		if (mSoundThemePlayer != null && !DataBundleRecordKey.IsNullOrEmpty(mFxDataObject.DesignerData.soundEventName))
		{
			mSoundThemePlayer.PlaySoundEvent(mFxDataObject.DesignerData.soundEventName.Key);
		}
	}

	public override void ForEachEffect(System.Action<FX> onChange)
	{
		// Init returns before building the array when CanUseFx is false, so mFx may be null here.
		if (mFx == null)
		{
			return;
		}
		foreach (FX fx in mFx)
		{
			onChange(fx);
		}
	}
}
