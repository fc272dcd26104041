/// <summary>
/// Creates locally-managed ItemData type classes from UID strings.
/// </summary>
public class ItemFactory 
{
	public ItemFactory()
	{
		// Nothing to do here
	}

    /// <summary>
    /// Parses the string into components and defers to the UIDData overload.
    /// </summary>
    public static ItemData Create(string uid)
    {
        var uidData = new UIDData(uid); 
        return Create(uidData);
    }

    public static ItemData Create(UIDData uidData)
    {
        // Read values from UID
        var type  = ItemData.ItemTypeEnum.COUNT;
        
        // Maps the first UID component to an item type by matching it against every ItemTypeTable
        // record. If several records match, the last one wins, and no match leaves COUNT.
        var itemTypes = DataBundleRuntime.Instance.InitializeRecords<ItemTypeSchema>("ItemTypeTable");
        foreach (var itemType in itemTypes)
        {
            if (itemType.UID == uidData.GetComponent(0).Value)
            {
                type = itemType.Name;
            }
        }

        // Gun and Armor share the combat item factory. COUNT or any other type logs a warning and
        // returns null, and ConsumableItemData.Create also returns null for an invalid UID.
        switch (type)
        {
            case ItemData.ItemTypeEnum.Gun:
            case ItemData.ItemTypeEnum.Armor:
                return CombatItemData.Create(uidData);
            case ItemData.ItemTypeEnum.Consumable:
                return ConsumableItemData.Create(uidData);
            default:
                UnityEngine.Debug.LogWarning("Couldn't create item with uid type value of " + uidData.GetComponent(0).ToString());
                return null;
        }
    }
}
