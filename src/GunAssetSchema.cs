/*
 * Maps a gun UID to its localized string, visuals record, sound theme, and recoil and FOV curve
 * objects. GetGunAssetsFromUid picks the GunAssetTable record whose key best matches the UID by
 * sub type, level and mods, falling back to "default". The icon getters then read resource paths
 * from the linked GunVisualsSchema record and load the textures.
 */
using UnityEngine;
using System.Collections.Generic;

[DataBundleClass(Category="Gun")]
public class GunAssetSchema
{
    [DataBundleKey] public string uidKey;

    [DataBundleField(ColumnWidth=200)] 
    [DataBundleSchemaFilter(typeof(TaggedString))]
    public DataBundleRecordKey stringRef;
    [DataBundleField(ColumnWidth=200)] 
    [DataBundleSchemaFilter(typeof(GunVisualsSchema))]
    public DataBundleRecordKey visuals;
    [DataBundleField(ColumnWidth=200)] 
    [DataBundleSchemaFilter(typeof(USoundThemeSetSchema))]
    public DataBundleRecordKey soundTheme;

    public GameObject RecoilCurve;

    public GameObject FovCurve;

    public static GunAssetSchema GetGunAssetsFromUid(string uid)
    {
        UIDData data = new UIDData(uid);
        UIDComponent SubType = data.GetComponent(UIDComponent.Type.SUB_TYPE);
        UIDComponent Level = data.GetComponent(UIDComponent.Type.LVL);
        // Treats each component index from MOD_1 up to the component count as a mod type, so every
        // component numbered at or past MOD_1 is gathered as a mod.
        List<UIDComponent> mods = new List<UIDComponent>();
        for(int i = (int) UIDComponent.Type.MOD_1; i < data.GetNumberOfComponents(); i++)
        {
            mods.Add( data.GetComponent( (UIDComponent.Type) i ) );   
        }


        int bestMatches = 0;
        string bestKey = string.Empty;

        foreach (string key in DataBundleRuntime.Instance.EnumerateRecordKeys<GunAssetSchema>("GunAssetTable"))
        {
            if(key == "default")
                continue;   
            DataBundleRecordKey dataBundleKey = new DataBundleRecordKey(key);
            
            int numberOfMatches = 0;
            UIDData recordKeyData = new UIDData(dataBundleKey.Key);

            UIDComponent recordSubType = recordKeyData.GetComponent(UIDComponent.Type.SUB_TYPE);
            UIDComponent recordLevel = recordKeyData.GetComponent(UIDComponent.Type.LVL);
            List<UIDComponent> recordMods = new List<UIDComponent>();
            for(int i = (int) UIDComponent.Type.MOD_1; i < recordKeyData.GetNumberOfComponents(); i++)
            {
                recordMods.Add( recordKeyData.GetComponent( (UIDComponent.Type) i ) );   
            }

            // A record must share the sub type to be considered at all, and the match scores 1.
            if((SubType != null) && (recordSubType != null) && (SubType.Value == recordSubType.Value))
            {
                numberOfMatches += 1;
            }
            else
                continue; // the SubTypes must match


            // Mods are counted only when the level also matches. Each record mod whose Value
            // appears among the requested mods adds 1. For example, matching sub type and level
            // plus 2 of 3 record mods found gives 1 + 1 + 2 = 4, which beats a record matching
            // only sub type and level with 2.
            if((Level != null) && (recordLevel != null) && (Level.Value == recordLevel.Value))
            {
                numberOfMatches += 1;

                foreach(UIDComponent testMod in recordMods)
                {
                    // Find returns null when no requested mod has that value, so unmatched record
                    // mods add nothing. Record mods that share a value each count separately.
                    UIDComponent matchedMod = mods.Find(mod => mod.Value == testMod.Value);
                    if(matchedMod != null)
                    {
                        numberOfMatches += 1;
                    }
                }
            }

            // The comparison is strictly greater, so the first enumerated key wins a tie.
            if(numberOfMatches > bestMatches)
            {
                bestMatches = numberOfMatches;
                bestKey = key;
            }
        }

        if(string.IsNullOrEmpty(bestKey))
        {
            Debug.LogWarning("No gun visuals found for UID: " + data.UID + " using default visuals instead");
            return DataBundleRuntime.Instance.InitializeRecord<GunAssetSchema>("GunAssetTable","default");
        }
        else
        {
            return DataBundleRuntime.Instance.InitializeRecord<GunAssetSchema>("GunAssetTable", bestKey);
        }

    }

    public GunVisualsSchema GetGunVisuals()
    {
           return DataBundleRuntime.Instance.InitializeRecord<GunVisualsSchema>(visuals);  
    }

    /// <summary>
    /// The small icon is the visuals record's Icon field, loaded from its resource path.
    /// </summary>
    public Texture2D GetSmallIcon()
    {
        string resourcePath = DataBundleRuntime.Instance.GetValue<string>
                                        ( typeof(GunVisualsSchema), visuals, "Icon", true, null );

        return SharedResourceLoader.LoadAsset(resourcePath).Resource as Texture2D;
    }
        public Texture2D GetLargeIcon()
    {
        string resourcePath = DataBundleRuntime.Instance.GetValue<string>
                                        ( typeof(GunVisualsSchema), visuals, "LargeIcon", true, null );

        Texture2D retVal =  SharedResourceLoader.LoadAsset(resourcePath).Resource as Texture2D;

        // If the LargeIcon path does not load as a Texture2D, the regular Icon is loaded instead.
        // Visuals without a large icon therefore still return a texture when Icon loads.
        if(retVal == null)
        {
            resourcePath = DataBundleRuntime.Instance.GetValue<string>
                                            ( typeof(GunVisualsSchema), visuals, "Icon", true, null );
    
            retVal = SharedResourceLoader.LoadAsset(resourcePath).Resource as Texture2D;            
        }
        return retVal;
    }


}
