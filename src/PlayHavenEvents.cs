/*
 * Chooses which PlayHaven placement to invoke through GSPlayHavenManager after a fight, an item
 * upgrade, a return to the map, and game launch or resume. The public handlers read the current
 * fight from CombatContextManager, its outcome from ShootoutManager, progress from SaveData and
 * tutorial state from TutorialManager through the small private queries at the bottom.
 * OnReturnFromFight tries specific placements first and falls back to generic ones, and each
 * handler call invokes at most one placement.
 */
using System;
using System.Collections.Generic;

public class PlayHavenEvents
{
    private static Dictionary<String, int> weaponTypeWinCountTable;

    //PUBLIC AREA =================================================================

    public static void OnReturnFromFight()
    {
        // Event fights are handled first; the final fight of a region gets a difficulty-specific
        // result, other event fights just report won or failed.
        if (FightWasEvent())
        {
            if (IsFinalFightInRegion())
            {
                CallLastEventSpecificResult();
            }
            else if(PlayerWonFight())
            {
                Singleton<GSPlayHavenManager>.Instance.InvokeEvent(PlayHavenPlacements.OnEventMissionCompleted);
            }
            else
            {
                Singleton<GSPlayHavenManager>.Instance.InvokeEvent(PlayHavenPlacements.OnEventMissionFailed);
            }
        }
        else if (AreAllTutorialsFinished())
        {
            // Non-event fights are reported only once the EventsTutorial branch is complete, and
            // the region 1 easy placements take precedence over every other outcome here, boss
            // fights included.
            if (SpecificFirstMissionEventAvailable()) return;
            
            if (FightWasBoss())
            {
                if (PlayerWonFight())
                {
                    // A first win over a named boss gets its own placement; any other boss win
                    // falls back to the generic one.
                    if(!SpecificBossKillEventAvailable())
                    {
                        Singleton<GSPlayHavenManager>.Instance.InvokeEvent(PlayHavenPlacements.OnBossMissionComplete);
                    }
                }
                else
                {
                    // Boss losses get the boss-failed placement without the weapon check.
                    Singleton<GSPlayHavenManager>.Instance.InvokeEvent(PlayHavenPlacements.OnBossMissionFailed);
                }
            }
            else if (PlayerWonFight())
            {
                // Ordinary wins have no specific variant.
                Singleton<GSPlayHavenManager>.Instance.InvokeEvent(PlayHavenPlacements.OnMissionCompleted);
            }
            else
            {
                // When the weapon check has invoked its own placement, the generic failure is
                // skipped so it is not sent twice.
                if(!SpecificWeaponUpgradeEventAvailable())
                {
                    Singleton<GSPlayHavenManager>.Instance.InvokeEvent(PlayHavenPlacements.OnMissionFailed);
                }
            }
        }
    }

    /// <summary>
    /// Handles fights 0 to 9 of region 1 on difficulty tier 0 and returns true when it invoked a
    /// placement; any other fight, or a loss after more than three defeats, returns false so
    /// OnReturnFromFight uses its generic handling.
    /// </summary>
    static private bool SpecificFirstMissionEventAvailable()
    {
        if (IsSecondRegionOnEasy())
        {
            int fightNumber = GetCurrentFightNumber();
            PlayHavenPlacements completionEvent = PlayHavenPlacements.PLAY_HAVEN_PLACEMENT_COUNT;
            if(fightNumber >= 0 && fightNumber < 10)
            {
                switch (fightNumber)
                {
                    // Fight numbers 0 to 9 map to missions 1 to 10.
                    case 0: completionEvent = PlayHavenPlacements.OnMission1_win; break;
                    case 1: completionEvent = PlayHavenPlacements.OnMission2_win; break;
                    case 2: completionEvent = PlayHavenPlacements.OnMission3_win; break;
                    case 3: completionEvent = PlayHavenPlacements.OnMission4_win; break;
                    case 4: completionEvent = PlayHavenPlacements.OnMission5_win; break;
                    case 5: completionEvent = PlayHavenPlacements.OnMission6_win; break;
                    case 6: completionEvent = PlayHavenPlacements.OnMission7_win; break;
                    case 7: completionEvent = PlayHavenPlacements.OnMission8_win; break;
                    case 8: completionEvent = PlayHavenPlacements.OnMission9_win; break;
                    case 9: completionEvent = PlayHavenPlacements.OnMission10_win; break;
                }

                int defeatCount = GetCurrentFightDefeatCount();
                if(PlayerWonFight())
                {
                    // A win sends the win placement regardless of earlier defeats.
                    Singleton<GSPlayHavenManager>.Instance.InvokeEvent(completionEvent);
                    return true;
                }
                else if(defeatCount <= 3)
                {
                    // Defeat placements are found by offset from the win placement, so the order
                    // of PlayHavenPlacements matters: fight 2 with 3 attempts and no wins gives
                    // OnMission3_win + 3.
                    Singleton<GSPlayHavenManager>.Instance.InvokeEvent(completionEvent + defeatCount);
                    return true;
                }
            }
        }
        return false;
    }


