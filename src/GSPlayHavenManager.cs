/*
 * Turns game-event enum values into placement name strings and hands those names to an advertising
 * plugin. Initialize fills a dictionary keyed by the lowercased enum member name, and
 * GetPlacementName reads it back, giving an empty string for unknown members or before Initialize
 * has run. The enum InvokeEvent overloads funnel into the three-argument form. That form resolves
 * the name and drops the call when the name is empty or the offer wall is open. Otherwise it
 * passes the name to InvokeAndroidEvent, which routes the more-games name to a separate launcher
 * and every other name to the plugin's Show call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GSPlayHavenManager : Singleton<GSPlayHavenManager>
{
    /// <summary>
    /// Keys are lowercased enum member names, and values are the strings sent to the plugin. The
    /// field stays null until Initialize runs, which GetPlacementName checks for.
    /// </summary>
    private Dictionary<string, string> mMapPlacements;

    /// <summary>
    /// Each call replaces the dictionary with a new one holding the same entries. It must run
    /// before any enum-based InvokeEvent, or those calls resolve an empty name and do nothing.
    /// </summary>
    public void Initialize()
    {
        mMapPlacements = new Dictionary<string, string>();
        // For example, OnGameLaunch becomes the key "ongamelaunch" with the value "game_launch";
        // only the key side is lowercased.
        RegisterPlacement(PlayHavenPlacements.OnGameLaunch, "game_launch");
        RegisterPlacement(PlayHavenPlacements.OnBankLaunch, "bank_launch");
        RegisterPlacement(PlayHavenPlacements.OnStoreLaunch, "store_launch");
        RegisterPlacement(PlayHavenPlacements.OnMoreGames, "more_games");
        RegisterPlacement(PlayHavenPlacements.OnTapJoyClosed, "tj_closed");
        RegisterPlacement(PlayHavenPlacements.OnIAPCanceledInStore, "iap_cancelled_in_store");
        RegisterPlacement(PlayHavenPlacements.OnTutorialStart, "tutorial_start");
        RegisterPlacement(PlayHavenPlacements.OnTutorialEnd, "tutorial_end");
        RegisterPlacement(PlayHavenPlacements.OnItemFullyUpgraded, "fully_upgraded");
        RegisterPlacement(PlayHavenPlacements.OnNoEventMissionsAttempted, "no_event_mission_participation");
        RegisterPlacement(PlayHavenPlacements.OnMissionCompleted, "mission_complete");
        RegisterPlacement(PlayHavenPlacements.OnMissionFailed, "mission_fail");
        RegisterPlacement(PlayHavenPlacements.OnBossMissionComplete, "boss_mission_complete");
        RegisterPlacement(PlayHavenPlacements.OnBossMissionFailed, "boss_mission_fail");
        // These values keep their mixed case and reach the plugin unchanged, because lowercasing
        // applies only to the enum-name keys.
        RegisterPlacement(PlayHavenPlacements.OnKilledBoss_GuyDudeBra, "killed_GuyDudeBra");
        RegisterPlacement(PlayHavenPlacements.OnKilledBoss_BruceLou, "killed_brucelou");
        RegisterPlacement(PlayHavenPlacements.OnKilledBoss_JohnDoe, "killed_JohnDoe");
        RegisterPlacement(PlayHavenPlacements.OnKilledBoss_Axel, "killed_Axel");
        RegisterPlacement(PlayHavenPlacements.OnKilledBoss_BenjaminBlack, "killed_BenjaminBlack");
        RegisterPlacement(PlayHavenPlacements.OnKilledBoss_Frog, "killed_Frog");
        RegisterPlacement(PlayHavenPlacements.OnKilledBoss_Theo, "killed_Theo");
        RegisterPlacement(PlayHavenPlacements.OnKilledBoss_BobZombie, "killed_BobZombie");
        RegisterPlacement(PlayHavenPlacements.OnKilledBoss_TysonDirk, "killed_TysonDirk");
        RegisterPlacement(PlayHavenPlacements.OnKilledBoss_ElGuapo, "killed_ElGuapo");
        RegisterPlacement(PlayHavenPlacements.OnKilledBoss_Ninja, "killed_Ninja");
        RegisterPlacement(PlayHavenPlacements.OnKilledBoss_AgentOrange, "killed_AgentOrange");
        RegisterPlacement(PlayHavenPlacements.OnKilledBoss_Bomb, "killed_Bomb");
        RegisterPlacement(PlayHavenPlacements.OnKilledBoss_JetPack, "killed_JetPack");
        RegisterPlacement(PlayHavenPlacements.OnKilledBoss_HeavyD, "killed_HeavyD");
        RegisterPlacement(PlayHavenPlacements.OnKilledBoss_Tab, "killed_Tab");
        RegisterPlacement(PlayHavenPlacements.OnKilledBoss_SlimJim, "killed_SlimJim");
        RegisterPlacement(PlayHavenPlacements.OnKilledBoss_Gaso, "killed_Gaso");
        RegisterPlacement(PlayHavenPlacements.OnKilledBoss_Siggy, "killed_Siggy");
        RegisterPlacement(PlayHavenPlacements.OnKilledBoss_Smoke, "killed_Smoke");
        RegisterPlacement(PlayHavenPlacements.OnKilledBoss_Rigas, "killed_Rigas");
        RegisterPlacement(PlayHavenPlacements.OnKilledBoss_Jugger, "killed_Jugger");
        RegisterPlacement(PlayHavenPlacements.OnEventMissionCompleted, "eventmission_success");
        RegisterPlacement(PlayHavenPlacements.OnEventMissionFailed, "eventmission_fail");
        RegisterPlacement(PlayHavenPlacements.OnEventFinalFailed_Easy, "event_failed_easy");
        RegisterPlacement(PlayHavenPlacements.OnEventFinalFailed_Medium, "event_failed_medium");
        RegisterPlacement(PlayHavenPlacements.OnEventFinalFailed_Hard, "event_failed_hard");
        RegisterPlacement(PlayHavenPlacements.OnEventFinalCompleted_Easy, "event_success_easy");
        RegisterPlacement(PlayHavenPlacements.OnEventFinalCompleted_Medium, "event_success_medium");
        RegisterPlacement(PlayHavenPlacements.OnEventFinalCompleted_Hard, "event_success_hard");
        RegisterPlacement(PlayHavenPlacements.OnEventCompletedCount_1, "event_complete_1");
        RegisterPlacement(PlayHavenPlacements.OnEventCompletedCount_10, "event_complete_10");
        RegisterPlacement(PlayHavenPlacements.OnEventCompletedCount_25, "event_complete_25");
        RegisterPlacement(PlayHavenPlacements.OnEventCompletedCount_50, "event_complete_50");
        RegisterPlacement(PlayHavenPlacements.OnEventCompletedCount_100, "event_complete_100");
        RegisterPlacement(PlayHavenPlacements.OnEventCompletedCount_250, "event_complete_250");
        RegisterPlacement(PlayHavenPlacements.OnEventCompletedCount_500, "event_complete_500");
        // Each of missions 1 to 10 gets one success placement and three numbered failure
        // placements, all using a two-digit, zero-padded mission number.
        RegisterPlacement(PlayHavenPlacements.OnMission1_win, "Mission_01_success");
        RegisterPlacement(PlayHavenPlacements.OnMission1_fail_1, "Mission_01_failure_1");
        RegisterPlacement(PlayHavenPlacements.OnMission1_fail_2, "Mission_01_failure_2");
        RegisterPlacement(PlayHavenPlacements.OnMission1_fail_3, "Mission_01_failure_3");
        RegisterPlacement(PlayHavenPlacements.OnMission2_win, "Mission_02_success");
        RegisterPlacement(PlayHavenPlacements.OnMission2_fail_1, "Mission_02_failure_1");
        RegisterPlacement(PlayHavenPlacements.OnMission2_fail_2, "Mission_02_failure_2");
        RegisterPlacement(PlayHavenPlacements.OnMission2_fail_3, "Mission_02_failure_3");
        RegisterPlacement(PlayHavenPlacements.OnMission3_win, "Mission_03_success");
        RegisterPlacement(PlayHavenPlacements.OnMission3_fail_1, "Mission_03_failure_1");
        RegisterPlacement(PlayHavenPlacements.OnMission3_fail_2, "Mission_03_failure_2");
        RegisterPlacement(PlayHavenPlacements.OnMission3_fail_3, "Mission_03_failure_3");
        RegisterPlacement(PlayHavenPlacements.OnMission4_win, "Mission_04_success");
        RegisterPlacement(PlayHavenPlacements.OnMission4_fail_1, "Mission_04_failure_1");
        RegisterPlacement(PlayHavenPlacements.OnMission4_fail_2, "Mission_04_failure_2");
        RegisterPlacement(PlayHavenPlacements.OnMission4_fail_3, "Mission_04_failure_3");
        RegisterPlacement(PlayHavenPlacements.OnMission5_win, "Mission_05_success");
        RegisterPlacement(PlayHavenPlacements.OnMission5_fail_1, "Mission_05_failure_1");
        RegisterPlacement(PlayHavenPlacements.OnMission5_fail_2, "Mission_05_failure_2");
        RegisterPlacement(PlayHavenPlacements.OnMission5_fail_3, "Mission_05_failure_3");
        RegisterPlacement(PlayHavenPlacements.OnMission6_win, "Mission_06_success");
        RegisterPlacement(PlayHavenPlacements.OnMission6_fail_1, "Mission_06_failure_1");
        RegisterPlacement(PlayHavenPlacements.OnMission6_fail_2, "Mission_06_failure_2");
        RegisterPlacement(PlayHavenPlacements.OnMission6_fail_3, "Mission_06_failure_3");
        RegisterPlacement(PlayHavenPlacements.OnMission7_win, "Mission_07_success");
        RegisterPlacement(PlayHavenPlacements.OnMission7_fail_1, "Mission_07_failure_1");
        RegisterPlacement(PlayHavenPlacements.OnMission7_fail_2, "Mission_07_failure_2");
        RegisterPlacement(PlayHavenPlacements.OnMission7_fail_3, "Mission_07_failure_3");
        RegisterPlacement(PlayHavenPlacements.OnMission8_win, "Mission_08_success");
        RegisterPlacement(PlayHavenPlacements.OnMission8_fail_1, "Mission_08_failure_1");
        RegisterPlacement(PlayHavenPlacements.OnMission8_fail_2, "Mission_08_failure_2");
        RegisterPlacement(PlayHavenPlacements.OnMission8_fail_3, "Mission_08_failure_3");
        RegisterPlacement(PlayHavenPlacements.OnMission9_win, "Mission_09_success");
        RegisterPlacement(PlayHavenPlacements.OnMission9_fail_1, "Mission_09_failure_1");
        RegisterPlacement(PlayHavenPlacements.OnMission9_fail_2, "Mission_09_failure_2");
        RegisterPlacement(PlayHavenPlacements.OnMission9_fail_3, "Mission_09_failure_3");
        RegisterPlacement(PlayHavenPlacements.OnMission10_win, "Mission_10_success");
        RegisterPlacement(PlayHavenPlacements.OnMission10_fail_1, "Mission_10_failure_1");
        RegisterPlacement(PlayHavenPlacements.OnMission10_fail_2, "Mission_10_failure_2");
        RegisterPlacement(PlayHavenPlacements.OnMission10_fail_3, "Mission_10_failure_3");
    }

    /// <summary>
    /// Uses true for bShowOverlayImmediately, and the next overload then adds false for
    /// bShowErrorMessage.
    /// </summary>
    public void InvokeEvent(PlayHavenPlacements placement)
    {
        this.InvokeEvent(placement, true);
    }

    /// <summary>
    /// Adds false for bShowErrorMessage and forwards to the full enum overload.
    /// </summary>
    public void InvokeEvent(PlayHavenPlacements placement, bool bShowOverlayImmediately)
    {
        this.InvokeEvent(placement, bShowOverlayImmediately, false);
    }

    public void InvokeEvent(PlayHavenPlacements placement, bool bShowOverlayImmediately, bool bShowErrorMessage)
    {
        // An unregistered member, or any member before Initialize, yields an empty string here
        // rather than null.
        string placementName = this.GetPlacementName(placement);
        Debug.Log("GSPlayHavenManager::InvokeEvent() - PlayHavenPlacements - strPlacementName = " + placementName);
        // Both conditions must be false to go on. For example, OnMoreGames resolves to
        // "more_games" and reaches InvokeAndroidEvent only while the offer wall is closed.
        if (!(string.IsNullOrEmpty(placementName) || AAds.Tapjoy.isOfferWallOpen))
        {
            this.InvokeAndroidEvent(placementName);
        }
    }

    /// <summary>
    /// Takes a raw placement string and skips both the dictionary lookup and the offer-wall check,
    /// so the exact string given reaches the plugin. placementName must not be null, because
    /// InvokeAndroidEvent calls Equals on it.
    /// </summary>
    public void InvokeEvent(string placementName, bool bShowOverlayImmediately = true, bool bShowErrorMessage = false)
    {
        Debug.Log("GSPlayHavenManager::InvokeEvent() - string - placementName = " + placementName);
        this.InvokeAndroidEvent(placementName);
    }

    private void InvokeAndroidEvent(string placementName)
    {
        // Compares against the name registered for OnMoreGames, "more_games" after Initialize, so
        // that placement opens the more-games launcher instead of going through Show.
        if (placementName.Equals(this.GetPlacementName(PlayHavenPlacements.OnMoreGames)))
        {
            Debug.Log("GSPlayHavenManager::InvokeAndroidEvent() - Zenmetor.Plugins.AAds.Advertising.LaunchGetMoreGames();");
            Zenmetor.Plugins.AAds.Advertising.LaunchGetMoreGames();
        }
        else
        {
            Debug.Log("GSPlayHavenManager::InvokeAndroidEvent() - AAds.PlayHaven.Show(" + placementName + ");");
            AAds.PlayHaven.Show(placementName);
        }
    }

    protected void RegisterPlacement(PlayHavenPlacements placement, string placementName)
    {
        // The indexer assignment overwrites, so registering the same member twice keeps the later
        // string instead of throwing.
        this.mMapPlacements[placement.ToString().ToLower()] = placementName;
    }

    /// <summary>
    /// Returns an empty string rather than null, both when the dictionary is missing and when the
    /// member is unregistered, so callers test with IsNullOrEmpty. For example, OnTutorialStart
    /// gives "tutorial_start" after Initialize.
    /// </summary>
    public string GetPlacementName(PlayHavenPlacements placement)
    {
        if (this.mMapPlacements == null)
        {
            return string.Empty;
        }
        // Lowercases the member name exactly as RegisterPlacement does, so lookups match the
        // stored keys.
        string key = placement.ToString().ToLower();
        if (!this.mMapPlacements.ContainsKey(key))
        {
            return string.Empty;
        }
        return this.mMapPlacements[key];
    }
}
