/*
 * Looks up a consumable's HC_Cost in the ConsumablePurchaseCosts table. The key is a UID string
 * built from the consumable's type and rarity. The overloads that take ConsumableItemData only
 * unpack its fields and pass them on.
 */
using UnityEngine;
using System;

[DataBundleClass(Category="Item")]
public class ConsumablePurchaseCostSchema
{
    [DataBundleKey]
    public string ConsumableUid;  

    public int HC_Cost;
	
    public static int CostOfConsumable( ConsumableItemData consumable )
    {
        return CostOfConsumable( consumable.ConsumableType, consumable.Rarity, consumable.Count );
    }
	
    public static int CostOfConsumable( ConsumableItemData.ConsumableTypeEnum consumableType, int rarity, int count )
    {
        // Multiplies the per-unit price by count, so a missing cost entry yields 0 whatever the
        // count.
        return CostPerUnit(consumableType,rarity) * count;
    }

    public static int CostPerUnit( ConsumableItemData consumable )
    {	
        return CostPerUnit(consumable.ConsumableType, consumable.Rarity);
    }
    
    public static int CostPerUnit( ConsumableItemData.ConsumableTypeEnum consumableType, int rarity )
    {
        int cost = 0;
        // Builds a key of the form "3:type:rarity"; for example, type value 2 and rarity 1 give
        // "3:2:1".
        string consumableUid = string.Format("3:{0}:{1}", (int)consumableType, rarity);

        try
        {
            cost = DataBundleRuntime.Instance.GetValue<int>(typeof(ConsumablePurchaseCostSchema), "ConsumablePurchaseCosts", consumableUid, "HC_Cost", false, null);
        }
        catch(Exception)
        {
            Debug.LogWarning(String.Format("Unable to find consumable cost for {0}.",consumableUid));
        }

        return cost;	
    }

}