    /// <summary>
    /// Fires only on the fight's first win (Wins == 1) and only when the enemy AI record key is one
    /// of the listed boss names; anything else returns false.
    /// </summary>
    static private bool SpecificBossKillEventAvailable()
    {
        if (WasFirstWinAtLocation())
        {
            string enemyAIName = GetEnemyAIName();

            switch (enemyAIName)
            {
                case "GuyDudeBra": Singleton<GSPlayHavenManager>.Instance.InvokeEvent(PlayHavenPlacements.OnKilledBoss_GuyDudeBra); return true;
                case "BruceLou": Singleton<GSPlayHavenManager>.Instance.InvokeEvent(PlayHavenPlacements.OnKilledBoss_BruceLou); return true;
                case "JohnDoe": Singleton<GSPlayHavenManager>.Instance.InvokeEvent(PlayHavenPlacements.OnKilledBoss_JohnDoe); return true;
                case "Axel": Singleton<GSPlayHavenManager>.Instance.InvokeEvent(PlayHavenPlacements.OnKilledBoss_Axel); return true;
                case "BenjaminBlack": Singleton<GSPlayHavenManager>.Instance.InvokeEvent(PlayHavenPlacements.OnKilledBoss_BenjaminBlack); return true;
                case "Frog": Singleton<GSPlayHavenManager>.Instance.InvokeEvent(PlayHavenPlacements.OnKilledBoss_Frog); return true;
                case "Theo": Singleton<GSPlayHavenManager>.Instance.InvokeEvent(PlayHavenPlacements.OnKilledBoss_Theo); return true;
                case "BobZombie": Singleton<GSPlayHavenManager>.Instance.InvokeEvent(PlayHavenPlacements.OnKilledBoss_BobZombie); return true;
                case "TysonDirk": Singleton<GSPlayHavenManager>.Instance.InvokeEvent(PlayHavenPlacements.OnKilledBoss_TysonDirk); return true;
                case "ElGuapo": Singleton<GSPlayHavenManager>.Instance.InvokeEvent(PlayHavenPlacements.OnKilledBoss_ElGuapo); return true;
                case "Ninja": Singleton<GSPlayHavenManager>.Instance.InvokeEvent(PlayHavenPlacements.OnKilledBoss_Ninja); return true;
                case "AgentOrange": Singleton<GSPlayHavenManager>.Instance.InvokeEvent(PlayHavenPlacements.OnKilledBoss_AgentOrange); return true;
                case "Bomb": Singleton<GSPlayHavenManager>.Instance.InvokeEvent(PlayHavenPlacements.OnKilledBoss_Bomb); return true;
                case "JetPack": Singleton<GSPlayHavenManager>.Instance.InvokeEvent(PlayHavenPlacements.OnKilledBoss_JetPack); return true;
                case "HeavyD": Singleton<GSPlayHavenManager>.Instance.InvokeEvent(PlayHavenPlacements.OnKilledBoss_HeavyD); return true;
                case "Tab": Singleton<GSPlayHavenManager>.Instance.InvokeEvent(PlayHavenPlacements.OnKilledBoss_Tab); return true;
                case "SlimJim": Singleton<GSPlayHavenManager>.Instance.InvokeEvent(PlayHavenPlacements.OnKilledBoss_SlimJim); return true;
                case "Gaso": Singleton<GSPlayHavenManager>.Instance.InvokeEvent(PlayHavenPlacements.OnKilledBoss_Gaso); return true;
                case "Siggy": Singleton<GSPlayHavenManager>.Instance.InvokeEvent(PlayHavenPlacements.OnKilledBoss_Siggy); return true;
                case "Smoke": Singleton<GSPlayHavenManager>.Instance.InvokeEvent(PlayHavenPlacements.OnKilledBoss_Smoke); return true;
                case "Rigas": Singleton<GSPlayHavenManager>.Instance.InvokeEvent(PlayHavenPlacements.OnKilledBoss_Rigas); return true;
                case "Jugger": Singleton<GSPlayHavenManager>.Instance.InvokeEvent(PlayHavenPlacements.OnKilledBoss_Jugger); return true;
            }     
        }
        return false;
    }


