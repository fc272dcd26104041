/*
 * Maps a gun-style UID to armor visuals. GetArmorAssetsFromUid scores each ArmorAssetTable record
 * key, parsed as a UID, against the given UID. It initializes the best-scoring record, or the
 * "default" record when none qualifies. The instance methods then resolve the referenced
 * ArmorVisualsSchema record and load its icons by stored path.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Zenmetor.QA;
using UIDUtils;


[DataBundleClass(Category="Armor")]
public class ArmorAssetSchema
{
    [DataBundleKey]
    public string uidKey;

    [DataBundleField(ColumnWidth=200)]
    [DataBundleSchemaFilter(typeof(ArmorVisualsSchema))]
    public DataBundleRecordKey visuals;

    [DataBundleField(ColumnWidth = 200)]
    [DataBundleSchemaFilter(typeof(TaggedString))]
    public DataBundleRecordKey stringRef;

    /// <summary>
    /// A table key counts only if both rarity components exist and are equal, which scores 1. A
    /// matching skin adds 1, then 1 for each table mod whose value appears among the UID's mods.
    /// Example: a UID with rarity R, skin S and mods A and B scores 3 against a key with R, S, A
    /// and C, and 1 against a key with R and another skin. Only a strictly higher score replaces
    /// the leader, so on a tie the first key enumerated wins.
    /// </summary>
    public static ArmorAssetSchema GetArmorAssetsFromUid(string uid)
    {

        UIDData gunUID = new UIDData(uid);
        UIDComponent gunUIDRarity = gunUID.GetComponent((int)GunUIDIndex.Rarity);
        UIDComponent gunUIDSkin = gunUID.GetComponent((int)GunUIDIndex.Skin);
        List<UIDComponent> gunUIDMods = new List<UIDComponent>();
        // Every component from the Mods index to the end is treated as a mod, so a UID with no
        // components past that index yields an empty list.
        for (int i = (int)GunUIDIndex.Mods; i < gunUID.GetNumberOfComponents(); ++i)
        {
            gunUIDMods.Add(gunUID.GetComponent(i));
        }

        int bestMatch = 0;
        string bestMatchTableKey = String.Empty;
        IEnumerable<string> tableKeys = DataBundleRuntime.Instance.EnumerateRecordKeys<ArmorAssetSchema>("ArmorAssetTable");
        foreach (string tableUID in tableKeys)
        {
            // The fallback record is skipped here so that it is chosen only by the empty-result
            // branch below.
            if (tableUID == "default") continue;

            DataBundleRecordKey tableKey = new DataBundleRecordKey(tableUID);
            int numMatches = 0;

            UIDData tableGunUID = new UIDData(tableKey.Key);
            UIDComponent tableGunUIDRarity = tableGunUID.GetComponent((int)GunUIDIndex.Rarity);
            UIDComponent tableGunUIDSkin = tableGunUID.GetComponent((int)GunUIDIndex.Skin);
            List<UIDComponent> tableGunUIDMods = new List<UIDComponent>();
            for (int i = (int)GunUIDIndex.Mods; i < tableGunUID.GetNumberOfComponents(); ++i)
            {
                tableGunUIDMods.Add(tableGunUID.GetComponent(i));
            }

            if (gunUIDRarity != null && tableGunUIDRarity != null && gunUIDRarity.Value == tableGunUIDRarity.Value)
            {
                ++numMatches;
            }
            else
            {
                continue;
            }

            if(gunUIDSkin != null && tableGunUIDSkin != null && gunUIDSkin.Value == tableGunUIDSkin.Value)
            {
                ++numMatches;

                // Mods are compared only after a skin match; with differing skins they add
                // nothing.
                foreach (UIDComponent testMod in tableGunUIDMods)
                {
                    UIDComponent validMod = gunUIDMods.Find(gunMod => gunMod.Value == testMod.Value);
                    if (validMod != null)
                    {
                        ++numMatches;
                    }
                }
            }
            if(numMatches > bestMatch)
            {
                bestMatch = numMatches;
                bestMatchTableKey = tableUID;
            }
        }

        //if no visuals were found still return with some default visuals
        if (string.IsNullOrEmpty(bestMatchTableKey))
        {
            Debug.LogWarning("No armor visuals found for UID: " + gunUID.UID + " using default visuals instead");
            return DataBundleRuntime.Instance.InitializeRecord<ArmorAssetSchema>("ArmorAssetTable", "default");
        }
        return DataBundleRuntime.Instance.InitializeRecord<ArmorAssetSchema>("ArmorAssetTable", bestMatchTableKey);
    }

    /// <summary>
    /// Builds a new ArmorVisualsSchema on each call from the record named by visuals.
    /// </summary>
    public ArmorVisualsSchema GetArmorVisuals()
    {
        return DataBundleRuntime.Instance.InitializeRecord<ArmorVisualsSchema>((string)visuals);
    }

    public Texture2D GetSmallIcon()
    {
        string path = DataBundleRuntime.Instance.GetValue<string>(typeof(ArmorVisualsSchema), (string)visuals, "Icon");
        return SharedResourceLoader.LoadAsset(path).Resource as Texture2D;
    }

    public Texture2D GetLargeIcon()
    {
        string path = DataBundleRuntime.Instance.GetValue<string>(typeof(ArmorVisualsSchema), (string)visuals, "LargeIcon");

        // If the LargeIcon path loads nothing usable as a Texture2D, the small Icon column is
        // loaded instead, and that result may also be null.
        Texture2D tex = SharedResourceLoader.LoadAsset(path).Resource as Texture2D;
        if (tex == null)
        {
            path = DataBundleRuntime.Instance.GetValue<string>(typeof(ArmorVisualsSchema), (string)visuals, "Icon");
            tex = SharedResourceLoader.LoadAsset(path).Resource as Texture2D;
        }

        return tex;
    }
}
