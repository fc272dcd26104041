/*
 * Describes one avatar clothing item with up to three models, each with an optional low-quality
 * variant, the slot it fills and a scale. The table it lives in (Heads, Torso or Legs) is derived
 * from Slot1. GetModel uses that table plus Name to read model paths from DataBundleRuntime, so
 * Slot1 and Name must match where the record is stored. The index-based getters expose the three
 * fixed field sets as positions 0 to 2.
 */
using UnityEngine;

[DataBundleClass(Category = "Avatar")]
public class AvatarVisualsSchema : ObjectBaseVisuals
{
    [DataBundleKey(ColumnWidth = 200)]
    public string Name;

    [DataBundleField(StaticResource = true)]
    public GameObject Model1;
    public GameObject Model1_low;
    [DataBundleField(StaticResource = true)]
    public GameObject Model2;
    public GameObject Model2_low;
    [DataBundleField(StaticResource = true)]
    public GameObject Model3;
    public GameObject Model3_low;

    /// <summary>
    /// Slots default to NUM, the same value GetSlot returns for an index outside 0 to 2, and scales
    /// default to 1.
    /// </summary>
    public AvatarSlot Slot1 = AvatarSlot.NUM;
    public float clothingScale1 = 1.0f;
    public AvatarSlot Slot2 = AvatarSlot.NUM;
    public float clothingScale2 = 1.0f;
    public AvatarSlot Slot3 = AvatarSlot.NUM;
    public float clothingScale3 = 1.0f;


    [DataBundleSchemaFilter(typeof(ColorSliderSchema))]
    [DataBundleField(ColumnWidth = 200)]
    public DataBundleRecordTable ColorTable;

    /// <summary>
    /// Example: Slot1 = Torso2 with Name "Jacket" gives "Torso.Jacket". If Slot1 falls in none of
    /// the groups, the table part is empty and the key is ".Jacket".
    /// </summary>
    public string GetKey()
    {
        return GetTable() + "." + Name;
    }

    /// <summary>
    /// Only Slot1 decides the table: Head, Head1 or Head2 gives Heads, the three Torso values give
    /// Torso, the three Legs values give Legs, and anything else gives an empty string.
    /// </summary>
    public string GetTable()
    {
        if (Slot1 == AvatarSlot.Head || Slot1 == AvatarSlot.Head1 || Slot1 == AvatarSlot.Head2)
            return "Heads";
        if (Slot1 == AvatarSlot.Torso || Slot1 == AvatarSlot.Torso1 || Slot1 == AvatarSlot.Torso2)
            return "Torso";
        if (Slot1 == AvatarSlot.Legs || Slot1 == AvatarSlot.Legs1 || Slot1 == AvatarSlot.Legs2)
            return "Legs";
        else
            return string.Empty;
    }

    public string GetName()
    {
        return Name;
    }

    /// <summary>
    /// Reads both path columns for the index from the stored record, then picks by quality. Above
    /// Low, the high-quality path is used unless it is empty; at Low, the low path is used unless
    /// it is empty; each falls back to the other. An index outside 0 to 2 leaves both paths empty.
    /// </summary>
    public GameObject GetModel(int index)
    {
        string hqModel = string.Empty;
        string lqModel = string.Empty;

        switch (index)
        {
            case 0:
                hqModel = DataBundleRuntime.Instance.GetValue<string>(typeof(AvatarVisualsSchema), GetTable(), Name, "Model1");
                lqModel = DataBundleRuntime.Instance.GetValue<string>(typeof(AvatarVisualsSchema), GetTable(), Name, "Model1_low");
                break;
            case 1:
                hqModel = DataBundleRuntime.Instance.GetValue<string>(typeof(AvatarVisualsSchema), GetTable(), Name, "Model2");
                lqModel = DataBundleRuntime.Instance.GetValue<string>(typeof(AvatarVisualsSchema), GetTable(), Name, "Model2_low");
                break;
            case 2:
                hqModel = DataBundleRuntime.Instance.GetValue<string>(typeof(AvatarVisualsSchema), GetTable(), Name, "Model3");
                lqModel = DataBundleRuntime.Instance.GetValue<string>(typeof(AvatarVisualsSchema), GetTable(), Name, "Model3_low");
                break;
            default:
                break;
        }

        string modelResource = string.Empty;
        if (PortableQualitySettings.GetQuality() != EPortableQualitySetting.Low)
        {
            modelResource = !string.IsNullOrEmpty(hqModel) ? hqModel : lqModel;
        }
        else
        {
            modelResource = !string.IsNullOrEmpty(lqModel) ? lqModel : hqModel;
        }

        return SharedResourceLoader.LoadAsset(modelResource).Resource as GameObject;
    }

    /// <summary>
    /// Unlike GetModel, this checks the fields on this instance rather than the stored paths, so it
    /// depends on this object having been filled with the model references.
    /// </summary>
    public bool HasModel(int index)
    {
        switch (index)
        {
            case 0:
                return Model1 != null || Model1_low != null;
            case 1:
                return Model2 != null || Model2_low != null;
            case 2:
                return Model3 != null || Model3_low != null;
            default:
                break;
        }
        return false;
    }

    public AvatarSlot GetSlot(int index)
    {
        switch (index)
        {
            case 0:
                return Slot1;
            case 1:
                return Slot2;
            case 2:
                return Slot3;
            default:
                break;
        }
        return AvatarSlot.NUM;
    }

    public float GetScale(int index)
    {
        switch (index)
        {
            case 0:
                return clothingScale1;
            case 1:
                return clothingScale2;
            case 2:
                return clothingScale3;
            default:
                break;
        }
        return 1.0f;
    }

    public GunAnimationCategory GetAnimationCategory()
    {
        return GunAnimationCategory.NOT_A_GUN;
    }
}