    /// <summary>
    /// Whenever the equipped weapon counts as underpowered this invokes OnMissionFailed itself and
    /// returns true; otherwise it invokes nothing and returns false.
    /// </summary>
    static private bool SpecificWeaponUpgradeEventAvailable()
    {
        if(IsPlayerWeaponUnderpowered())
        {
            if(IsPlayerWeaponFullyUpgraded())
            {
                Singleton<GSPlayHavenManager>.Instance.InvokeEvent(PlayHavenPlacements.OnMissionFailed);
                return true;
            }
            else
            {
                Singleton<GSPlayHavenManager>.Instance.InvokeEvent(PlayHavenPlacements.OnMissionFailed);
                return true;
            }
        }
        return false;
    }


    static private void CallLastEventSpecificResult()
    {
        if(PlayerWonFight())
        {
            if(!SpecificEventCompletedCountEventAvailable())
            {
                // Tiers 0, 1 and 2 map to easy, medium and hard; any other tier invokes nothing.
                switch (Singleton<CombatContextManager>.Instance.CurrentRegionDifficultyTier)
                {
                    case 0: Singleton<GSPlayHavenManager>.Instance.InvokeEvent(PlayHavenPlacements.OnEventFinalCompleted_Easy); break;
                    case 1: Singleton<GSPlayHavenManager>.Instance.InvokeEvent(PlayHavenPlacements.OnEventFinalCompleted_Medium); break;
                    case 2: Singleton<GSPlayHavenManager>.Instance.InvokeEvent(PlayHavenPlacements.OnEventFinalCompleted_Hard); break;
                }
            }
        }
        else
        {
            switch (Singleton<CombatContextManager>.Instance.CurrentRegionDifficultyTier)
            {
                case 0: Singleton<GSPlayHavenManager>.Instance.InvokeEvent(PlayHavenPlacements.OnEventFinalFailed_Easy); break;
                case 1: Singleton<GSPlayHavenManager>.Instance.InvokeEvent(PlayHavenPlacements.OnEventFinalFailed_Medium); break;
                case 2: Singleton<GSPlayHavenManager>.Instance.InvokeEvent(PlayHavenPlacements.OnEventFinalFailed_Hard); break;
            }
        }
    }


