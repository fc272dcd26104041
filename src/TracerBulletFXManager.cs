using UnityEngine;

/// <summary>
/// Bullet tracers: each spawn starts a pooled tracer at the position, flying along the given direction.
/// </summary>
public class TracerBulletFXManager : SimpleFXManager
{
	public TracerBulletFXManager(FXObject fxDataObject, GameObject owner)
		: base(fxDataObject, owner, 5)
	{
	}

	protected override void SpawnFX(SpawnFxParams fxParams)
	{
		FX fx = mFx[miNextFXIndex];
		fx.Prefab.transform.position = fxParams.Position;
		fx.Prefab.transform.rotation = Quaternion.LookRotation(fxParams.Normal);
		TracerBullet tracer = fx.Prefab.GetComponent<TracerBullet>();
		if (tracer != null)
		{
			tracer.Enable(true);
		}
		ResetFX(fx);
	}
}
