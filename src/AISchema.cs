/*
 * Defines one AI opponent record in the AI category, keyed by AIName. Each record holds an intro
 * camera rail, localized intro and outcome text keys, comic intro prefabs for high-end and low-end
 * devices, boss background and map icon textures, and a gun upsell UID. The two static helpers
 * look up texture columns by record key through DataBundleRuntime instead of reading an instance.
 * They choose the LowEnd column whenever PortableQualitySettings reports Low quality.
 */
using UnityEngine;

[DataBundleClass(Category = "AI")]
public class AISchema
{
    [DataBundleKey]
    public string AIName;

    [DataBundleField(ColumnWidth=200)]
    public string Description;

    [DataBundleField(ColumnWidth=200)]
    public GameObject IntroCameraRailPrefab;

    /// <summary>
    /// Each text field is a key into the LocalizedStrings table, limited to TaggedString records,
    /// not the text itself.
    /// </summary>
    [DataBundleField(ColumnWidth=200)]
    [DataBundleRecordTableFilter("LocalizedStrings")]
    [DataBundleSchemaFilter(typeof(TaggedString))]
    public DataBundleRecordKey MapIntroText1;

    [DataBundleField(ColumnWidth=200)]
    [DataBundleRecordTableFilter("LocalizedStrings")]
    [DataBundleSchemaFilter(typeof(TaggedString))]
    public DataBundleRecordKey MapIntroText2;

    [DataBundleField(ColumnWidth = 200)]
    [DataBundleRecordTableFilter("LocalizedStrings")]
    [DataBundleSchemaFilter(typeof(TaggedString))]
    public DataBundleRecordKey IntroFlavorText;

    [DataBundleField(ColumnWidth=200)]
    [DataBundleRecordTableFilter("LocalizedStrings")]
    [DataBundleSchemaFilter(typeof(TaggedString))]
    public DataBundleRecordKey EnemyWinFlavorText;

    [DataBundleField(ColumnWidth=200)]
    [DataBundleRecordTableFilter("LocalizedStrings")]
    [DataBundleSchemaFilter(typeof(TaggedString))]
    public DataBundleRecordKey PlayerWinFlavorText;

    [DataBundleField(TooltipInfo="Comic Strip To Display", ColumnWidth=200, StaticResource=true)]
    public GameObject HighEndIntroPrefab;

    [DataBundleField(TooltipInfo="Comic Strip To Display", ColumnWidth=200, StaticResource=true)]
    public GameObject LowEndIntroPrefab;

    [DataBundleField(ColumnWidth=100, StaticResource=true)]
    public Texture2D BossBGText;

    [DataBundleField(ColumnWidth=100, StaticResource=true)]
    public Texture2D BossBGTextLowEnd;

    [DataBundleField(ColumnWidth=100, StaticResource=true)]
    public Texture2D BossMapIconText;

    [DataBundleField(ColumnWidth=100, StaticResource=true)]
    public Texture2D BossMapIconTextLowEnd;

    [DataBundleField()]
    public string BossGunUpsellUID;

    /// <summary>
    /// Reads the stored asset path of the chosen background column for the given AI record and
    /// loads it through SharedResourceLoader. The result is null when the loaded resource is not a
    /// Texture2D.
    /// </summary>
    public static Texture2D GetBossBGTexture(DataBundleRecordKey AIKey)
    {
        string path;
        if(PortableQualitySettings.GetQuality() == EPortableQualitySetting.Low)
        {
            path = DataBundleRuntime.Instance.GetValue<string>(typeof(AISchema), AIKey.Table, AIKey.Key, "BossBGTextLowEnd");
        }
        else
        {
            path = DataBundleRuntime.Instance.GetValue<string>(typeof(AISchema), AIKey.Table, AIKey.Key, "BossBGText");
        }

        return SharedResourceLoader.LoadAsset(path).Resource as Texture2D;
    }

    /// <summary>
    /// Makes the same column choice as GetBossBGTexture, but returns the path string without
    /// loading it, leaving loading to the caller.
    /// </summary>
    public static string GetBossMapIconTexturePath(DataBundleRecordKey AIKey)
    {
        string path;
        if(PortableQualitySettings.GetQuality() == EPortableQualitySetting.Low)
        {
            path = DataBundleRuntime.Instance.GetValue<string>(typeof(AISchema), AIKey.Table, AIKey.Key, "BossMapIconTextLowEnd");
        }
        else
        {
            path = DataBundleRuntime.Instance.GetValue<string>(typeof(AISchema), AIKey.Table, AIKey.Key, "BossMapIconText");
        }
        return path;
    }
}
