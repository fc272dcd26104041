using UnityEngine;

/// <summary>
/// An effect as the FX table describes it, with the placement options that its managers apply on each spawn.
/// </summary>
public class FXObject
{
	public FXSchema DesignerData;
	public DataBundleRecordKey SoundThemeKey;
	public bool IsAnimation;
	public bool IsParticleFX;

	public bool RandomRotate = true;
	public Vector3 RotationAxis = Vector3.forward;
	public bool DynamicallyScale = true;
	public float MinScale = 1.0f;
	public float MaxScale = 1.0f;
	public bool UseNormalForLookVector;
	public bool RandomRotateAroundLookVector = true;
	public bool ParentToObject;

	/// <summary>
	/// Null when the table has no such effect.
	/// </summary>
	public static FXObject Create(string strTable, string strKey)
	{
		return Create(DataBundleRuntime.Instance.InitializeRecord<FXSchema>(strTable, strKey));
	}

	public static FXObject Create(DataBundleRecordKey key)
	{
		if (DataBundleRecordKey.IsNullOrEmpty(key))
		{
			return null;
		}
		return Create(key.InitializeRecord<FXSchema>());
	}

	private static FXObject Create(FXSchema record)
	{
		if (record == null)
		{
			return null;
		}
		FXObject fx = new FXObject();
		fx.DesignerData = record;
		fx.SoundThemeKey = record.soundTheme;
		fx.IsAnimation = record.HasAnimatedObjects;
		fx.IsParticleFX = record.HasParticleFxs;
		return fx;
	}
}
