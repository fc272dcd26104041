/*
 * Holds one set of gun stat values for each type key. Every value is stored as a float, including
 * counts such as maxAmmo, numberOfProjectiles and shotsPerBurst.
 */
using System;

[DataBundleClass(Category = "Gun")]
public class StatTranslationSchema
{
	[DataBundleKey]			public string Type;
	public float damage;
	public float maxAmmo;
	public float refireTime;
	public float numberOfProjectiles;
	public float shotsPerTriggerPull;
	public float shootShakeIntensity;
	public float shootShakeSeconds;
	public float damageShakeIntensity;
	public float damageShakeSeconds;
	public float reticleStartSize;
	public float reticleEndSize;
	public float roundsToEndSize;
	public float recoveryPauseTime;
	public float recoveryEndToStartTime;
	public float fovScale;
	public float shotsPerBurst;
}
