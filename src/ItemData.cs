/*
 * Base item type that holds the name, rarity and new flag shared by items and declares the virtual
 * hooks that subclasses override for item type, UID component positions, debug text and adding to
 * inventory. Rarity display abbreviations are loaded once into a static table on first use.
 */
using System.Diagnostics.CodeAnalysis;
using UnityEngine;

public class ItemData : UIDDataSet
{
    public enum ItemTypeEnum
    {
        Gun = 0,
        Armor,
        Consumable,
        Unknown,
        COUNT,
    }

    /// <summary>
    /// Subclasses set this true only after their UID has parsed.
    /// </summary>
    protected bool dataValid = false;

    private static string[] rarityAbbreviations = null;

	public ItemData () {
		
	}

    /// <summary>
    /// The highest rarity, which also sizes the abbreviation table.
    /// </summary>
    public static int MaxRarity = 5;
    public string ItemName { get; protected set; }
    public int Rarity { get; protected set; }
    public string RarityAbbreviation {
        get { return GetAbbreviationForRarity(Rarity); }
    }

    public bool IsNew { get; set; }

    public virtual ItemTypeEnum GetItemType()
    {
        return ItemTypeEnum.Unknown;
    }

    /// <summary>
    /// -1 means the item has no rarity component.
    /// </summary>
    public virtual int UidIndexRarity()
    {
        return -1;
    }
    
    public virtual int UidIndexType()
    {
        return 0;
    }

    public virtual string GetStatsDebugString()
    {
        return string.Empty;
    }

    public virtual ItemData AddToInventory(string source = null)
    {
        return this;
    }

    public void DumpDataToConsole() 
    {
        Debug.Log(GetStatsDebugString());
    }

    protected static void WarnInConsole(string warning, bool error = false, string errorMessage = "")
    {
        Debug.LogWarning(warning);
        if (error)
        {
        }

    }

    private static string GetAbbreviationForRarity(int rarity)
    {
        if(rarityAbbreviations == null)
        {
            rarityAbbreviations = new string[MaxRarity];
            rarityAbbreviations[0] = StringUtils.GetStringFromStringTag("text_rarity_abbv_common");
            rarityAbbreviations[1] = StringUtils.GetStringFromStringTag("text_rarity_abbv_uncommon");
            rarityAbbreviations[2] = StringUtils.GetStringFromStringTag("text_rarity_abbv_rare");
            rarityAbbreviations[3] = StringUtils.GetStringFromStringTag("text_rarity_abbv_epic");
            rarityAbbreviations[4] = StringUtils.GetStringFromStringTag("text_rarity_abbv_legendary");
        }

        // Valid rarities run from 1 to MaxRarity: rarity 3 maps to index 2, the rare abbreviation,
        // while 0, used by currency consumables, logs a warning and returns empty.
        if(rarity <= 0 || rarity > MaxRarity)
        {
            Debug.LogWarning(string.Format("No abbreviation for rarity: {0}", rarity));
            return string.Empty;
        }
         
        return rarityAbbreviations[rarity - 1];
    }
}