    /// <summary>
    /// Milestone placements fire only on the first win at this location and only when the
    /// events-completed total is exactly 1, 10, 25, 50, 100, 250 or 500; a total of 26 returns
    /// false and the caller sends the tier placement instead.
    /// </summary>
    static private bool SpecificEventCompletedCountEventAvailable()
    {
        if(WasFirstWinAtLocation())
        {
            switch (GetNumberOfEventsCompleted())
            {
                case 1: Singleton<GSPlayHavenManager>.Instance.InvokeEvent(PlayHavenPlacements.OnEventCompletedCount_1); return true;
                case 10: Singleton<GSPlayHavenManager>.Instance.InvokeEvent(PlayHavenPlacements.OnEventCompletedCount_10); return true;
                case 25: Singleton<GSPlayHavenManager>.Instance.InvokeEvent(PlayHavenPlacements.OnEventCompletedCount_25); return true;
                case 50: Singleton<GSPlayHavenManager>.Instance.InvokeEvent(PlayHavenPlacements.OnEventCompletedCount_50); return true;
                case 100: Singleton<GSPlayHavenManager>.Instance.InvokeEvent(PlayHavenPlacements.OnEventCompletedCount_100); return true;
                case 250: Singleton<GSPlayHavenManager>.Instance.InvokeEvent(PlayHavenPlacements.OnEventCompletedCount_250); return true;
                case 500: Singleton<GSPlayHavenManager>.Instance.InvokeEvent(PlayHavenPlacements.OnEventCompletedCount_500); return true;
            }
        }
        return false;
    }


    public static void OnItemUpgraded(CombatItemData item)
    {
        // Fires when this upgrade brings the item to its maximum upgrade count, unless a tutorial
        // is running.
        if (!IsTutorialActive() && item.UpgradeCount == item.MaxUpgrades) Singleton<GSPlayHavenManager>.Instance.InvokeEvent(PlayHavenPlacements.OnItemFullyUpgraded);    
    }


    public static void OnReturnToMapFromMenus()
    {
        // Targets players who finished the events tutorial but have no completed event missions,
        // outside any tutorial.
        if (!IsTutorialActive() && !HasTriedEvents() && HasEventTutorialFinished()) Singleton<GSPlayHavenManager>.Instance.InvokeEvent(PlayHavenPlacements.OnNoEventMissionsAttempted);
    }


    public static void OnGameStart()
    {
        // Launch and resume send the same placement.
        if (AreAllTutorialsFinished()) Singleton<GSPlayHavenManager>.Instance.InvokeEvent(PlayHavenPlacements.OnGameLaunch);
    }


    public static void OnGameResume()
    {
        if (AreAllTutorialsFinished()) Singleton<GSPlayHavenManager>.Instance.InvokeEvent(PlayHavenPlacements.OnGameLaunch);
    }



    //PRIVATE AREA ==================================================================

    static private bool FightWasEvent()
    {
        return Singleton<CombatContextManager>.Instance.CurrentRegionContext == CombatContextManager.CombatContext.Event;
    }


    static private bool FightWasBoss()
    {
        return Singleton<CombatContextManager>.Instance.CurrentFightData.IsBossFight;
    }


    static private bool WasFirstWinAtLocation()
    {
        // True only on the fight's first win, so later wins skip the first-win placements.
        return Singleton<CombatContextManager>.Instance.CurrentFightData.Wins == 1;
    }


    static private bool PlayerWonFight()
    {
        // Reads ShootoutManager's last match result, so it reflects the most recent shootout.
        return SingletonMonoBehaviour<ShootoutManager>.Instance.LastMatchResult == ShootoutManager.MatchResult.PlayerWon;
    }

    static private string GetEnemyAIName()
    {
        return Singleton<CombatContextManager>.Instance.CurrentFightData.fightRecord.AI.Key;
    }

    static private bool IsPlayerWeaponFullyUpgraded()
    {
        CombatItemData playerWeapon = SaveData.Instance.playerSave.GetEquippedItem(LoadoutSlotEnum.Weapon);

        // Having no equipped weapon counts as not fully upgraded.
        if(playerWeapon != null && playerWeapon.UpgradeCount == playerWeapon.MaxUpgrades)
            return true;

        return false;
    }


