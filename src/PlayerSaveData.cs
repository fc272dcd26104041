using System.Collections.Generic;
using MobsterShootout.Maps;

/// <summary>
/// The player's progress in the save: level, stats of the equipped items, gameplay counters, tutorial, map
/// stories, consumables, combat items and which are equipped, and the mystery box counters.
/// </summary>
public class PlayerSaveData : SerializableObject
{
	/// <summary>Per mystery box: how often it was bought and the last version the player saw.</summary>
	public class MysteryBoxRecord : SerializableObject
	{
		public string Id = string.Empty;
		public int Purchases;
		public int LastViewedVersion = -1;

		protected override void OnSerialize()
		{
			Serialize(ref Id, "Id", string.Empty);
			Serialize(ref Purchases, "Purchases", 0);
			Serialize(ref LastViewedVersion, "LastViewedVersion", -1);
		}
	}

	public PlayerLevelContainer PlayerLevel = new PlayerLevelContainer();
	public CharacterStats PlayerStats = new CharacterStats();
	public GameplayStats GameplayStats = new GameplayStats();
	public TutorialSaveData Tutorial = new TutorialSaveData();
	public MapStorySave MapStory = new MapStorySave();
	public ConsumablesContainer Consumables = new ConsumablesContainer();
	public List<CombatItemData> CombatItems = new List<CombatItemData>();
	public int HighestEPLForCompletedFight;
	public int TotalLossesInARow;
	private SerList<MysteryBoxRecord> mysteryBoxes = new SerList<MysteryBoxRecord>();

	protected override void OnSerialize()
	{
		Serialize(PlayerLevel, "PlayerLevel");
		Serialize(GameplayStats, "GameplayStats");
		Serialize(Tutorial, "Tutorial");
		Serialize(MapStory, "MapStory");
		Serialize(Consumables, "Consumables");
		Serialize(ref HighestEPLForCompletedFight, "HighestEPLForCompletedFight", 0);
		Serialize(ref TotalLossesInARow, "TotalLossesInARow", 0);
		Serialize(mysteryBoxes, "MysteryBoxes");

		var items = new SerList<CombatItemData.Save>();
		items.list = CombatItems.ConvertAll(item => new CombatItemData.Save { Item = item });
		Serialize(items, "CombatItems");
		if (IsReading)
		{
			CombatItems = items.list.ConvertAll(save => save.Item);
			CombatItems.RemoveAll(item => item == null);
			BuildStats();
		}
	}

	public CombatItemData GetEquippedItem(LoadoutSlotEnum slot)
	{
		return CombatItems.Find(item => item.EquippedSlot == slot);
	}

	public List<CombatItemData> GetAllEquippedItems()
	{
		return CombatItems.FindAll(item => item.IsEquipped);
	}

	public List<CombatItemData> GetAllEquippedArmor()
	{
		return CombatItems.FindAll(item => item.IsEquipped && item.GetItemType() == ItemData.ItemTypeEnum.Armor);
	}

	/// <summary>The slot's item, if any, is taken off, and the stats are built again from what is equipped.</summary>
	public void EquipItem(CombatItemData item, LoadoutSlotEnum slot)
	{
		CombatItemData equipped = GetEquippedItem(slot);
		if (equipped != null)
		{
			equipped.EquippedSlot = null;
		}
		item.EquippedSlot = slot;
		BuildStats();
	}

	private void BuildStats()
	{
		if (GetEquippedItem(LoadoutSlotEnum.Weapon) != null)
		{
			PlayerStats.BuildStatsFromItemList(GetAllEquippedItems());
		}
	}

	public ItemData AddItemToInventory(string uid)
	{
		ItemData item = ItemFactory.Create(uid);
		return item != null ? item.AddToInventory() : null;
	}

	/// <summary>The first owned item whose UID begins with the components given, e.g. "1.100.1" for a full UID.</summary>
	public CombatItemData GetOwnedItemByUID(string uid)
	{
		var wanted = new UIDData(uid);
		return CombatItems.Find(item =>
		{
			var owned = new UIDData(item.UID);
			for (int i = 0; i < wanted.GetNumberOfComponents(); i++)
			{
				if (owned.TryGetValue(i, int.MinValue) != wanted.GetComponent(i).Value)
				{
					return false;
				}
			}
			return true;
		});
	}

	private MysteryBoxRecord GetMysteryBoxRecord(string mysteryBoxId)
	{
		MysteryBoxRecord record = mysteryBoxes.list.Find(r => r.Id == mysteryBoxId);
		if (record == null)
		{
			record = new MysteryBoxRecord { Id = mysteryBoxId };
			mysteryBoxes.list.Add(record);
		}
		return record;
	}

	public void RegisterMysteryBoxVersionView(string mysteryBoxId, int version)
	{
		GetMysteryBoxRecord(mysteryBoxId).LastViewedVersion = version;
	}

	/// <summary>-1 for a box never seen.</summary>
	public int GetLastViewedBoxVersion(string mysteryBoxId)
	{
		return GetMysteryBoxRecord(mysteryBoxId).LastViewedVersion;
	}

	public void RegisterMysteryBoxPurcase(string mysteryBoxId)
	{
		GetMysteryBoxRecord(mysteryBoxId).Purchases++;
	}

	public int GetMysteryBoxPurchaseCount(string mysteryBoxId)
	{
		return GetMysteryBoxRecord(mysteryBoxId).Purchases;
	}
}
