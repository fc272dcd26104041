using UnityEngine;

/// <summary>
/// Keeps a pool of FloatingText objects. Each emit takes the next pooled instance and shows it.
/// </summary>
public class FloatingTextManager : SimpleFXManager {

	public enum StyleEnum {
		Normal,
		Critical,
		Resisted,
		Heal
	}
	
	//schema
	public FloatingTextStyleSchema[] styles;
	public FloatingTextManagerSchema config;
	public float GlobalFloaterScale;

	protected SpawnFxParams fxParams;
	
	public static float lifetime;
	
	public FloatingTextManager( FXObject fxDataObj, GameObject owner ) : base(fxDataObj, owner, 0) {
		Init();	
	}
	
	/* Reconstructs the floating text object pool based on schema settings */
	public void Init() {
		
		if(!CanUseFx())
		{
			return;
		}
		
		InitConfig();
		
		InitStyles();
		
		fxParams = new SpawnFxParams();
		
		PlayerCharacter player = SingletonMonoBehaviour<ShootoutManager>.Instance.GameModeInst.GetPlayerCharacter();
		if(player != null)
		{
			// The lifetime is static and shared by every floater. It and the pool are set up only
			// when a player character exists.
			lifetime = config.floaterLifetime;
			PlayerGun gun = player.GetGun();
			//shots per second times projectiles per shot over the floater lifetime gives the number of floaters needed
			var cacheCount = (int) Mathf.Ceil((1/gun.GunStats.RefireTime * gun.GunStats.NumberOfProjectiles ) * lifetime );
			base.Init(cacheCount);
		}
	}
	
	public void Update()
	{
		if(!CanUseFx())
		{
			return;
		}

		// Keeps retrying Init while the pool is empty, for example when no player existed at
		// construction.
		if(mFx == null || mFx.GetLength(0) == 0)
		{
			Init();
		}
	}
	
	public void Clear()
	{
		
	}
	
	public void CacheFloaters(int numToCache) {
		
		if(!CanUseFx())
		{
			return;
		}
		
		InitConfig();
		loadFxResource();
		GrowCache(numToCache);
	}
	
	public void InitConfig() {
		
		if(!CanUseFx())
		{
			return;
		}
		
		if(config == null) {
			config = DataBundleRuntime.Instance.InitializeRecord<FloatingTextManagerSchema>("default.1");
			// Config is loaded only once, and its bgPrefab becomes the pooled object.
			mFxObject = config.bgPrefab;
		}	
	}

	/** Checks for the floater styles and loads them if not set
	 **/	
	public void InitStyles() {
		
		if(!CanUseFx())
		{
			return;
		}
		
		if(styles == null) {
			styles = DataBundleRuntime.Instance.InitializeRecords<FloatingTextStyleSchema>("styles");	
		}
	}
	
	public void EmitFloater(string text, Vector3 position, FloatingTextManager.StyleEnum style) {
		
		if(!CanUseFx())
		{
			return;
		}
		
		// Take the next instance of the object pool, get the FloatingText component from it, and init it
		FloatingText floater = mFx[miNextFXIndex].Prefab.GetComponent<FloatingText>();	
		// Show the Floater Text
		floater.Show(text, position, styles[(int) style]);
		// Spawn the (now initiliazed floater)
		SpawnFxParams.Reset(fxParams);
		fxParams.Position = position;
		// Show runs before Spawn, so the instance is set up when it appears.
		Spawn(fxParams);
	}
	
	
	protected override void SpawnFX(SpawnFxParams fxParams)
	{
		
	}
	
	public FloatingTextStyleSchema GetStyle() {
		return null;
	}
	
}
