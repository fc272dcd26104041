/*
 * Holds what is needed to show a gun: avatar and first-person models, icons, effects for muzzle
 * flash, tracer, casing, hits and blood, and screen and alert placement values. It also holds an
 * animation category, glow timing defaults, and links to an animation table and a reload record.
 * Its methods answer per-index model queries. Only index 0 has a model, which is loaded from the
 * Guns table by this record's name.
 */
using UnityEngine;

[DataBundleClass(Category="Gun")]
public class GunVisualsSchema : ObjectBaseVisuals
{	
    [DataBundleKey(ColumnWidth=200)] public string name;
    public GameObject avatarModel;
    [DataBundleDefaultValue(1.0f)]
    public float avatarModelScale;
    public GameObject firstPersonModel;
    public GameObject reticlePrefab;
	
    [DataBundleField(ColumnWidth=200, TooltipInfo="The icon for the gun that will be used in menus.", StaticResource=true)] 
    public Texture2D Icon;
    [DataBundleField(ColumnWidth=200, TooltipInfo="The large icon for the gun that will be used in item detail menus.", StaticResource=true)] 
    public Texture2D LargeIcon;

    /// <summary>
    /// muzzleFlashFX is a direct prefab, while the AI muzzle flash, tracer and casing effects below
    /// are keys into FXSchema records.
    /// </summary>
    public GameObject muzzleFlashFX;
    [DataBundleField(ColumnWidth=200)]
    [DataBundleSchemaFilter(typeof(FXSchema))]
    public DataBundleRecordKey aiMuzzleFlashFX;
    [DataBundleField(ColumnWidth=200)]
    [DataBundleSchemaFilter(typeof(FXSchema))]
    public DataBundleRecordKey aiTracerFX;
    [DataBundleField(ColumnWidth=200)]
    [DataBundleSchemaFilter(typeof(FXSchema))]
    public DataBundleRecordKey bulletCasingFx;
    [DataBundleField(ColumnWidth=200)]
    [DataBundleSchemaFilter(typeof(FXSchema))]
    public DataBundleRecordKey aiBulletCasingFx;
    public GameObject bulletHitFX;
    public GameObject bloodSplatterFX;
    public GameObject ammoHud;
    public float horizPos;
    public float vertPos;
	public float distanceIntoScreen;
    public float rotationX;
    public float rotationY;
    public float rotationZ;
    public float alertPosX;
    public float alertPosY;
    public float alertPosZ;

    public float alertRotationX;
    public float alertRotationY;
    public float alertRotationZ;
    public float alertScale;
    public GunAnimationCategory animationCategory;
	
    [DataBundleDefaultValue(1.0f)]
    public float GlowPeriodStart;

    [DataBundleDefaultValue(0.25f)]
    public float GlowPeriodEnd;

    [DataBundleDefaultValue(0.5f)]				
    public float GlowFadeInOutTime;

	[DataBundleDefaultValue(1.0f)]
	public float TMinusGlowPulseModulateBegin;

	[DataBundleDefaultValue(0.75f)]
	public float TMinusGlowPulseModulateEnd;

	[DataBundleDefaultValue(1.0f)]
	public float GlowT0FadeValue;

	[DataBundleDefaultValue(2.0f)]
	public float GlowTHalfFadeValue;

	[DataBundleDefaultValue(10.0f)]
	public float GlowT0ScaleValue;

	[DataBundleDefaultValue(4.0f)]
	public float GlowTHalfScaleValue;

    [DataBundleField(ColumnWidth=200)]
    [DataBundleSchemaFilter(typeof(GunAnimArraySchema))]
    public DataBundleRecordTable animTable;
	
	[DataBundleField(ColumnWidth=200)]
	[DataBundleSchemaFilter(typeof(GunReloadSchema))]
	public DataBundleRecordKey reloadSchema;
	
    public GunVisualsSchema()
    {}

    /// <summary>
    /// Builds a table-qualified key; for example, name "Pistol01" gives "Guns.Pistol01".
    /// </summary>
    public string GetKey()
    {
        return "Guns." + name;
    }

    public string GetName()
    {
        return name;
    }

    /// <summary>
    /// Only index 0 yields a model. Its avatarModel path is read from the record called name in the
    /// Guns table, not from this instance's field, and is then loaded. Any other index, or a path
    /// that does not load as a GameObject, returns null.
    /// </summary>
    public GameObject GetModel(int index)
    {
        GameObject retVal = null;

        if(index == 0)
        {
            string resourcePath = "";
            resourcePath = DataBundleRuntime.Instance.GetValue<string>
                                        ( typeof(GunVisualsSchema), "Guns", name, "avatarModel", true,
                                          null );
            retVal = SharedResourceLoader.LoadAsset(resourcePath).Resource as GameObject;
        }

        return retVal;
    }

    /// <summary>
    /// Returns true only for index 0 when this instance's avatarModel field is set.
    /// </summary>
    public bool HasModel(int index)
    {
        return index == 0 && avatarModel != null;
    }

    /// <summary>
    /// Every index maps to AvatarSlot.Num_BodyParts.
    /// </summary>
    public AvatarSlot GetSlot(int index)
    {
        return AvatarSlot.Num_BodyParts;
    }

    /// <summary>
    /// Index 0 uses avatarModelScale, which defaults to 1.0; all other indices get 1.0.
    /// </summary>
    public float GetScale(int index)
    {
        if(index == 0)
            return avatarModelScale;
        return 1.0f;
    }

    public GunAnimationCategory GetAnimationCategory()
    {
        return animationCategory;
    }

}
