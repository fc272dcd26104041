/*
 * Models a stackable consumable item whose state is parsed from a dotted UID of up to four
 * components: item type, consumable type, rarity and count. OnUidChanged checks the components
 * through ValidateUID and fills in defaults for a missing rarity or count. It then rewrites the
 * UID in full form and resolves the display name, setting dataValid true only once parsing
 * succeeds. Create returns null for any UID that fails this. Count writes go back through the UID,
 * and CombineWith and Subtract act only on items that Matches accepts, which excludes both
 * currency types.
 */
using System;
using UnityEngine;
using System.Text;

public class ConsumableItemData : ItemData
{
    /// <summary>
    /// Values start at 1, so a consumable-type component of 0 finds no match in ValidateUID and is
    /// rejected.
    /// </summary>
    public enum ConsumableTypeEnum
    {
        UpgradeToken = 1,
        ModifyToken,
        HealthPack,
        SoftCurrency,
        HardCurrency
    }

    /// <summary>
    /// Declaration order gives each component's position in the UID: Type 0, ConsumableType 1,
    /// Rarity 2, ItemCount 3. The UidIndex methods below cast these values.
    /// </summary>
    public enum ConsumableUidNames
    {
        Type,
        ConsumableType,
        Rarity,
        ItemCount
    }

    /// <summary>
    /// Backing value for Count, filled by OnUidChanged from the ItemCount component, or set to 1
    /// when that component is absent.
    /// </summary>
    private int count;

    public ConsumableItemData ()
    { }

    private ConsumableItemData(string strUid)
    {
        UID = strUid;
    }
    
    /// <summary>
    /// Returns null instead of an object when the UID did not pass validation, so callers must
    /// null-check. dataValid is set true only at the very end of OnUidChanged.
    /// </summary>
    public static ConsumableItemData Create(string strUID)
    {
        var newItem = new ConsumableItemData(strUID);

        if (!newItem.dataValid)
        {
            return null;
        }

        return newItem;
    }

    public static ConsumableItemData Create(UIDData uidData)
    {
        return Create(uidData.UID);
    }

    protected override void OnUidChanged()
    {
        // don't let any game code interact with this item until it's completely valid.
        dataValid = false;

        var uidData = new UIDData(uid);
        
        // The loaded Consumable record supplies the numeric type id that the first component must
        // equal, and that id is written back as the first part of the rebuilt UID.
        var itemTypeRecord = DataBundleRuntime.Instance.InitializeRecord<ItemTypeSchema>("ItemTypeTable", "Consumable");

        // GetComponent can come back null for a short UID. ValidateUID treats a null type or
        // consumable type as an error, but a null rarity or count as simply missing.
        var itemTypeComponent = uidData.GetComponent(UidIndexType());
        var consumableTypeComponent = uidData.GetComponent(UidIndexConsumableType());
        var rarityComponent = uidData.GetComponent(UidIndexRarity());
        var itemCountComponent = uidData.GetComponent(UidIndexItemCount());
        
        if (!ValidateUID(itemTypeRecord, itemTypeComponent, consumableTypeComponent, rarityComponent, itemCountComponent))
        {
            return;
        }

        // The cast is sound here because ValidateUID has already matched this value against the
        // declared enum values.
        ConsumableType = (ConsumableTypeEnum)consumableTypeComponent.Value;
        
        // We will never want a rarity on a currency item. 
        if(ConsumableType == ConsumableTypeEnum.SoftCurrency || ConsumableType == ConsumableTypeEnum.HardCurrency)
        {
            Rarity = 0;
        }
        else if(rarityComponent != null)
        {
            Rarity = rarityComponent.Value;
        }
        else
        {
            // A non-currency UID without a rarity component defaults to rarity 1.
            Rarity = 1;
        }

        if(itemCountComponent != null)
        {
            count = itemCountComponent.Value;
        }
        else
        {
            // A missing count component means a single item.
            count = 1;
        }
        
        // We want to rebuild the uid here, because if it was initialized with just
        // the first value, we need to fill out the rest of the uid. This ensures that the UID
        // won't be so underdetermined that it can possibly fail at some point in the future
        // if we depend on that value being there.
        StringBuilder sb = new StringBuilder();
        // Example: a UID with type and consumable type 3 (HealthPack) and nothing else is rebuilt
        // as "<type id>.3.1.1". A soft currency UID "<type id>.4.3.50" becomes "<type id>.4.0.50"
        // because currency rarity is forced to 0.
        sb.Append(itemTypeRecord.UID).Append(".");
        sb.Append(consumableTypeComponent.Value.ToString()).Append(".");
        sb.Append(Rarity.ToString()).Append(".");
        sb.Append(Count.ToString());
        uid = sb.ToString();
        
        // Set before SetItemName, which looks up the name assets by UID.
        dataValid = true; 
        
        SetItemName();
    }

