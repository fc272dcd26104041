/*
 * Describes a configurable mystery box record, works out its price and draws its loot. Static
 * helpers work out which box types the player can get now from save and tutorial state, pick a
 * type, then pick an enabled box of that type by weight and initialize it. On an instance, HCCost
 * is computed once from the cost table and the player's level, and the text properties resolve
 * their strings once. The loot pool is built on first access to the chase properties or on Open,
 * and Open then draws the awarded items, once per instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random	= UnityEngine.Random;

[DataBundleClass(Category = "Mystery Boxes")]
public class MysteryBoxSchema : IWeightedObject
{
	// PROPERTIES
	public bool HasBeenOpened { get; private set; }
	
	/// <summary>
	/// A negative hcCost means not yet computed. Any result, including 0 for an empty table or the
	/// fallback 10, is then kept for this instance, so a later level-up does not change the price.
	/// </summary>
	public int HCCost
	{
		get
		{
			if (hcCost < 0)
			{
				hcCost = CalculateHCCost();
			}
			return hcCost;
		}
	}

	/// <summary>
	/// Caching depends on emptiness, not a flag, so text that resolves to null or empty is fetched
	/// again on every read. Once set, any level substituted by ProcessTextField stays fixed. The
	/// four properties below work the same way.
	/// </summary>
	public string LocalizedHeader
	{
		get
		{
			if (string.IsNullOrEmpty(localizedHeader))
			{
				localizedHeader = ProcessTextField(Header);
			}
			return localizedHeader;
		}
	}
	public string LocalizedSubHeader
	{
		get
		{
			if (string.IsNullOrEmpty(localizedSubHeader))
			{
				localizedSubHeader = ProcessTextField(SubHeader);
			}
			return localizedSubHeader;
		}
	}
	public string LocalizedFooter
	{
		get
		{
			if (string.IsNullOrEmpty(localizedFooter))
			{
				localizedFooter = ProcessTextField(Footer);
			}
			return localizedFooter;
		}
	}
	public string LocalizedNewButtonText
	{
		get
		{
			if (string.IsNullOrEmpty(localizedNewButtonText))
			{
				localizedNewButtonText = ProcessTextField(NewButtonText);
			}
			return localizedNewButtonText;
		}
	}
	public string LocalizedNormalButtonText
	{
		get
		{
			if (string.IsNullOrEmpty(localizedNormalButtonText))
			{
				localizedNormalButtonText = ProcessTextField(NormalButtonText);
			}
			return localizedNormalButtonText;
		}
	}	

	/// <summary>
	/// Reading either chase property builds the loot pool on first use, which fixes the
	/// first-opening filter in PopulateItems for the life of this instance.
	/// </summary>
	public MysteryBoxLootTableSchema PrimeChaseItem
	{
		get { if (!itemsPopulated) { PopulateItems(); } return primeChaseItem; }
	}
	public List<MysteryBoxLootTableSchema> ChaseItems
	{
		get { if (!itemsPopulated) { PopulateItems(); } return chaseItems; }
	}

	// SERIALIZED FIELDS
	[DataBundleKey(ColumnWidth = 250)]							public string									MysteryBoxId;
	[DataBundleField(TooltipInfo = "Update this version with each dynamic update so the 'New' badge will appear.")]
																public int										Version;
	[DataBundleField, DataBundleDefaultValue(true)]				public bool										Enabled;
	[DataBundleField(ColumnWidth = 350, TooltipInfo = "Header text of the mystery box to show on UI."), 
		DataBundleSchemaFilter(typeof(TaggedString), false)]	public DataBundleRecordKey						Header;
	[DataBundleField(ColumnWidth = 350, TooltipInfo = "Sub-Header text of the mystery box to show on UI."), 
		DataBundleSchemaFilter(typeof(TaggedString), false)]	public DataBundleRecordKey						SubHeader;
	[DataBundleField(ColumnWidth = 350, TooltipInfo = "Footer text of the mystery box to show on UI."), 
		DataBundleSchemaFilter(typeof(TaggedString), false)]	public DataBundleRecordKey						Footer;
	[DataBundleField(ColumnWidth = 350, TooltipInfo = "Text on the view contents button if the box is new."), 
		DataBundleSchemaFilter(typeof(TaggedString), false)]	public DataBundleRecordKey						NewButtonText;
	[DataBundleField(ColumnWidth = 350, TooltipInfo = "Text on the view contents button if the box is not new."), 
		DataBundleSchemaFilter(typeof(TaggedString), false)]	public DataBundleRecordKey						NormalButtonText;
	[DataBundleField(ColumnWidth = 160), DataBundleDefaultValue(1)]	public int										NumberOfItemsToAward;
	[DataBundleField]											public MysteryBoxTypeEnum						BoxType;
	/// <summary>
	/// GetBoxOfType reads this value directly for its weighted pick and skips boxes whose weight is
	/// zero or less.
	/// </summary>
	[DataBundleField, DataBundleDefaultValue(1f)]				public float									Weight;
	[DataBundleField(ColumnWidth = 200),
		DataBundleSchemaFilter(typeof(MysteryBoxLootTableSchema), false)]	
																public DataBundleRecordTable					LootTable;
	/// <summary>
	/// Record keys must be whole-number player levels, because CalculateHCCost parses each key with
	/// int.Parse, which throws on any other text.
	/// </summary>
	[DataBundleField(ColumnWidth = 200),
		DataBundleSchemaFilter(typeof(MysteryBoxCostSchema), false)]
																public DataBundleRecordTable					CostTable;
	// REMOVED BUT LEAVING FOR V1 of SCHEMA BACKWARDS COMPAT
	[DataBundleField]											public string 									mysteryBoxVersionID;
	[DataBundleField]											public string									playhavenCallOnOpen;

	// PRIVATE FIELDS
	private bool										itemsPopulated = false;
	private WeightedObjectGroup<MysteryBoxLootTableSchema>		allItems;
	private List<MysteryBoxLootTableSchema>						chaseItems;
	private MysteryBoxLootTableSchema							primeChaseItem;

	private int											hcCost = -1;

	private string localizedHeader;
	private string localizedSubHeader;
	private string localizedFooter;
	private string localizedNewButtonText;
	private string localizedNormalButtonText;


	// METHODS
	public float GetWeight()
	{
		return Weight;
	}
	
	/// <summary>
	/// Substitutes the player's current level only when the text contains {0}, e.g. 'Level {0}' at
	/// level 7 becomes 'Level 7'. Only one argument is passed, so a {1} placeholder would make
	/// string.Format throw.
	/// </summary>
	private string ProcessTextField(DataBundleRecordKey sourceKey)
	{
		string str = StringUtils.GetStringFromStringRef(sourceKey);
		if (str != null && str.Contains("{0}"))
		{
			str = string.Format(str, SaveData.Instance.playerSave.PlayerLevel.Level);
		}
		return str;
	}

	/// <summary>
	/// Brackets the player level between the nearest cost-table levels at or below it and at or
	/// above it, then interpolates linearly and rounds up. Example: keys 10 and 20 costing 100 and
	/// 105, player level 15: factor 0.5, Lerp gives 102.5, and the result is 103.
	/// </summary>
	private int CalculateHCCost()
	{
		if (DataBundleRecordTable.IsNullOrEmpty(CostTable))
		{
			Debug.LogWarning(string.Format("CostTable is null or empty for Mystery Box '{0}'", MysteryBoxId));
			return 0;
		}
		int playerLevel = SaveData.Instance.playerSave.PlayerLevel.Level;

		// This holds the highest key at or below the player level, and the next variable holds the
		// lowest key at or above it. The int sentinels mean that no such key was found.
		int highestCostLevelLessThanPlayerLevel = int.MinValue;
		int lowestCostLevelGreaterThanEqualToPlayerLevel = int.MaxValue;
		List<string> costLevels = DataBundleRuntime.Instance.GetRecordKeys(typeof(MysteryBoxCostSchema), CostTable.RecordTable);
		foreach(string costLevelKey in costLevels)
		{
			int costLevel = int.Parse(costLevelKey);
			if (costLevel > highestCostLevelLessThanPlayerLevel && costLevel <= playerLevel)
			{
				highestCostLevelLessThanPlayerLevel = costLevel;
			}
			if (costLevel < lowestCostLevelGreaterThanEqualToPlayerLevel && costLevel >= playerLevel)
			{
				lowestCostLevelGreaterThanEqualToPlayerLevel = costLevel;
			}
		}

		// Both sentinels remain only when the table has no keys, since any key lies on at least
		// one side of the player level.
		if (highestCostLevelLessThanPlayerLevel == int.MinValue && lowestCostLevelGreaterThanEqualToPlayerLevel == int.MaxValue)
		{
			Debug.LogError(string.Format("Unable to determine cost for mystery box {0}", MysteryBoxId));
			return 10;	// Default value in case of error
		}
		else if (highestCostLevelLessThanPlayerLevel == int.MinValue || highestCostLevelLessThanPlayerLevel == lowestCostLevelGreaterThanEqualToPlayerLevel)
		{
			// Used when the player is below every key, or when a key equals the level so both
			// bounds match. For example, keys 5 and 10 at level 3 use key 5's cost.
			return DataBundleRuntime.Instance.GetValue<int>(typeof(MysteryBoxCostSchema), CostTable.RecordTable, lowestCostLevelGreaterThanEqualToPlayerLevel.ToString(), "HCCost");
		}
		else if (lowestCostLevelGreaterThanEqualToPlayerLevel == int.MaxValue)
		{
			// The player is above every key here: for example, keys 5 and 10 at level 12 use key
			// 10's cost unchanged.
			return DataBundleRuntime.Instance.GetValue<int>(typeof(MysteryBoxCostSchema), CostTable.RecordTable, highestCostLevelLessThanPlayerLevel.ToString(), "HCCost");
		}
		else
		{
			// Interpolate cost
			int lowerBoundCost = DataBundleRuntime.Instance.GetValue<int>(typeof(MysteryBoxCostSchema), CostTable.RecordTable, highestCostLevelLessThanPlayerLevel.ToString(), "HCCost");
			int upperBoundCost = DataBundleRuntime.Instance.GetValue<int>(typeof(MysteryBoxCostSchema), CostTable.RecordTable, lowestCostLevelGreaterThanEqualToPlayerLevel.ToString(), "HCCost");
			// The level lies strictly between two distinct keys here, so the divisor is positive
			// and the factor is between 0 and 1.
			float interpolationFactor = (playerLevel - highestCostLevelLessThanPlayerLevel) / (float)(lowestCostLevelGreaterThanEqualToPlayerLevel - highestCostLevelLessThanPlayerLevel);
			return Mathf.CeilToInt(Mathf.Lerp(lowerBoundCost, upperBoundCost, interpolationFactor));
		}
	}

	/// <summary>
	/// For a box with a purchase count of 0 whose table holds any combat item, only combat items
	/// enter the pool and the chase list; otherwise every record does. The prime chase item is then
	/// chosen uniformly from the chase list. The flag is set last so the getters and Open do not
	/// rebuild.
	/// </summary>
	private void PopulateItems()
	{
		allItems = new WeightedObjectGroup<MysteryBoxLootTableSchema>();
		chaseItems = new List<MysteryBoxLootTableSchema>();

		MysteryBoxLootTableSchema[] records = LootTable.InitializeRecords<MysteryBoxLootTableSchema>();

		bool firstTimeOpening = SaveData.Instance.playerSave.GetMysteryBoxPurchaseCount(MysteryBoxId) == 0;
		bool onlyCombatItems = firstTimeOpening && ContainsCombatItem(records);
		foreach (MysteryBoxLootTableSchema lootItem in records)
		{
			if (!onlyCombatItems || IsCombatItem(lootItem))
			{
				allItems.AddObject(lootItem);
				if (lootItem.ChaseItem)
				{
					chaseItems.Add(lootItem);
				}
			}
		}
		primeChaseItem = chaseItems[UnityEngine.Random.Range(0, chaseItems.Count)];

		itemsPopulated = true;
	}

	private bool ContainsCombatItem(MysteryBoxLootTableSchema[] lootRecords)
	{
		for (int index = 0; index < lootRecords.Length; ++index)
		{
			if (IsCombatItem(lootRecords[index]))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Classifies an item by the prefix of its FinalizedUID. A null item never counts as a combat
	/// item.
	/// </summary>
	private bool IsCombatItem(MysteryBoxLootTableSchema lootItem)
	{
		return lootItem != null && (lootItem.FinalizedUID.StartsWith("1.") || lootItem.FinalizedUID.StartsWith("2."));
	}
	
	/// <summary>
	/// Works once per instance: a later call logs a warning and returns an empty list. Otherwise it
	/// makes NumberOfItemsToAward draws through PickAndRemoveOne, adding one item per draw.
	/// </summary>
	public List<MysteryBoxLootTableSchema> Open()
	{
		List<MysteryBoxLootTableSchema> wonItems = new List<MysteryBoxLootTableSchema>();
		if (HasBeenOpened)
		{
			Debug.LogWarning("Tried to open mystery box after it had already been opened!");
		}
		else
		{
			if (!itemsPopulated)
			{
				PopulateItems();
			}
			for (int ii = 0; ii < NumberOfItemsToAward; ++ii)
			{
				wonItems.Add(allItems.PickAndRemoveOne());
			}

			HasBeenOpened = true;
		}
		return wonItems;
	}

	/// <summary>
	/// Reads Enabled, BoxType and Weight from each key in the MysteryBoxes table without building
	/// records. It keeps enabled boxes of the requested type with positive weight, picks one key by
	/// weight and initializes only that record. It logs a warning and returns null when none match.
	/// </summary>
	public static MysteryBoxSchema GetBoxOfType(MysteryBoxTypeEnum requestedType)
	{
		List<string> allBoxIDs = DataBundleRuntime.Instance.GetRecordKeys(typeof(MysteryBoxSchema), "MysteryBoxes", true);
		WeightedObjectGroup<string> matchingBoxIDs = new WeightedObjectGroup<string>();
		foreach (string boxID in allBoxIDs)
		{
			bool enabled = DataBundleRuntime.Instance.GetValue<bool>(typeof(MysteryBoxSchema), boxID, "Enabled");
			if (!enabled)
			{
				continue;
			}
			MysteryBoxTypeEnum boxType = DataBundleRuntime.Instance.GetValue<MysteryBoxTypeEnum>(typeof(MysteryBoxSchema), boxID, "BoxType");
			if (boxType == requestedType)
			{
				float boxWeight = DataBundleRuntime.Instance.GetValue<float>(typeof(MysteryBoxSchema), boxID, "Weight");
				if (boxWeight > 0)
				{
					matchingBoxIDs.AddObject(boxID, boxWeight);
				}
			}
		}
		if (matchingBoxIDs.Count > 0)
		{
			return DataBundleRuntime.Instance.InitializeRecord<MysteryBoxSchema>(matchingBoxIDs.PickOne());
		}
		Debug.LogWarning(string.Format("No MysteryBoxSchema found for box type '{0}'", requestedType));
		return null;
	}

	/// <summary>
	/// Among slots whose box type is available and that have an equipped item, targets the one with
	/// the lowest EffectiveItemLevel. The strict comparison keeps the earlier slot on ties.
	/// Example: a weapon at level 12 and a chest item at 9, with both types available, gives an
	/// Armor box. Returns null if no type is available or no such slot is filled.
	/// </summary>
	public static MysteryBoxSchema GetMostNeededAvailableBox()
	{
		CombatItemData bestEquipment = null;
		LoadoutSlotEnum bestLoadoutSlotType = LoadoutSlotEnum.Weapon;
		List<MysteryBoxTypeEnum> availableBoxTypes = GetAvailableBoxTypes();
		if (availableBoxTypes.Count == 0)
		{
			return null;
		}
		foreach (object obj in Enum.GetValues(typeof(LoadoutSlotEnum)))
		{
			LoadoutSlotEnum loadoutSlotType = (LoadoutSlotEnum)obj;
			MysteryBoxTypeEnum boxType = LoadoutSlotToMysteryBoxType(loadoutSlotType);
			if (!availableBoxTypes.Contains(boxType))
			{
				continue;
			}
			CombatItemData combatItem = SaveData.Instance.playerSave.GetEquippedItem(loadoutSlotType);
			if (combatItem != null)
			{
				if (bestEquipment == null || combatItem.EffectiveItemLevel < bestEquipment.EffectiveItemLevel)
				{
					bestEquipment = combatItem;
					bestLoadoutSlotType = loadoutSlotType;
				}
			}
		}
		if (bestEquipment == null)
		{
			return null;
		}

		return GetBoxOfType(LoadoutSlotToMysteryBoxType(bestLoadoutSlotType));
	}

	/// <summary>
	/// Picks a type uniformly, then a box of that type by weight. It can still return null when no
	/// enabled box of that type exists.
	/// </summary>
	public static MysteryBoxSchema GetRandomAvailableBox()
	{
		List<MysteryBoxTypeEnum> availableBoxTypes = GetAvailableBoxTypes();
		if (availableBoxTypes.Count == 0)
		{
			return null;
		}

		return GetBoxOfType(availableBoxTypes[UnityEngine.Random.Range(0, availableBoxTypes.Count)]);
	}

	/// <summary>
	/// Empty until the save records a first pull. Weapon needs the InventoryIntro tutorial branch
	/// complete, Armor and Helmet need a chest or head item equipped, and Accessory needs a combat
	/// context manager with events enabled.
	/// </summary>
	public static List<MysteryBoxTypeEnum> GetAvailableBoxTypes()
	{
		List<MysteryBoxTypeEnum> availableBoxTypes = new List<MysteryBoxTypeEnum>();
		if (SaveData.Instance.DidFirstPull)
		{
			if (SingletonSpawningMonoBehaviour<TutorialManager>.Exists && SingletonSpawningMonoBehaviour<TutorialManager>.Instance.IsTutorialBranchComplete("InventoryIntro"))
			{
				availableBoxTypes.Add(MysteryBoxTypeEnum.Weapon);
			}
			if (SaveData.Instance.playerSave.GetEquippedItem(LoadoutSlotEnum.Chest) != null)
			{
				availableBoxTypes.Add(MysteryBoxTypeEnum.Armor);
			}
			if (SaveData.Instance.playerSave.GetEquippedItem(LoadoutSlotEnum.Head) != null)
			{
				availableBoxTypes.Add(MysteryBoxTypeEnum.Helmet);
			}

			if (Singleton<CombatContextManager>.Exists && !Singleton<CombatContextManager>.Instance.EventsDisabled)
			{
				availableBoxTypes.Add(MysteryBoxTypeEnum.Accessory);
			}
			// At most four types can be in the list here, so General is added only when all four
			// others are present.
			if (availableBoxTypes.Count == 4)
			{
				availableBoxTypes.Add(MysteryBoxTypeEnum.General);
			}
		}
		return availableBoxTypes;
	}

	/// <summary>
	/// Both trinket slots map to Accessory, and any slot not listed maps to General.
	/// </summary>
	public static MysteryBoxTypeEnum LoadoutSlotToMysteryBoxType(LoadoutSlotEnum loadoutSlotType)
	{
		switch (loadoutSlotType)
		{
			case LoadoutSlotEnum.Weapon:
				return MysteryBoxTypeEnum.Weapon;
			case LoadoutSlotEnum.Chest:
				return MysteryBoxTypeEnum.Armor;
			case LoadoutSlotEnum.Head:
				return MysteryBoxTypeEnum.Helmet;
			case LoadoutSlotEnum.Trinket1:
			case LoadoutSlotEnum.Trinket2:
				return MysteryBoxTypeEnum.Accessory;
		}
		return MysteryBoxTypeEnum.General;
	}
}
