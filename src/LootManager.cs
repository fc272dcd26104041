/*
 * Builds a fight's rewards in two steps that share the win and loss award lists. GenerateLoot
 * clears both lists and finds the current fight's master loot record. It then rolls currency and
 * up to three item tables, adds soft currency by challenge type, one token roll per rarity and the
 * finalized item drops, and copies a share of the soft currency to the loss list. AwardLoot grants
 * XP and applies the list that matches the last match result, so it must follow GenerateLoot for
 * the same fight. GetBestItemForFight walks the same tables without rolling and narrows every
 * reachable item UID to one item. FinalizeUid serves both paths.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using MobsterShootout.UI;
using UnityEngine;

public class LootManager
{
    /// <summary>
    /// Both lists exist from construction, so AwardLoot before any GenerateLoot iterates an empty
    /// list instead of failing on null.
    /// </summary>
    public LootManager()
    {
        LastFightWinAwards = new List<Popup_AwardsController.AwardParams>();
        LastFightLossAwards = new List<Popup_AwardsController.AwardParams>();
    }

    /// <summary>
    /// Filled by GenerateLoot with soft currency, hard currency, token and item awards; AwardLoot
    /// applies it only when the last match result is PlayerWon.
    /// </summary>
    public List<Popup_AwardsController.AwardParams> LastFightWinAwards { get; private set; }
    /// <summary>
    /// Gets at most one entry, the rounded-up soft currency share from RewardOnLossPct; hard
    /// currency, tokens and items never land here.
    /// </summary>
    public List<Popup_AwardsController.AwardParams> LastFightLossAwards { get; private set; }

    /// <summary>
    /// Read from the combat context on every access rather than stored, as is CurrentFightData
    /// below, so GenerateLoot and AwardLoot each read it again.
    /// </summary>
    private int RegionDifficultyTier
    {
        get { return Singleton<CombatContextManager>.Instance.CurrentRegionDifficultyTier; }
    }

    private FightData CurrentFightData
    {
        get { return Singleton<CombatContextManager>.Instance.CurrentFightData; }
    }

    /// <summary>
    /// -1 marks the value as not yet read; once the designer variable is fetched it is kept for the
    /// life of this instance.
    /// </summary>
    private int numTokenBuckets = -1;
    private int NumTokenBuckets
    {
        get
        {
            if (numTokenBuckets == -1)
            {
                numTokenBuckets = SingletonSpawningMonoBehaviour<DesignerVariables>.Instance.GetVariable("NumTokenBuckets", 10);
            }
            return numTokenBuckets;
        }
    }
    
    /// <summary>
    /// Rebuilds both award lists for the current fight; each call rolls again, so two calls can
    /// produce different awards.
    /// </summary>
    public void GenerateLoot()
    {
        // Cleared before any early return, so a fight without a loot record or reward row leaves
        // empty lists instead of the previous fight's awards.
        LastFightWinAwards.Clear();
        LastFightLossAwards.Clear();
        
        int regionDifficultyTier = RegionDifficultyTier;
        LootMasterDropSchema dropTableRecord = GetCurrentFightMasterLootRecord(regionDifficultyTier);
        // No loot key or no matching record: both lists stay empty and nothing is rolled.
        if (dropTableRecord == null)
        {
            return;
        }


        // Handle currency
        CurrencyTableSchema currencyDrop = null;

        WeightedObjectGroup<CurrencyTableSchema> currencyTable =
            new WeightedObjectGroup<CurrencyTableSchema>(
                dropTableRecord.Currency_Table_Name.InitializeRecords<CurrencyTableSchema>());

        // May be null; the currency amounts then stay 0 further down.
        currencyDrop = currencyTable.PickOne();
        
        // Handle items/cards
        List<ItemTableSchema> itemRecordsToDrop = new List<ItemTableSchema>();
        var logText = new System.Text.StringBuilder("\n");

        // Three fixed slots on the master record, each with its own attempt count, drop chance and
        // table; a slot with an empty table is skipped.
        for (int i = 0; i < 3; ++i)
        {
            int numDrops = 0;
            float chanceToDrop = 0;
            DataBundleRecordTable itemTableMT = null;

            switch (i)
            {
                case 0:
                    numDrops = dropTableRecord.Item_Table_Drop_Attempts;
                    chanceToDrop = dropTableRecord.Item_Chance;
                    itemTableMT = dropTableRecord.Item_Table_Name;
                    break;

                case 1:
                    numDrops = dropTableRecord.Item_Table_Drop_Attempts_2;
                    chanceToDrop = dropTableRecord.Item_Chance_2;
                    itemTableMT = dropTableRecord.Item_Table_Name_2;
                    break;

                case 2:
                    numDrops = dropTableRecord.Item_Table_Drop_Attempts_3;
                    chanceToDrop = dropTableRecord.Item_Chance_3;
                    itemTableMT = dropTableRecord.Item_Table_Name_3;
                    break;
            }
            if (DataBundleRecordTable.IsNullOrEmpty(itemTableMT))
            {
                continue;
            }


            WeightedObjectGroup<ItemTableSchema> itemTable =
                new WeightedObjectGroup<ItemTableSchema>(
                    itemTableMT.InitializeRecords<ItemTableSchema>());

            // check for drop % items
            float dropRateBonus = SaveData.Instance.playerSave.PlayerStats.ModifierManager.GetStackingModifierValues(SpecialModifierNamesEnum.LootDrop).ValueA;

            // The loot-drop modifier is added to the slot's chance, not multiplied: a 0.25 chance
            // with a 0.10 bonus becomes 0.35. Any total of 1 or more passes every roll, since
            // Random.value never exceeds 1.
            if (dropRateBonus > 0)
            {
                chanceToDrop += dropRateBonus;
            }
            
            // Each attempt rolls on its own, so 3 attempts at 0.5 can drop anywhere from 0 to 3
            // items, repeats included.
            for (int j = 0; j < numDrops; ++j)
            {
                float chance = UnityEngine.Random.value;

                ItemTableSchema itemDrop = null;
                logText.AppendLine("Should Drop Gun Check: random value " + chance + " max for drop " + chanceToDrop);
                if (chance <= chanceToDrop)
                {
                    logText.AppendLine("Dropping Gun From Table: " + itemTableMT.RecordTable);

                    // This loop only writes weights to the log text; it has no effect on the pick.
                    foreach (ItemTableSchema itemTable_Record in itemTable)
                    {
                        if (!DataBundleRecordTable.IsNullOrEmpty(itemTable_Record.Table_Ref))
                        {
                            logText.AppendLine("Weight-" + itemTable_Record.GetWeight() + " table ref: " +
                                               itemTable_Record.Table_Ref.RecordTable);
                        }
                        else
                        {
                            logText.AppendLine("Weight-" + itemTable_Record.GetWeight() + " UID: " +
                                               itemTable_Record.UID);
                        }
                    }

                    // Determine which item or set of items to drop
                    itemDrop = itemTable.PickOne();

                    if (itemDrop != null)
                    {
                        int iterations = 0;
                        // An entry with a Table_Ref points to another item table, so picking goes
                        // on inside that table until a record without a reference comes up; only
                        // such leaf records are kept.
                        while (itemDrop != null && !DataBundleRecordTable.IsNullOrEmpty(itemDrop.Table_Ref))
                        {
                            logText.AppendLine("CHOSE TABLE REF: " + itemDrop.Table_Ref.RecordTable);
                            iterations += 1;
                            itemTable = new WeightedObjectGroup<ItemTableSchema>(
                                itemDrop.Table_Ref.InitializeRecords<ItemTableSchema>());

                            foreach (ItemTableSchema itemTable_Record in itemTable)
                            {
                                if (!DataBundleRecordTable.IsNullOrEmpty(itemTable_Record.Table_Ref))
                                {
                                    logText.AppendLine("Weight-" + itemTable_Record.GetWeight() + " table ref-" +
                                                       itemTable_Record.Table_Ref.RecordTable);
                                }
                                else
                                {
                                    logText.AppendLine("Weight-" + itemTable_Record.GetWeight() + " UID-" +
                                                       itemTable_Record.UID);
                                }
                            }

                            itemDrop = itemTable.PickOne();

                            // Past 10 links this logs an error and this attempt drops nothing.
                            if (iterations > 10)
                            {
                                Debug.LogError(
                                    "Checked way too many table links something is wrong with the loot references for: " +
                                    dropTableRecord);
                                itemDrop = null;
                                break;
                            }
                        }
                    }

                    if (itemDrop != null)
                    {
                        // Stored as table records; the items themselves are built later, once the
                        // expected level for FinalizeUid is known.
                        itemRecordsToDrop.Add(itemDrop);
                    }
                }
            }
        }


        int hardCurrencyAmount = 0;
        int fightSCRewards = 0;

        // No currency record leaves both amounts at 0; the fight reward below is then the only
        // soft currency.
        if (currencyDrop != null)
        {
            hardCurrencyAmount = currencyDrop.HC;
            fightSCRewards = currencyDrop.SC;
        }

        // Get fight award reward
        // NOTE: fight difficulty tier is essentially the same as expected player level

        DataBundleRuntime db = DataBundleRuntime.Instance;
        int expectedPlayerLevel = CurrentFightData.fightRecord.GetExpectedPlayerLevel_ForFightTier(regionDifficultyTier);

        // The reward row is keyed by the expected level as text, so level 7 reads record "7" of
        // SCRewardTable.
        FightRewardSchema fightRewardRecord = db.InitializeRecord<FightRewardSchema>("SCRewardTable", expectedPlayerLevel.ToString());
        if (fightRewardRecord == null)
        {
            Debug.LogError("GetFightXPBasedOnLevel: entry not found for expectedPlayerLevel " + CurrentFightData.fightRecord.GetExpectedPlayerLevel_ForFightTier(regionDifficultyTier));
            // Returning here discards the rolled items and currency too, so both lists stay empty
            // for this fight.
            return;
        }


        // Challenge types 1 to 5 pick the matching column of the reward row; any other value is
        // logged and paid as type 1.
        switch (CurrentFightData.fightRecord.Challenge_Type)
        {
            case 1:
                fightSCRewards += fightRewardRecord.Challenge_Type_1;
                break;
            case 2:
                fightSCRewards += fightRewardRecord.Challenge_Type_2;
                break;
            case 3:
                fightSCRewards += fightRewardRecord.Challenge_Type_3;
                break;
            case 4:
                fightSCRewards += fightRewardRecord.Challenge_Type_4;
                break;
            case 5:
                fightSCRewards += fightRewardRecord.Challenge_Type_5;
                break;
            default:
                Debug.LogError("Campaign SC Reward: bad challengeType: " +
                               CurrentFightData.fightRecord.Challenge_Type);
                fightSCRewards += fightRewardRecord.Challenge_Type_1;
                break;
        }


        // Check for Wallet bonuses
        float walletBonus = SaveData.Instance.playerSave.PlayerStats.ModifierManager.GetStackingModifierValues(SpecialModifierNamesEnum.SCEarned).ValueA;

        // The SC-earned modifier adds a rounded-up fraction: 100 SC at 0.15 gives 15 more for 115,
        // while 101 SC gives CeilToInt(15.15) = 16 more for 117.
        if (walletBonus > 0)
        {
            int addition = Mathf.CeilToInt(fightSCRewards * walletBonus);
            fightSCRewards += addition;
        }

        if (fightSCRewards > 0)
        {
            // Only AwardAmount is set on this entry; AwardType is not assigned here.
            LastFightWinAwards.Add(new Popup_AwardsController.AwardParams { AwardAmount = fightSCRewards });

            var payoutOnLoss = SingletonSpawningMonoBehaviour<DesignerVariables>.Instance.GetVariable("RewardOnLossPct", 0.10f);
            // The loss share is taken from the total after the wallet bonus and rounded up: 117 SC
            // at 0.10 gives CeilToInt(11.7) = 12, and any positive share yields at least 1.
            var lossAmount = Mathf.CeilToInt(fightSCRewards * payoutOnLoss);
            if (lossAmount > 0)
            {
                LastFightLossAwards.Add(new Popup_AwardsController.AwardParams { AwardAmount = lossAmount });
            }
        }

        // Hard currency is a win-only award.
        if (hardCurrencyAmount > 0)
        {
            LastFightWinAwards.Add(new Popup_AwardsController.AwardParams { AwardType = Popup_AwardsController.AwardTypeEnum.HC, AwardAmount = hardCurrencyAmount });
        }

        // The same expected level keys the token tables below and finalizes the item UIDs after
        // them.
        int expectedPlayerLevel_upgradeTokens = CurrentFightData.fightRecord.GetExpectedPlayerLevel_ForFightTier(regionDifficultyTier);
        logText.AppendLine("--- Token Drop Info ---");

        // One independent token roll per rarity, from 1 through ItemData.MaxRarity.
        for (int rarity = 1; rarity <= ItemData.MaxRarity; rarity++)
        {
            var tableName = string.Format("Rarity_{0}_Token_Drops", rarity);

            logText.AppendLine();
            logText.AppendFormat("Processing {0}...\n", tableName);

            WeightedObjectGroup<int> weightedObjectGroup = new WeightedObjectGroup<int>();
        
        
            // The bound is inclusive, so buckets 0 through NumTokenBuckets are weighted, 11 of
            // them when the count is 10. A bucket's number is the token count it drops, and its
            // weight comes from row "level_bucket", such as "7_3" for level 7, bucket 3.
            for (int tokenBucket = 0; tokenBucket <= NumTokenBuckets; ++tokenBucket)
            {
                var recordId = string.Format("{0}_{1}", expectedPlayerLevel_upgradeTokens, tokenBucket);
                var weight = DataBundleRuntime.Instance.GetValue<float>(typeof(TokenDropTableSchema), tableName, recordId, "TokenDropWeight");
                weightedObjectGroup.AddObject(tokenBucket, weight);
                logText.AppendFormat("{0} has weight {1}\n", recordId, weight);
            }

            // A picked bucket of 0 means no token award for this rarity.
            var numTokens = weightedObjectGroup.PickOne();
            if (numTokens > 0)
            {
                // the UID string identifies the rarity and numTokens
                var tokenUID = string.Format("3.1.{0}.{1}", rarity, numTokens);

                logText.AppendFormat("Drop is {0} tokens ({1}) for table {2}\n", numTokens, tokenUID, tableName);
                ItemData tokenItemData = ItemFactory.Create(tokenUID);
                // If the factory returns null for this UID, the tokens are left out without an
                // error.
                if (tokenItemData != null)
                {
                    LastFightWinAwards.Add(new Popup_AwardsController.AwardParams
                    {
                        AwardType = Popup_AwardsController.AwardTypeEnum.Item,
                        AwardItem = tokenItemData,
                    });
                }

            }
            else
            {
                logText.AppendFormat("Drop is 0 tokens for table {1}\n", numTokens, tableName);
            }
        }

        // Items are handled after the tokens, so a consumable drop can merge into a consumable
        // award already in the list, token awards included when they are consumables.
        foreach (ItemTableSchema itemRecord in itemRecordsToDrop)
        {
            bool skip = false;
            logText.AppendLine();
            logText.AppendLine("ITEM UID TO DROP: " + itemRecord.UID);
            var itemData =
                ItemFactory.Create(FinalizeUid(itemRecord.UID, expectedPlayerLevel_upgradeTokens));

            if (itemData != null)
            {
                if (itemData.GetItemType() == ItemData.ItemTypeEnum.Consumable)
                {
                    ConsumableItemData newItemData = itemData as ConsumableItemData;
                    if (newItemData != null)
                    {
                        // A consumable with the same ConsumableType and Rarity as an existing
                        // award adds its Count to that award and is itself dropped: counts of 2
                        // and 3 become one award of 5.
                        foreach (var item in LastFightWinAwards)
                        {
                            if (item.AwardItem != null &&
                                item.AwardItem.GetItemType() == ItemData.ItemTypeEnum.Consumable)
                            {
                                ConsumableItemData consItemData = item.AwardItem as ConsumableItemData;
                                if (consItemData != null &&
                                    consItemData.ConsumableType == newItemData.ConsumableType &&
                                    consItemData.Rarity == newItemData.Rarity)
                                {
                                    consItemData.Count += newItemData.Count;
                                    skip = true;
                                    break;
                                }
                            }
                        }
                    }
                }

                if (!skip)
                {
                    // Only awards that were not merged get marked as new.
                    itemData.IsNew = true;

                    // Flags gun drops from boss fights on their award.
                    bool isBossGun = CurrentFightData.IsBossFight && itemData.GetItemType() == ItemData.ItemTypeEnum.Gun;
                    LastFightWinAwards.Add(new Popup_AwardsController.AwardParams
                    {
                        AwardType = Popup_AwardsController.AwardTypeEnum.Item,
                        AwardItem = itemData,
                        IsBossGun = isBossGun
                    });
                }
            }
        }
    }
    
    /// <summary>
    /// Grants XP whether the player won or lost, passing the outcome along, then applies one award
    /// list. The lists are not cleared here, so a second call without a fresh GenerateLoot grants
    /// the same awards again.
    /// </summary>
    public void AwardLoot()
    {
        int expectedPlayerLevel = CurrentFightData.fightRecord.GetExpectedPlayerLevel_ForFightTier(RegionDifficultyTier);

        XPRewardManager.GivePlayerFightReward(expectedPlayerLevel,
            CurrentFightData.fightRecord.Challenge_Type,
            (SingletonMonoBehaviour<ShootoutManager>.Instance.LastMatchResult ==
             ShootoutManager.MatchResult.PlayerWon));

        var awards =
            SingletonMonoBehaviour<ShootoutManager>.Instance.LastMatchResult == ShootoutManager.MatchResult.PlayerWon
                ? LastFightWinAwards
                : LastFightLossAwards;

        foreach (var award in awards)
        {
            switch (award.AwardType)
            {
                case Popup_AwardsController.AwardTypeEnum.SC:
                    SaveData.Instance.ModifySoftCurrency(award.AwardAmount, "CAMPAIGN_REWARD");
                    break;
                case Popup_AwardsController.AwardTypeEnum.HC:
                    SaveData.Instance.ModifyHardCurrency(award.AwardAmount, "CREDIT_IN_GAME_AWARD", "CAMPAIGN_REWARD");
                    break;
                case Popup_AwardsController.AwardTypeEnum.Item:
                    // Items enter the inventory before the stats update; only guns and armor raise
                    // collection counts, and consumables go to token reporting.
                    award.AwardItem.AddToInventory();

                    switch (award.AwardItem.GetItemType())
                    {
                        case ItemData.ItemTypeEnum.Gun:
                            SaveData.Instance.playerSave.GameplayStats.gunsCollected++;
                            break;
                        case ItemData.ItemTypeEnum.Armor:
                            SaveData.Instance.playerSave.GameplayStats.armorCollected++;
                            break;
                        case ItemData.ItemTypeEnum.Consumable:
                            ReportDropIfToken(award);
                            break;
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Logs the token source for upgrade-token consumables, using the Count after any merging done
    /// in GenerateLoot; every other award is ignored.
    /// </summary>
    private void ReportDropIfToken(Popup_AwardsController.AwardParams award)
    {
        if (award != null)
        {
            if (award.AwardType == Popup_AwardsController.AwardTypeEnum.Item)
            {
                if (award.AwardItem.GetItemType() == ItemData.ItemTypeEnum.Consumable)
                {
                    var consItemData = award.AwardItem as ConsumableItemData;

                    if (consItemData != null && consItemData.ConsumableType == ConsumableItemData.ConsumableTypeEnum.UpgradeToken)
                    {
                        AnalyticsEvents.LogTokenSource(false, consItemData.Rarity, consItemData.Count);
                    }
                }
            }
        }
    }
    
    /*** Dmg Upgrade Calc ***/
    public CombatItemData GetBestItemForCurrentFight()
    {
        return GetBestItemForFight(CurrentFightData);
    }

    /// <summary>
    /// Uses the given fight but the current context's region tier, for both the loot record and the
    /// expected level.
    /// </summary>
    public CombatItemData GetBestItemForFight(FightData fightData)
    {
        LootMasterDropSchema tableRecord = GetFightMasterLootRecord(fightData, RegionDifficultyTier);
        if (tableRecord == null)
        {
            return null;
        }

        // Handle items/cards
        HashSet<string> itemUids = new HashSet<string>();

        // Unlike GenerateLoot, all three slots are scanned regardless of drop chance or attempts,
        // so every item that could drop is considered.
        for (int i = 0; i < 3; ++i)
        {
            DataBundleRecordTable itemTableMT = null;

            switch (i)
            {
                case 0:
                    itemTableMT = tableRecord.Item_Table_Name;
                    break;

                case 1:
                    itemTableMT = tableRecord.Item_Table_Name_2;
                    break;

                case 2:
                    itemTableMT = tableRecord.Item_Table_Name_3;
                    break;
            }
            if (DataBundleRecordTable.IsNullOrEmpty(itemTableMT))
            {
                continue;
            }

            List<ItemTableSchema> itemDropRecords = new List<ItemTableSchema>(itemTableMT.InitializeRecords<ItemTableSchema>());
            // Depth starts at 1 for the slot's own table.
            FindItems(itemDropRecords, itemUids, 1);
        }


        List<UIDData> itemDropCandidates = new List<UIDData>();
        int expectedPlayerLevel = fightData.fightRecord.GetExpectedPlayerLevel_ForFightTier(RegionDifficultyTier);
        StringBuilder logtext = new StringBuilder("Possible Drop Uids\n");
        StringBuilder finalizedUidLogText = new StringBuilder(string.Format("Possible Actual Item Drops (expectedPlayerLevel = {0})\n", expectedPlayerLevel));



        foreach (string uid in itemUids)
        {
            // Only UIDs with prefix "1." or "2." are candidates; the rest are skipped.
            if(!uid.StartsWith("1.") && !uid.StartsWith("2."))
            {
                continue;
            }

            logtext.AppendLine(uid);
            // Placeholders are resolved before comparing, so the component steps below see
            // concrete levels.
            string finalizedUid = FinalizeUid(uid, expectedPlayerLevel);
            itemDropCandidates.Add(new UIDData(finalizedUid));
            finalizedUidLogText.AppendLine(finalizedUid);
        }

        if(itemDropCandidates.Count == 0)
        {
            return null;
        }
        else if(itemDropCandidates.Count == 1)
        {
            // The cast yields null when the created item is not a CombatItemData.
            return ItemFactory.Create(itemDropCandidates[0]) as CombatItemData;
        }

        // Ties are broken in a fixed order, each step keeping every candidate tied at its best:
        // highest component 2, highest component 3, lowest component 0, lowest component 1, then
        // most components. Values of 5, 7 and 7 in component 2 leave two candidates for the
        // component 3 step.
        itemDropCandidates = GetMaxValueItems(itemDropCandidates, 2);
        if (itemDropCandidates.Count == 1)
        {
            return ItemFactory.Create(itemDropCandidates[0]) as CombatItemData;
        }

        itemDropCandidates = GetMaxValueItems(itemDropCandidates, 3);
        if (itemDropCandidates.Count == 1)
        {
            return ItemFactory.Create(itemDropCandidates[0]) as CombatItemData;
        }

        itemDropCandidates = GetMinValueItems(itemDropCandidates, 0);
        if (itemDropCandidates.Count == 1)
        {
            return ItemFactory.Create(itemDropCandidates[0]) as CombatItemData;
        }

        itemDropCandidates = GetMinValueItems(itemDropCandidates, 1);
        if (itemDropCandidates.Count == 1)
        {
            return ItemFactory.Create(itemDropCandidates[0]) as CombatItemData;
        }

        // If candidates are still tied, the first in the remaining order is returned.
        itemDropCandidates = GetMaxComponentsItems(itemDropCandidates);
        if (itemDropCandidates.Count > 0)
        {
            // return just the first one
            return ItemFactory.Create(itemDropCandidates[0]) as CombatItemData;
        }

        return null;
    }

    /// <summary>
    /// Lowercases the UID, then replaces each x placeholder with expectedPlayerLevel adjusted by an
    /// optional operator and operand. At level 10, x gives 10, x+2 gives 12, x/3 gives
    /// RoundToInt(3.33) = 3 and x*(1.5) gives 15; parentheses hold decimal operands, and whole
    /// numbers are written bare.
    /// </summary>
    public static string FinalizeUid(string sourceUid, int expectedPlayerLevel)
    {
        string uid = sourceUid.ToLower();
        Regex regex = new Regex(@"x(?:(?<operator>-|\+|\*|/)(?:(?<operand>\d+)|(?:\((?<operand>\d+(?:\.\d+))\))))?");
        foreach (Match match in regex.Matches(uid))
        {
            // Each match starts again from expectedPlayerLevel, so adjustments never carry over
            // between placeholders.
            int resultItemlevel = expectedPlayerLevel;
            Group matchOperator = match.Groups["operator"];
            if (matchOperator != null && matchOperator.Success && matchOperator.Length > 0)
            {
                // Get the operand
                Group matchOperand = match.Groups["operand"];
                if (matchOperand != null && matchOperand.Success && matchOperand.Length > 0)
                {
                    // Calculate the item level
                    float operand = 0f;
                    // Invariant culture keeps "1.5" parsing the same on devices whose locale uses
                    // a decimal comma.
                    if (float.TryParse(matchOperand.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out operand))
                    {
                        switch (matchOperator.Value)
                        {
                            case "+":
                                resultItemlevel = Mathf.RoundToInt(resultItemlevel + operand);
                                break;
                            case "-":
                                resultItemlevel = Mathf.RoundToInt(resultItemlevel - operand);
                                break;
                            case "*":
                                resultItemlevel = Mathf.RoundToInt(resultItemlevel * operand);
                                break;
                            case "/":
                                resultItemlevel = Mathf.RoundToInt(resultItemlevel / operand);
                                break;
                            default:
                                Debug.LogError(string.Format("Unknown operator '{0}' in UID: {1} (match {2})", matchOperator.Value, sourceUid, match.ToString()));
                                break;
                        }
                    }
                    else
                    {
                        Debug.LogError(string.Format("Invalid operand in UID: {0} (match {1})", sourceUid, match.ToString()));
                    }
                }
                else
                {
                    Debug.LogError(string.Format("Invalid operand in UID: {0} (match {1})", sourceUid, match.ToString()));
                }
            }

            // Clamp the item level
            if (resultItemlevel < 1 || resultItemlevel > CombatItemData.MaxBaseItemLevel)
            {
                // Out-of-range levels are clamped, not rejected: level 1 with x-3 gives -2, which
                // becomes 1 with a warning.
                Debug.LogWarning(string.Format("Invalid item level detected: {0}.  Clamping to range {1}-{2}.", resultItemlevel, 1, CombatItemData.MaxBaseItemLevel));
                resultItemlevel = Mathf.Clamp(resultItemlevel, 1, CombatItemData.MaxBaseItemLevel);
            }
            // The level is written as plain decimal text in place of the placeholder.
            uid = uid.Replace(match.Value, resultItemlevel.ToString());
        }
        return uid;
    }
    /*** Dmg Upgrade Calc ***/

    LootMasterDropSchema GetCurrentFightMasterLootRecord(int lootTier)
    {
        return GetFightMasterLootRecord(CurrentFightData, lootTier);
    }

    /// <summary>
    /// Picks the loot key by tier and the fight's win count. An empty key returns null quietly; a
    /// key with no matching record logs a designer error and also returns null.
    /// </summary>
    LootMasterDropSchema GetFightMasterLootRecord(FightData fightData, int lootTier)
    {
        LootMasterDropSchema masterLootRecord = null;

        if (!DataBundleRecordKey.IsNullOrEmpty(fightData.fightRecord.GetLootTable_ForFightTier(lootTier, fightData.Wins)))
        {
            masterLootRecord =
                fightData.fightRecord.GetLootTable_ForFightTier(lootTier, fightData.Wins)
                    .InitializeRecord<LootMasterDropSchema>();
            if (masterLootRecord == null)
            {
                GameSpecificUtils.LogDesignerError(
                    string.Format("Unable to find loot table '{0}' for location {1}! A designer should fix this!",
                        fightData.fightRecord.GetLootTable_ForFightTier(lootTier, fightData.Wins), fightData.fightRecord.Name));
                return null;
            }
        }
        else
        {
            return null;
        }


        return masterLootRecord;
    }


    /// <summary>
    /// Keeps every item tied at the highest value of the component, in input order. The
    /// int.MinValue passed to TryGetValue is the lowest possible, so at most it ties. Empty input
    /// gives an empty list.
    /// </summary>
    private List<UIDData> GetMaxValueItems(List<UIDData> items, int component)
    {
        List<UIDData> results = new List<UIDData>();
        // See what the best combat value is

        int maxValue = int.MinValue;
        foreach (UIDData item in items)
        {
            int itemValue = item.TryGetValue(component, int.MinValue);
            if (itemValue > maxValue)
            {
                results.Clear();
                results.Add(item);
                maxValue = itemValue;
            }
            else if (itemValue == maxValue)
            {
                results.Add(item);
            }
        }
        return results;
    }
    /// <summary>
    /// Mirrors GetMaxValueItems for the lowest value, with int.MaxValue passed as the fallback.
    /// </summary>
    private List<UIDData> GetMinValueItems(List<UIDData> items, int component)
    {
        List<UIDData> results = new List<UIDData>();
        // See what the best combat value is

        int minValue = int.MaxValue;
        foreach (UIDData item in items)
        {
            int itemValue = item.TryGetValue(component, int.MaxValue);
            if (itemValue < minValue)
            {
                results.Clear();
                results.Add(item);
                minValue = itemValue;
            }
            else if (itemValue == minValue)
            {
                results.Add(item);
            }
        }
        return results;
    }
    /// <summary>
    /// Keeps every item tied for the most UID components, in input order.
    /// </summary>
    private List<UIDData> GetMaxComponentsItems(List<UIDData> items)
    {
        List<UIDData> results = new List<UIDData>();

        // See what the number of components value is
        int maxComponents = int.MinValue;
        foreach (UIDData item in items)
        {
            int numComponents = item.GetNumberOfComponents();
            if (numComponents > maxComponents)
            {
                results.Clear();
                results.Add(item);
                maxComponents = numComponents;
            }
            else if (numComponents == maxComponents)
            {
                results.Add(item);
            }
        }
        return results;

    }

    // This must be recursive due to potential of multiple layers of ItemTableHyperlinks
    private void FindItems(List<ItemTableSchema> itemDropRecords, HashSet<string> itemUids, int depth)
    {
        // The slot table is depth 1, so nesting deeper than ten tables stops this branch with an
        // error while the other branches continue.
        if (depth > 10)
        {
            Debug.LogError("Checked way too many table links something is wrong with the loot references.");
            return;
        }

        foreach (ItemTableSchema itemDropRecord in itemDropRecords)
        {
            // Entries with zero or negative weight are left out, along with any table they
            // reference.
            if (itemDropRecord.Weight <= 0)
            {
                continue;
            }

            if (!DataBundleRecordTable.IsNullOrEmpty(itemDropRecord.Table_Ref))
            {
                List<ItemTableSchema> goDeeper = new List<ItemTableSchema>(
                    itemDropRecord.Table_Ref.InitializeRecords<ItemTableSchema>());

                FindItems(goDeeper, itemUids, depth + 1);
            }
            else if (!itemUids.Contains(itemDropRecord.UID))
            {
                itemUids.Add(itemDropRecord.UID);
            }
        }
    }
}
