/*
 * Hooks this object's hits into the shared HitReactionManager. Initialize registers OnHit under
 * the game object's name and hands the manager the material's effect and optional decal. Each hit
 * fills one reused parameter object and asks the manager to spawn effects for this material.
 * Shutdown unregisters the callback only while the manager still exists.
 */
using UnityEngine;

public class HitReactionFX : SceneObject
{
	public enum MaterialTypeEnum
	{
		Default = 0,
		Concrete,
		Metal,
		Glass,
		Water,
		Wood,
		Window,
		Stone,
		Brick,
		Lamp,
		Billboard,
		Bottle,
		Plastic,
		Fire,
		WaterWave,
		Ice,

		Gas
	}

	public MaterialTypeEnum MaterialType;
	
	private HitReactionSchema mHitReactionRecord;

	private SpawnFxParams fxParams;
	
	public static HitReactionSchema GetHitReactionRecord( MaterialTypeEnum material )
	{
		// The record key is the enum member's name; for example, Metal is looked up as "Metal" in
		// the "Reactions" table.
		return DataBundleRuntime.Instance.InitializeRecord<HitReactionSchema>( "Reactions", material.ToString());
	}
	
	public static FXObject GetFXObjectForMaterial( HitReactionSchema record )
	{
		return FXObject.Create( record.Fx.Table, record.Fx.Key );
	}
	
	public override void Initialize( SceneObjectSet SceneObjectSetOwner )
	{
		base.Initialize(SceneObjectSetOwner);
		
		Singleton<HitReactionManager>.Instance.RegisterHitReaction( gameObject.name, OnHit );
		
		mHitReactionRecord = GetHitReactionRecord(MaterialType);
		
		if( mHitReactionRecord != null )
		{
			FXObject fx = GetFXObjectForMaterial( mHitReactionRecord );
			FXObject decal = null;
			
			// The decal is built only when both its table and key are non-empty; otherwise the
			// manager receives a null decal.
			if(mHitReactionRecord.DecalFx.Table != string.Empty && mHitReactionRecord.DecalFx.Key != string.Empty)
			{			
				decal = FXObject.Create( mHitReactionRecord.DecalFx.Table, mHitReactionRecord.DecalFx.Key );
				decal.RandomRotate = false;
				decal.DynamicallyScale = false;
				// The decal is oriented along the hit normal and parented to the struck object,
				// with no random rotation or scaling.
				decal.UseNormalForLookVector = true;
				decal.RandomRotateAroundLookVector = false;
				decal.ParentToObject = true;
			}
			Singleton<HitReactionManager>.Instance.AddFx<SimpleFXManager>( MaterialType, fx, decal );
		}
		
		fxParams = new SpawnFxParams();
	}
	
	public override void Shutdown()
	{
		if( Singleton<HitReactionManager>.Exists )
		{
			Singleton<HitReactionManager>.Instance.UnregisterHitReaction( gameObject.name, OnHit );
		}
	}
	
	protected void OnHit( ReactToHitEvent e )
	{
		// The reset comes first so that a ParentObject left from an earlier hit doesn't carry over
		// when this hit has no collider.
		SpawnFxParams.Reset(fxParams);
		
		fxParams.Position = e.HitInfo.point;
		fxParams.Normal = e.HitInfo.normal;

		if(e.HitInfo.collider != null)
		{
			fxParams.ParentObject = e.HitInfo.collider.gameObject;
		}

		Singleton<HitReactionManager>.Instance.SpawnFx( MaterialType, fxParams );
	}
}
