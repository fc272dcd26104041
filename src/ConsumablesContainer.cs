using System.Collections.Generic;

/// <summary>
/// The consumables the player holds, one stack for each type and rarity, kept in the save by their UIDs (which
/// carry the count).
/// </summary>
public class ConsumablesContainer : SerializableObject
{
	private List<ConsumableItemData> items = new List<ConsumableItemData>();

	public ConsumableItemData GetItem(ConsumableItemData.ConsumableTypeEnum consumableType, int rarity)
	{
		return items.Find(item => item.ConsumableType == consumableType && item.Rarity == rarity);
	}

	/// <summary>Joins the matching stack and returns it, or starts a new one.</summary>
	public ItemData AddItem(ConsumableItemData consumable)
	{
		ConsumableItemData stack = items.Find(item => item.Matches(consumable));
		if (stack == null)
		{
			items.Add(consumable);
			return consumable;
		}
		stack.CombineWith(consumable);
		return stack;
	}

	/// <summary>Takes the amount from the matching stack; an emptied stack goes.</summary>
	public void RemoveItem(ConsumableItemData consumable)
	{
		ConsumableItemData stack = items.Find(item => item.Matches(consumable));
		if (stack != null)
		{
			stack.Subtract(consumable);
			if (stack.Count == 0)
			{
				items.Remove(stack);
			}
		}
	}

	protected override void OnSerialize()
	{
		int count = items.Count;
		Serialize(ref count, "count", 0);
		if (IsReading)
		{
			items = new List<ConsumableItemData>();
		}
		for (int i = 0; i < count; i++)
		{
			string uid = IsReading ? string.Empty : items[i].UID;
			Serialize(ref uid, "uid" + i, string.Empty);
			if (IsReading)
			{
				ConsumableItemData item = ConsumableItemData.Create(uid);
				if (item != null)
				{
					items.Add(item);
				}
			}
		}
	}
}