    static private bool IsPlayerWeaponUnderpowered()
    {
        CombatItemData playerWeapon = SaveData.Instance.playerSave.GetEquippedItem(LoadoutSlotEnum.Weapon);

        if(playerWeapon != null)
        {
            float playerWeaponLevel = playerWeapon.EffectiveItemLevel;
            // The expected level comes from the current fight record for the current difficulty
            // tier.
            float expectedWeaponLevel = Singleton<CombatContextManager>.Instance.CurrentFightData.fightRecord.GetExpectedPlayerLevel_ForFightTier(Singleton<CombatContextManager>.Instance.CurrentRegionDifficultyTier);

            float underpoweredThreshold = 0f;
            // If the variable cannot be read the check fails and the weapon is not underpowered.
            // Example: expected level 10 and threshold 2 make a weapon of level 8 or lower
            // underpowered.
            if (     SingletonSpawningMonoBehaviour<DesignerVariables>.Instance.TryGetVariable("DesignerVariables", "ItemLevelUnderpoweredThreshold", out underpoweredThreshold, 0f, true)
                  && playerWeaponLevel <= (expectedWeaponLevel - underpoweredThreshold))
                return true;
        }
        return false;
    }


    static private bool IsFinalFightInRegion()
    {
        return Singleton<CombatContextManager>.Instance.IsCurrentFightLastInRegion();
    }


    static private int GetNumberOfEventsCompleted()
    {
        // This total feeds the milestone placements, while HasTriedEvents reads the separate
        // eventMissionsCompleted counter.
        return SaveData.Instance.playerSave.GameplayStats.eventsCompleted;
    }


    static private bool HasTriedEvents()
    {
        return SaveData.Instance.playerSave.GameplayStats.eventMissionsCompleted > 0;
    }


    static private bool HasEventTutorialFinished()
    {
        return SingletonSpawningMonoBehaviour<TutorialManager>.Instance.IsTutorialBranchComplete("EventsTutorial");
    }


    static private bool AreAllTutorialsFinished()
    {
        // Checks only the EventsTutorial branch, the same test as HasEventTutorialFinished.
        return SingletonSpawningMonoBehaviour<TutorialManager>.Instance.IsTutorialBranchComplete("EventsTutorial");
    }


    static private bool HasUpgradeTutorialFinished()
    {
        return SingletonSpawningMonoBehaviour<TutorialManager>.Instance.IsTutorialBranchComplete("UpgradeTutorial");
    }


    static private bool IsTutorialActive()
    {
        // Checks Exists first so Instance is not touched when there is no TutorialManager.
        return SingletonSpawningMonoBehaviour<TutorialManager>.Exists && SingletonSpawningMonoBehaviour<TutorialManager>.Instance.IsRunningATutorial;
    }



    static private bool IsSecondRegionOnEasy()
    {
        if(Singleton<CombatContextManager>.Instance.CurrentRegion.HasValue)
        {
            int region = Singleton<CombatContextManager>.Instance.CurrentRegion.Value;
            // Region index 1 with difficulty tier 0; a missing current region returns false.
            if (region == 1 && Singleton<CombatContextManager>.Instance.CurrentRegionDifficultyTier == 0)
                return true;
        }
        return false;
    }


    static private int GetCurrentFightNumber()
    {
        if(Singleton<CombatContextManager>.Instance.CurrentFight.HasValue)
        {
            return Singleton<CombatContextManager>.Instance.CurrentFight.Value;
        }
        // -1 for no current fight falls outside the 0 to 9 range, so the first-mission placements
        // are skipped.
        return -1;
    }

    static private int GetCurrentFightDefeatCount()
    {
        if(Singleton<CombatContextManager>.Instance.CurrentFightData != null)
        {
            // Attempts minus wins, so 5 attempts with 2 wins gives 3 defeats; -1 when there is no
            // current fight data.
            return Singleton<CombatContextManager>.Instance.CurrentFightData.Attempts - Singleton<CombatContextManager>.Instance.CurrentFightData.Wins;
        }
        return -1;
    }
}
