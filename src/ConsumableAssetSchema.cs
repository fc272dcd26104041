/*
 * Maps a consumable UID to a visuals record and a localized string. GetConsumableAssetsFromUid
 * parses each ConsumableAssetTable key as a UID and picks the record that best matches the given
 * UID. If nothing matches, it falls back to the "default" record. The instance methods then
 * resolve the visuals key, either to a ConsumableVisualsSchema record or to a loaded icon texture.
 */
using UnityEngine;

[DataBundleClass(Category="Consumables")]
public class ConsumableAssetSchema
{
    [DataBundleKey] public string uidKey;

    [DataBundleField(ColumnWidth=200)] 
    [DataBundleSchemaFilter(typeof(ConsumableVisualsSchema))]
    public DataBundleRecordKey visuals;
    [DataBundleField(ColumnWidth=200)] 
    [DataBundleSchemaFilter(typeof(TaggedString))]
    public DataBundleRecordKey stringRef;

    /// <summary>
    /// Scores each record key against the UID. A matching SUB_TYPE is required and counts 1, and a
    /// matching LVL adds 1. For example, for sub type 4 and level 2, a key with sub type 4 and
    /// level 3 scores 1, while a key with sub type 4 and level 2 scores 2 and is chosen. Because
    /// only a strictly higher score replaces the best, the first key enumerated wins a tie.
    /// </summary>
    public static ConsumableAssetSchema GetConsumableAssetsFromUid(string uid)
    {
        UIDData data = new UIDData(uid);
        UIDComponent SubType = data.GetComponent(UIDComponent.Type.SUB_TYPE);
        UIDComponent Level = data.GetComponent(UIDComponent.Type.LVL);

        int bestMatches = 0;
        string bestKey = string.Empty;

        foreach (string key in DataBundleRuntime.Instance.EnumerateRecordKeys<ConsumableAssetSchema>("ConsumableAssetTable"))
        {
            // The default record is never scored; it is only used as the fallback below.
            if(key == "default")
            {
                continue;   
            }

            DataBundleRecordKey dataBundleKey = new DataBundleRecordKey(key);
            
            int numberOfMatches = 0;
            UIDData recordKeyData = new UIDData(dataBundleKey.Key);

            UIDComponent recordSubType = recordKeyData.GetComponent(UIDComponent.Type.SUB_TYPE);
            UIDComponent recordLevel = recordKeyData.GetComponent(UIDComponent.Type.LVL);

            if((SubType != null) && (recordSubType != null) && (SubType.Value == recordSubType.Value))
            {
                numberOfMatches += 1;
            }
            else
            {
                continue; // the SubTypes must match
            }

            if((Level != null) && (recordLevel != null) && (Level.Value == recordLevel.Value))
            {
                numberOfMatches += 1;
            }

            if(numberOfMatches > bestMatches)
            {
                bestMatches = numberOfMatches;
                bestKey = key;
            }
        }

        // bestKey stays empty when no key shares the sub type. That includes the case where the
        // input UID has no SUB_TYPE component, because every key is then skipped.
        if(string.IsNullOrEmpty(bestKey))
        {
            Debug.LogWarning("No consumable visuals found for UID: " + data.UID + " using default visuals instead");
            return DataBundleRuntime.Instance.InitializeRecord<ConsumableAssetSchema>("ConsumableAssetTable","default");
        }
        else
        {
            return DataBundleRuntime.Instance.InitializeRecord<ConsumableAssetSchema>("ConsumableAssetTable", bestKey);
        }

    }

    public ConsumableVisualsSchema GetConsumableVisuals()
    {
        return DataBundleRuntime.Instance.InitializeRecord<ConsumableVisualsSchema>(visuals);
    }

    public Texture2D GetIcon()
    {
        // Reads the Icon field of the visuals record as a resource path string and loads it. The
        // result is null if the asset is not a Texture2D.
        string resourcePath = DataBundleRuntime.Instance.GetValue<string>
                                        ( typeof(ConsumableVisualsSchema), visuals, "Icon", true, null );

        return SharedResourceLoader.LoadAsset(resourcePath).Resource as Texture2D;
    }

    public Texture2D GetSmallIcon()
    {
        string resourcePath = DataBundleRuntime.Instance.GetValue<string>
                                        ( typeof(ConsumableVisualsSchema), visuals, "SmallIcon", true, null );

        return SharedResourceLoader.LoadAsset(resourcePath).Resource as Texture2D;    
    }
}
