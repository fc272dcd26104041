/*
 * Parses a gun's or armor's UID into its type, category, level, rarity and modifiers, then reads
 * every figure it needs from the tables that the category record links. OnUidChanged validates the
 * UID, rolls any missing modifiers, rewrites the UID whole and sets dataValid; Create hands back
 * the item only when that flag is set. Upgrade state is upgradeCount plus a server-time timer
 * (upgradeDoneTime, upgradeSeconds). Reading UpgradeCount, IsUpgrading or DoneUpgrading checks
 * that timer and completes a finished upgrade. Stats add the progression row at the effective
 * level to each unlocked modifier, and the nested Save stores the UID with the upgrade state,
 * rebuilding the item from the UID when read.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UIDUtils;

/// <summary>
/// A gun or a piece of armor, described by its UID: type.category.level.rarity.skin, then one modifier UID each.
/// The category record links the item's tables: stats by effective level, upgrade and modifier counts, costs and
/// sale value. Upgrades run on a timer in server time; each upgrade raises the effective level, and some unlock
/// the item's next modifier.
/// </summary>
public class CombatItemData : ItemData
{
	public const string CategoryTable = "CombatItemCategoryTable";
	public const string UpgradeCooldownTable = "UpgradeCooldownTable";
	public const string ModifierCooldownTable = "ModifierCooldownTable";

	public static int MaxBaseItemLevel
	{
		get { return SingletonSpawningMonoBehaviour<DesignerVariables>.Instance.GetVariable("MaxBaseItemLevel", 10); }
	}

	private ItemTypeEnum itemType;
	private CombatItemCategorySchema category;
	private List<ModifierSchema> modifiers = new List<ModifierSchema>();

	private int upgradeCount;
	// MinValue: no upgrade running; MaxValue: started while the server time was unknown.
	private DateTime upgradeDoneTime = DateTime.MinValue;
	/// <summary>
	/// Length of the running upgrade, kept so a timer started with an unknown time can restart in
	/// full and so the hurry cost can be prorated.
	/// </summary>
	private int upgradeSeconds;
	/// <summary>
	/// Set by CheckUpgradeTimer when a timer runs out and cleared by the first DoneUpgrading read
	/// after it.
	/// </summary>
	private bool upgradeJustDone;

	public int CategoryUid { get; private set; }
	public int BaseItemLevel { get; private set; }
	public LoadoutSlotEnum? EquippedSlot { get; set; }

	private CombatItemData(string strUid)
	{
		UID = strUid;
	}

	/// <summary>
	/// Returns null when the UID fails validation. Missing rarity is 1, missing skin 0, and missing modifiers are
	/// rolled from the category's modifier table, so the UID comes back whole.
	/// </summary>
	public static CombatItemData Create(UIDData uidData)
	{
		var item = new CombatItemData(uidData.UID);
		return item.dataValid ? item : null;
	}

	/// <summary>
	/// Timers started while the server time was unknown start over once it is trusted again.
	/// </summary>
	public static void ResolveInvalidTimerIssues(bool timerTrusted)
	{
		DateTime now = ServerTime.GetCurrentUTCTime();
		// With the time untrusted or unknown, MaxValue timers stay as they are and wait for a
		// later call.
		if (!timerTrusted || now == DateTime.MinValue)
		{
			return;
		}
		foreach (CombatItemData item in SaveData.Instance.playerSave.CombatItems)
		{
			if (item.upgradeDoneTime == DateTime.MaxValue)
			{
				// The full duration starts over from now: an upgrade of 3600 seconds started
				// offline finishes an hour after the time is trusted.
				item.upgradeDoneTime = now.AddSeconds(item.upgradeSeconds);
			}
		}
	}

	protected override void OnUidChanged()
	{
		dataValid = false;
		var uidData = new UIDData(uid);
		int count = uidData.GetNumberOfComponents();
		// The array is at least Mods long, so a short UID still has slots for every fixed part;
		// parts it lacks stay 0, which is how a missing skin becomes 0.
		int[] values = new int[Math.Max(count, (int)GunUIDIndex.Mods)];
		for (int i = 0; i < count; i++)
		{
			UIDComponent component = uidData.GetComponent(i);
			// Any unreadable component ends parsing with dataValid still false.
			if (component == null || !component.IsValid)
			{
				Debug.LogError("Invalid Combat Item UID: " + uid);
				return;
			}
			values[i] = component.Value;
		}
		// COUNT stands for "no match"; only a Gun or Armor type record with the UID's type number
		// replaces it.
		itemType = ItemTypeEnum.COUNT;
		foreach (ItemTypeSchema type in DataBundleRuntime.Instance.InitializeRecords<ItemTypeSchema>("ItemTypeTable"))
		{
			if (type.UID == values[(int)GunUIDIndex.Type] && (type.Name == ItemTypeEnum.Gun || type.Name == ItemTypeEnum.Armor))
			{
				itemType = type.Name;
			}
		}
		category = DataBundleRuntime.Instance.InitializeRecord<CombatItemCategorySchema>(CategoryTable, values[(int)GunUIDIndex.Category].ToString());
		// A UID that stops before the rarity part gets rarity 1 here, before the range check.
		if (count <= (int)GunUIDIndex.Rarity)
		{
			values[(int)GunUIDIndex.Rarity] = 1;
		}
		int level = values[(int)GunUIDIndex.Level];
		int rarity = values[(int)GunUIDIndex.Rarity];
		// The level part must be present and lie between 1 and MaxBaseItemLevel, and the rarity
		// between 1 and MaxRarity.
		if (itemType == ItemTypeEnum.COUNT || category == null || count <= (int)GunUIDIndex.Level
			|| level < 1 || level > MaxBaseItemLevel || rarity < 1 || rarity > MaxRarity)
		{
			Debug.LogError("Invalid Combat Item UID: " + uid);
			return;
		}
		CategoryUid = category.uid;
		BaseItemLevel = level;
		Rarity = rarity;

		modifiers.Clear();
		var modifierUids = new List<int>();
		// Modifier UIDs already in the UID are kept, in their order, ahead of any rolled ones.
		for (int i = (int)GunUIDIndex.Mods; i < count; i++)
		{
			modifierUids.Add(values[i]);
		}
		if (!DataBundleRecordTable.IsNullOrEmpty(category.ModifierTable))
		{
			var candidates = new WeightedObjectGroup<ModifierSchema>();
			foreach (ModifierSchema modifier in category.ModifierTable.InitializeRecords<ModifierSchema>())
			{
				// Modifiers the UID already carries are left out of the candidates, so a rolled
				// modifier never repeats one.
				if (modifier.Min_Rarity <= rarity && rarity <= modifier.Max_Rarity && !modifierUids.Contains(modifier.UID))
				{
					candidates.AddObject(modifier, modifier.GetWeight());
				}
			}
			// Picks by weight without replacement up to MaxModifiers: a UID with one modifier and
			// a MaxModifiers of 3 gets two rolled, fewer if the candidates run out.
			while (modifierUids.Count < MaxModifiers && candidates.Count > 0)
			{
				modifierUids.Add(candidates.PickAndRemoveOne().UID);
			}
			foreach (int modifierUid in modifierUids)
			{
				// The modifiers list is filled only when the category has a modifier table;
				// without one it stays empty whatever the UID carries.
				modifiers.Add(DataBundleRuntime.Instance.InitializeRecord<ModifierSchema>(category.ModifierTable.RecordTable, modifierUid.ToString()));
			}
		}

		// The fixed parts, defaults included, plus every modifier make up the rewritten UID, so
		// parsing it again yields the same modifiers with no new roll.
		var all = new List<int>(values).GetRange(0, (int)GunUIDIndex.Mods);
		all.AddRange(modifierUids);
		uid = new UIDData(all.ToArray()).UID;
		dataValid = true;

		// The display name comes from the asset record found by the rewritten UID.
		DataBundleRecordKey nameRef = itemType == ItemTypeEnum.Gun ? GunAssetSchema.GetGunAssetsFromUid(uid).stringRef : ArmorAssetSchema.GetArmorAssetsFromUid(uid).stringRef;
		ItemName = DataBundleRecordKey.IsNullOrEmpty(nameRef) ? string.Empty : StringUtils.GetStringFromStringRef(nameRef);
	}

	public override ItemTypeEnum GetItemType()
	{
		return itemType;
	}

	public override int UidIndexRarity()
	{
		return (int)GunUIDIndex.Rarity;
	}

	public override ItemData AddToInventory(string source = null)
	{
		SaveData.Instance.playerSave.CombatItems.Add(this);
		return this;
	}

	/// <summary>A copy outside the inventory, as the item would be after that many upgrades.</summary>
	public CombatItemData WithUpgradeCount(int count)
	{
		// The copy parses the same full UID, so it gets the same modifiers; its timer and slot
		// start empty.
		var copy = new CombatItemData(UID);
		copy.upgradeCount = count;
		return copy;
	}

	// ---- Slots ----

	public WeaponTypeEnum WeaponType
	{
		get { return category.WeaponType; }
	}

	/// <summary>LoadoutSlotTypeEnum and LoadoutSlotEnum list their slots in the same order.</summary>
	public LoadoutSlotEnum DefaultLoadoutSlot
	{
		// The enum value is carried across through its number.
		get { return (LoadoutSlotEnum)(int)category.LoadoutSlotType; }
	}

	/// <summary>False for the slot the item is already in.</summary>
	public bool CanEquipInSlot(LoadoutSlotEnum slot)
	{
		// The slot must be the item's own slot type and not the one it already occupies.
		return DefaultLoadoutSlot == slot && EquippedSlot != slot;
	}

	public bool IsEquipped
	{
		get { return EquippedSlot != null; }
	}

	public void Equip(LoadoutSlotEnum slot)
	{
		SaveData.Instance.playerSave.EquipItem(this, slot);
		SaveData.Instance.Push();
	}

	public void Sell()
	{
		SaveData.Instance.ModifySoftCurrency(ItemValueSC, "ITEM_SALE", UID);
		SaveData.Instance.playerSave.CombatItems.Remove(this);
		SaveData.Instance.Push();
	}

	public int ItemValueSC
	{
		get
		{
			// The row is keyed by effective level; for each unlocked modifier the matching
			// Modifier_i column is added, so two unlocked add Modifier_1 and Modifier_2.
			string key = EffectiveItemLevel.ToString();
			int value = GetValue<int>(typeof(ItemSaleValueSchema), category.SellValueTable.RecordTable, key, "BaseValue");
			for (int i = 1; i <= UnlockedModifierCount; i++)
			{
				value += GetValue<int>(typeof(ItemSaleValueSchema), category.SellValueTable.RecordTable, key, "Modifier_" + i);
			}
			return value;
		}
	}

	// ---- Levels, upgrades and modifiers ----

	public int UpgradeCount
	{
		get
		{
			// Reading may first complete an upgrade whose timer has run out.
			CheckUpgradeTimer();
			return upgradeCount;
		}
	}

	public int MaxUpgrades
	{
		get { return GetValue<int>(typeof(UpgradeAndModifierCountsSchema), category.UpgradeAndModifierCounts, "MaxUpgrades"); }
	}

	/// <summary>The modifier slots that the counts record unlocks at some upgrade count.</summary>
	public int MaxModifiers
	{
		get
		{
			int n = 0;
			// Counts Modifier_n_Upgrades columns from 1 for as long as they are positive, up to 5;
			// the first zero ends the count.
			while (n < 5 && ModifierSlotUpgrades(n + 1) > 0)
			{
				n++;
			}
			return n;
		}
	}

	/// <summary>The upgrade count at which modifier n (from 1) unlocks; MaxValue past the last modifier.</summary>
	public int UpgradesRequiredForModifier(int n)
	{
		if (n <= 0)
		{
			return 0;
		}
		// A modifier number past the item's own list never unlocks.
		if (n > modifiers.Count)
		{
			return int.MaxValue;
		}
		return ModifierSlotUpgrades(n);
	}

	private int ModifierSlotUpgrades(int n)
	{
		return GetValue<int>(typeof(UpgradeAndModifierCountsSchema), category.UpgradeAndModifierCounts, "Modifier_" + n + "_Upgrades");
	}

	public int UnlockedModifierCount
	{
		get
		{
			int n = 0;
			// Modifiers unlock in order; the first whose upgrade count is not yet reached stops
			// the count.
			while (n < modifiers.Count && UpgradesRequiredForModifier(n + 1) <= UpgradeCount)
			{
				n++;
			}
			return n;
		}
	}

	public List<string> ModifierNames
	{
		get { return modifiers.ConvertAll(modifier => modifier.LocalizedName); }
	}

	public List<ModifierSchema> UnlockedModifiers
	{
		get { return modifiers.GetRange(0, UnlockedModifierCount); }
	}

	public int EffectiveItemLevel
	{
		// The bonus row is keyed by the upgrade count: base level 4 with a bonus of 1 in row "2"
		// gives 5 after two upgrades.
		get { return BaseItemLevel + GetValue<int>(typeof(UpgradeProgressionSchema), category.UpgradeProgressionTable.RecordTable, UpgradeCount.ToString(), "LevelBonus"); }
	}

	private bool NextUpgradeUnlocksModifier
	{
		// Uses the raw field, so the timer is not checked here. With 2 upgrades done, no modifier
		// unlocked and Modifier_1_Upgrades at 3, the next upgrade is the modifier one.
		get { return upgradeCount + 1 == UpgradesRequiredForModifier(UnlockedModifierCount + 1); }
	}

	public bool IsUpgrading
	{
		get
		{
			CheckUpgradeTimer();
			return upgradeDoneTime != DateTime.MinValue;
		}
	}

	/// <summary>True while the running upgrade is one that unlocks a modifier.</summary>
	public bool IsModifying
	{
		get { return IsUpgrading && NextUpgradeUnlocksModifier; }
	}

	/// <summary>True once for each upgrade whose timer has run out.</summary>
	public bool DoneUpgrading
	{
		get
		{
			CheckUpgradeTimer();
			// Reading clears the flag, so each finished upgrade is reported once.
			bool done = upgradeJustDone;
			upgradeJustDone = false;
			return done;
		}
	}

	/// <summary>MaxValue while the server time is unknown.</summary>
	public TimeSpan TimeUntilUpgradeDone
	{
		get
		{
			if (!IsUpgrading)
			{
				return TimeSpan.Zero;
			}
			DateTime now = ServerTime.GetCurrentUTCTime();
			// Either the clock is unknown now or the upgrade began while it was; either way there
			// is no end to count down to.
			if (now == DateTime.MinValue || upgradeDoneTime == DateTime.MaxValue)
			{
				return TimeSpan.MaxValue;
			}
			return upgradeDoneTime - now;
		}
	}

	public int UpgradeCostSC
	{
		get
		{
			// The next upgrade's kind picks the column, and the current effective level picks the
			// row.
			string column = NextUpgradeUnlocksModifier ? "Modifier_" + (UnlockedModifierCount + 1) + "_Cost" : "Upgrade_Cost";
			return GetValue<int>(typeof(ItemUpgradeAndModifierCostSchema), category.UpgradeAndModifierCostTable.RecordTable, EffectiveItemLevel.ToString(), column);
		}
	}

	public ConsumableItemData UpgradeCostToken
	{
		get
		{
			string column = "Rarity_" + Rarity + "_Token";
			// Modifier tokens are keyed by the modifier's number and upgrade tokens by the
			// upgrade's number; the column is the item's rarity.
			string tokenUid = NextUpgradeUnlocksModifier
				? GetValue<string>(typeof(ItemModifierTokenCostSchema), category.ModifierTokenCostTable.RecordTable, (UnlockedModifierCount + 1).ToString(), column)
				: GetValue<string>(typeof(ItemUpgradeTokenCostSchema), category.UpgradeTokenCostTable.RecordTable, (upgradeCount + 1).ToString(), column);
			return ConsumableItemData.Create(tokenUid);
		}
	}

	/// <summary>The table's price for the running upgrade, in proportion to the time left.</summary>
	public int HurryUpgradeCostHC
	{
		get
		{
			if (!IsUpgrading)
			{
				return 0;
			}
			int cost = GetValue<int>(typeof(ItemHurryUpgradeCostSchema), category.HurryUpgradeCostTable.RecordTable, (upgradeCount + 1).ToString(), "Rarity_" + Rarity + "_HC");
			TimeSpan left = TimeUntilUpgradeDone;
			// An unknown remaining time is charged the full table price.
			if (left == TimeSpan.MaxValue || upgradeSeconds <= 0)
			{
				return cost;
			}
			// A table price of 20 with 900 of 3600 seconds left gives ceil(5.0) = 5.
			return Mathf.CeilToInt(cost * (float)(left.TotalSeconds / upgradeSeconds));
		}
	}

	public float SCtoHCConversionFactor
	{
		get { return DataBundleRuntime.Instance.GetValue<float>(typeof(CombatItemSCtoHCConversionSchema), "SCtoHCConversionTable", EffectiveItemLevel.ToString(), "SCtoHCConversionFactor", false, null); }
	}

	/// <summary>
	/// Pays the soft currency and tokens of the next upgrade and starts its timer.
	/// </summary>
	public void UpgradeOnce()
	{
		// The flag chooses both the cooldown table and its row: the modifier's number for a
		// modifier upgrade, otherwise the upgrade's number.
		bool modifier = NextUpgradeUnlocksModifier;
		SaveData.Instance.ModifySoftCurrency(-UpgradeCostSC, "ITEM_UPGRADE", UID);
		SaveData.Instance.playerSave.Consumables.RemoveItem(UpgradeCostToken);
		upgradeSeconds = ItemCooldownSchema.GetCooldown(modifier ? ModifierCooldownTable : UpgradeCooldownTable, modifier ? UnlockedModifierCount + 1 : upgradeCount + 1, Rarity);
		DateTime now = ServerTime.GetCurrentUTCTime();
		// An unknown server time stores MaxValue, which ResolveInvalidTimerIssues later turns into
		// a real end time.
		upgradeDoneTime = now == DateTime.MinValue ? DateTime.MaxValue : now.AddSeconds(upgradeSeconds);
		SaveData.Instance.Push();
	}

	/// <summary>Finishes the running upgrade at once for its hurry cost in hard currency.</summary>
	public void DeliverUpgradeNow()
	{
		if (!IsUpgrading)
		{
			return;
		}
		// The cost is read while the upgrade is still running; after CompleteUpgrade,
		// HurryUpgradeCostHC would return 0.
		int cost = HurryUpgradeCostHC;
		if (cost > 0)
		{
			SaveData.Instance.ModifyHardCurrency(-cost, "DEBIT_IN_APP_PURCHASE", "HURRY_UPGRADE", UID);
		}
		CompleteUpgrade();
		SaveData.Instance.Push();
	}

	private void CheckUpgradeTimer()
	{
		// MinValue (idle) and MaxValue (waiting for a known time) both leave nothing to check.
		if (upgradeDoneTime == DateTime.MinValue || upgradeDoneTime == DateTime.MaxValue)
		{
			return;
		}
		DateTime now = ServerTime.GetCurrentUTCTime();
		// An unknown current time never completes an upgrade.
		if (now != DateTime.MinValue && now >= upgradeDoneTime)
		{
			CompleteUpgrade();
			upgradeJustDone = true;
		}
	}

	private void CompleteUpgrade()
	{
		// The upgrade count only grows here, and the timer goes back to idle at the same time.
		upgradeCount++;
		upgradeDoneTime = DateTime.MinValue;
		PlayHavenEvents.OnItemUpgraded(this);
	}

	// ---- Stats: the category's progression at the effective level plus the unlocked modifiers ----

	private float Stat(Func<CombatItemProgressionSchema, float> progression, Func<ModifierSchema, float> modifier)
	{
		float value = 0f;
		// A missing progression row contributes 0, and the unlocked modifiers are still added.
		CombatItemProgressionSchema row = DataBundleRuntime.Instance.InitializeRecord<CombatItemProgressionSchema>(category.ProgressionTable.RecordTable, EffectiveItemLevel.ToString());
		if (row != null)
		{
			value = progression(row);
		}
		foreach (ModifierSchema m in UnlockedModifiers)
		{
			value += modifier(m);
		}
		return value;
	}

	public float Power { get { return Stat(p => p.Power, m => m.Power); } }
	public float PowerPercentage { get { return Stat(p => p.Power_Percent, m => m.Power_Percent); } }
	public float Damage { get { return Stat(p => p.Damage, m => m.Damage); } }
	public float DamagePercentage { get { return Stat(p => p.Damage_Percent, m => m.Damage_Percent); } }
	public float Health { get { return Stat(p => p.Health, m => m.Health); } }
	public float HealthPercentage { get { return Stat(p => p.Health_Percent, m => m.Health_Percent); } }
	public float Accuracy { get { return Stat(p => p.Accuracy, m => m.Accuracy); } }
	public float AccuracyPercentage { get { return Stat(p => p.Accuracy_Percent, m => m.Accuracy_Percent); } }
	public float FireRate { get { return Stat(p => p.Fire_Rate, m => m.Fire_Rate); } }
	public float FireRatePercentage { get { return Stat(p => p.Fire_Rate_Percent, m => m.Fire_Rate_Percent); } }
	public float Recoil { get { return Stat(p => p.Recoil, m => m.Recoil); } }
	public float RecoilPercentage { get { return Stat(p => p.Recoil_Percent, m => m.Recoil_Percent); } }
	public float Ammo { get { return Stat(p => p.Ammo, m => m.Ammo); } }
	public float AmmoPercentage { get { return Stat(p => p.Ammo_Percent, m => m.Ammo_Percent); } }

	/// <summary>The "Base" row of the category's stat translation table; null for armor.</summary>
	public StatTranslationSchema GunBaseParamRecord
	{
		get { return DataBundleRecordTable.IsNullOrEmpty(category.StatTranslationTable) ? null : DataBundleRuntime.Instance.InitializeRecord<StatTranslationSchema>(category.StatTranslationTable.RecordTable, "Base"); }
	}

	public StatTranslationSchema[] GunStatTranslationTable
	{
		get { return category.StatTranslationTable.InitializeRecords<StatTranslationSchema>(); }
	}

	private PrimaryStatSchema PrimaryStatRecord
	{
		get { return DataBundleRuntime.Instance.InitializeRecord<PrimaryStatSchema>("PrimaryStatTable", category.LoadoutSlotType.ToString()); }
	}

	public string PrimaryStatString
	{
		get { return StringUtils.GetStringFromStringRef(PrimaryStatRecord.StatString); }
	}

	public string PrimaryStatFormat
	{
		get { return PrimaryStatRecord.FormatString; }
	}

	public float PrimaryStatValue
	{
		get
		{
			switch (PrimaryStatRecord.PrimaryStat)
			{
				case ValidPrimaryStatsEnum.Power: return Power;
				case ValidPrimaryStatsEnum.PowerPercentage: return PowerPercentage;
				case ValidPrimaryStatsEnum.Health: return Health;
				default: return HealthPercentage;
			}
		}
	}

	/// <summary>The primary stat once every upgrade is made.</summary>
	public float PrimaryStatMaxValue
	{
		// The copy is idle with its count set to MaxUpgrades, so its effective level, unlocked
		// modifiers and stat reflect a fully upgraded item.
		get { return WithUpgradeCount(MaxUpgrades).PrimaryStatValue; }
	}

	private static T GetValue<T>(Type schema, string table, string key, string column)
	{
		return DataBundleRuntime.Instance.GetValue<T>(schema, table, key, column, false, null);
	}

	private static T GetValue<T>(Type schema, DataBundleRecordKey record, string column)
	{
		return DataBundleRuntime.Instance.GetValue<T>(schema, record.Table, record.Key, column, false, null);
	}

	// ---- Save ----

	/// <summary>What the save keeps of an item: its UID, upgrades, timer, equipped slot and new flag.</summary>
	public class Save : SerializableObject
	{
		public CombatItemData Item;

		protected override void OnSerialize()
		{
			// When writing, the UID comes from Item; when reading, it is the value the serializer
			// fills in.
			string uid = Item != null ? Item.UID : string.Empty;
			Serialize(ref uid, "uid", string.Empty);
			if (IsReading)
			{
				// On reading, the item is rebuilt from its UID before the other fields are read
				// into it; an invalid UID leaves Item null and skips the rest.
				Item = Create(new UIDData(uid));
				if (Item == null)
				{
					return;
				}
			}
			// The slot is stored as a number, with -1 for none.
			int slot = Item.EquippedSlot.HasValue ? (int)Item.EquippedSlot.Value : -1;
			bool isNew = Item.IsNew;
			Serialize(ref Item.upgradeCount, "upgradeCount", 0);
			Serialize(ref Item.upgradeDoneTime, "upgradeDoneTime", DateTime.MinValue);
			Serialize(ref Item.upgradeSeconds, "upgradeSeconds", 0);
			Serialize(ref slot, "slot", -1);
			Serialize(ref isNew, "isNew", false);
			Item.EquippedSlot = slot >= 0 ? (LoadoutSlotEnum?)slot : null;
			Item.IsNew = isNew;
		}
	}
}