    /// <summary>
    /// Checks the components in order and stops at the first failure, logging one error. Type and
    /// consumable type are required, while rarity and count are optional but range-checked when
    /// present.
    /// </summary>
    private bool ValidateUID(ItemTypeSchema itemTypeRecord, UIDComponent itemTypeComponent, UIDComponent consumableTypeComponent, UIDComponent rarityComponent, UIDComponent itemCountComponent)
    {
        // Validate Item Type
        if (itemTypeComponent == null || !itemTypeComponent.IsValid || itemTypeComponent.Value != itemTypeRecord.UID)
        {
            Debug.LogError(string.Format("Invalid Consumable UID - Bad Item Type: {0}", uid));
            return false;
        }
        
        // Validate Consumable Type
        if (consumableTypeComponent == null || !consumableTypeComponent.IsValid)
        {
            Debug.LogError(string.Format("Invalid Consumable UID - Bad Consumable Type: {0}", uid));
            return false;
        }

        bool foundMatch = false;
        // Scans every declared enum value, so a component value outside 1 to 5 leaves foundMatch
        // false.
        foreach (ConsumableTypeEnum consumableType in Enum.GetValues(typeof(ConsumableTypeEnum)))
        {
            if ((int) consumableType == consumableTypeComponent.Value)
            {
                foundMatch = true;
                break;
            }
        }

        if (!foundMatch)
        {
            Debug.LogError(string.Format("Invalid Consumable UID - Bad Consumable Type: {0}", uid));
            return false;
        }

        // Validate rarity - this one is optional, but if it's filled in, it has to be valid
        if(rarityComponent != null)
        {
            // Rarity must lie in 0 to MaxRarity inclusive: with MaxRarity 5, a rarity of 6 fails.
            if(!rarityComponent.IsValid || rarityComponent.Value < 0 || rarityComponent.Value > MaxRarity)
            {
                Debug.LogError(string.Format("Invalid Consumable UID - Invalid Rarity: {0}", uid));
                return false;
            }
        }

        // Validate item count - this one is optional, but if it's filled in, it has to be valid
        if(itemCountComponent != null)
        {
            // A count of zero passes; only negative counts are rejected.
            if(!itemCountComponent.IsValid || itemCountComponent.Value < 0)
            {
                Debug.LogError(string.Format("Invalid Consumable UID - Invalid Item Count: {0}", uid));
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// ItemName ends up empty whenever the asset record has no string reference or the reference
    /// resolves to an empty string.
    /// </summary>
    private void SetItemName()
    {
        var consumableStrings = ConsumableAssetSchema.GetConsumableAssetsFromUid(UID);
        DataBundleRecordKey stringRef = consumableStrings.stringRef;
        
        ItemName = string.Empty;
        
        if (!DataBundleRecordKey.IsNullOrEmpty(stringRef))
        {
            string consumableName = StringUtils.GetStringFromStringRef(stringRef);
            if (!string.IsNullOrEmpty(consumableName))
            {
                ItemName = consumableName;
            }
        }
    }

    public int Count
    {
        get { return count; }
        set
        {
            // Negative requests are clamped to 0 with a warning. For example, Subtract taking 5
            // from a count of 2 stores 0 rather than -3.
            var newCount = value;
            if (newCount < 0)
            {
                newCount = 0; 
                Debug.LogWarning(string.Format("Tried to set count of consumable '{0}' to negative value '{1}'! Setting to zero instead.", uid, value));
            }
            
            // Re-reads every component of the current UID, replaces only the ItemCount position
            // and assigns the rebuilt UID, so the count is carried in the UID itself. For example,
            // "<type id>.3.1.2" with Count set to 7 becomes "<type id>.3.1.7".
            var uidData = new UIDData(UID);
            var uidComponentValues = new int[uidData.GetNumberOfComponents()];
            
            for (var ii = 0; ii < uidComponentValues.Length; ++ii)
            {
                uidComponentValues[ii] = uidData.GetComponent(ii).Value;
            }

            var itemCountIndex = UidIndexItemCount();
            // A UID with fewer than four components is reassigned unchanged, so the new count is
            // not written into it.
            if (uidComponentValues.Length > itemCountIndex)
            {
                uidComponentValues[itemCountIndex] = newCount;
            }

            UID = new UIDData(uidComponentValues).UID;
        }
    }
    
    public ConsumableTypeEnum ConsumableType { get; private set; }

    public override ItemTypeEnum GetItemType()
    {
        return ItemTypeEnum.Consumable;
    }

    /// <summary>
    /// Rarity sits at position 2 for consumables; the base class returns -1 for items without
    /// rarity.
    /// </summary>
    public override int UidIndexRarity()
    {
        return (int)ConsumableUidNames.Rarity;
    }

    public int UidIndexConsumableType()
    {
        return (int)ConsumableUidNames.ConsumableType;
    }

    public int UidIndexItemCount()
    {
        return (int)ConsumableUidNames.ItemCount;
    }

    public override string GetStatsDebugString()
    {
        var sb = new System.Text.StringBuilder();

        sb.AppendFormat("UID:             {0}\n", UID);
        sb.AppendFormat("Consumable Type: {0}\n", ConsumableType.ToString());
        sb.AppendFormat("Rarity:          {0}\n", Rarity);
        sb.AppendFormat("Count:           {0}\n", Count);

        return sb.ToString();
    }

    /// <summary>
    /// Currency consumables are converted straight into the save's currency totals, and this object
    /// is returned without entering the consumables collection. Other types return whatever
    /// Consumables.AddItem returns.
    /// </summary>
    public override ItemData AddToInventory(string source = null)
    {
        if(ConsumableType == ConsumableTypeEnum.SoftCurrency)
        {
            // A null or empty source falls back to a fixed label for each currency.
            SaveData.Instance.ModifySoftCurrency(Count, !string.IsNullOrEmpty(source) ? source : "SoftCurrencyConsumable", "None");

            return this;
        }
        else if(ConsumableType == ConsumableTypeEnum.HardCurrency)
        {
            SaveData.Instance.ModifyHardCurrency(count, 
                                                 "CREDIT_IN_GAME_AWARD", 
                                                 !string.IsNullOrEmpty(source) ? source : "HardCurrencyConsumable",
                                                 string.Empty);
            
            return this;
        }

        return SaveData.Instance.playerSave.Consumables.AddItem(this);
    }

    /// <summary>
    /// Requires the same consumable type and rarity, but count is not compared. Currency items
    /// never match, not even themselves, so they are never combined or subtracted.
    /// </summary>
    public bool Matches(ConsumableItemData other)
    {
        if(ConsumableType != other.ConsumableType)
        {
            return false;
        }

        if(Rarity != other.Rarity)
        {
            return false;
        }

        // Infinite stackables are different items
        if(ConsumableType == ConsumableTypeEnum.SoftCurrency || ConsumableType == ConsumableTypeEnum.HardCurrency)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Adds the other item's count through the Count setter, which also rewrites this item's UID;
    /// the other item is left unchanged.
    /// </summary>
    public void CombineWith(ConsumableItemData other)
    {
        if(!Matches(other))
        {
            Debug.LogError(string.Format("Cannot combine these two consumables: this = {0}, other = {1}", this.UID, other.UID));
            return;
        }

        this.Count += other.Count;
    }

    public void Subtract(ConsumableItemData other)
    {
        if(!Matches(other))
        {
            Debug.LogError(string.Format("Cannot subtract these two consumables: this = {0}, other = {1}", this.UID, other.UID));
            return;
        }
        
        // Goes through the Count setter, so a result below zero is stored as 0.
        this.Count -= other.Count;
    }
}
