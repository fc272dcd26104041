/*
 * Runs game-wide systems each frame. It starts and stops a story sequencer, a progression state
 * manager and an input enabler, ticks them along with the tutorial in Update, and accumulates play
 * time for milestone tracking. Server-time trust changes arrive through a handler that only
 * records them, and Update applies them on its next frame. Initialize must run before the
 * progression manager and the trust handler are active, and OnDestroy removes both.
 */
using System;
using UnityEngine;

public class GlobalGamestateManager : SingletonMonoBehaviour<GlobalGamestateManager>
{
    private ProgressionStateManager mProgressionStateManager;
    /// <summary>
    /// Set by the callback and cleared in Update. Several changes between frames collapse into one
    /// pass that uses the latest trust value.
    /// </summary>
    private bool timerTrustChanged;
    /// <summary>
    /// Starts true, so timers count as trusted until a validation change reports otherwise.
    /// </summary>
    private bool timerTrusted = true;

    private void OnServerTimeValidationChanged(bool isTimeTrusted)
    {
        this.timerTrustChanged = true;
        this.timerTrusted = isTimeTrusted;
    }

    protected override void OnDestroy()
    {
        ServerTime.RemoveOnServerTimeValidationChangedHandler(new ServerTime.OnServerTimeValidationChanged(this.OnServerTimeValidationChanged));
        if (Singleton<MapStorySequencer>.Exists)
        {
            Singleton<MapStorySequencer>.Instance.Shutdown();
        }
        if (this.mProgressionStateManager != null)
        {
            this.mProgressionStateManager.Shutdown();
            this.mProgressionStateManager = null;
        }
        Singleton<InputEnabler>.Instance.Shutdown();
        base.OnDestroy();
    }

    public void Initialize()
    {
        Singleton<MapStorySequencer>.Instance.Initialize();
        this.mProgressionStateManager = new ProgressionStateManager();
        Singleton<InputEnabler>.Instance.Initialize();
        if (SingletonSpawningMonoBehaviour<TutorialManager>.Exists)
        {
            SingletonSpawningMonoBehaviour<TutorialManager>.Instance.UpdateLogic();
        }
        ServerTime.AddOnServerTimeValidationChangedHandler(new ServerTime.OnServerTimeValidationChanged(this.OnServerTimeValidationChanged));
        // DateTime.MaxValue marks an unset regen time. It is seeded here only when the server
        // clock returns something other than DateTime.MinValue; otherwise it stays unset until a
        // trusted change reaches Update.
        if (SaveData.Instance.LastEnergyRegenUpdateTime == DateTime.MaxValue && ServerTime.GetCurrentUTCTime() != DateTime.MinValue)
        {
            SaveData.Instance.LastEnergyRegenUpdateTime = ServerTime.GetCurrentUTCTime();
        }
    }

    private void Update()
    {
        if (this.timerTrustChanged)
        {
            this.timerTrustChanged = false;
            // Seeds the regen time only when the change is trusted. An untrusted change still
            // reaches ResolveInvalidTimerIssues, with false.
            if (this.timerTrusted && SaveData.Instance.LastEnergyRegenUpdateTime == DateTime.MaxValue)
            {
                SaveData.Instance.LastEnergyRegenUpdateTime = ServerTime.GetCurrentUTCTime();
            }
            CombatItemData.ResolveInvalidTimerIssues(this.timerTrusted);
        }

        if (Singleton<MapStorySequencer>.Exists)
        {
            Singleton<MapStorySequencer>.Instance.UpdateLogic();
        }
        if (this.mProgressionStateManager != null)
        {
            this.mProgressionStateManager.UpdateLogic();
        }
        if (SingletonSpawningMonoBehaviour<TutorialManager>.Exists)
        {
            SingletonSpawningMonoBehaviour<TutorialManager>.Instance.UpdateLogic();
        }

        SaveData.Instance.playerSave.GameplayStats.cumulativePlayTime += Time.deltaTime;
        float playTime = SaveData.Instance.playerSave.GameplayStats.cumulativePlayTime;
        // Each milestone fires only once, because its flag stays true afterward. If all three
        // flags are unset and play time already exceeds 3600 seconds, a single frame reports 60,
        // then 30, then 15.
        if (!SaveData.Instance.playerSave.GameplayStats.cumulativePlayTime60minutes && playTime > 3600f)
        {
            SaveData.Instance.playerSave.GameplayStats.cumulativePlayTime60minutes = true;
            Zenmetor.MobileAppTracking.MobileAppTracking.TrackAction("event_60");
        }
        if (!SaveData.Instance.playerSave.GameplayStats.cumulativePlayTime30minutes && playTime > 1800f)
        {
            SaveData.Instance.playerSave.GameplayStats.cumulativePlayTime30minutes = true;
            Zenmetor.MobileAppTracking.MobileAppTracking.TrackAction("event_30");
        }
        if (!SaveData.Instance.playerSave.GameplayStats.cumulativePlayTime15minutes && playTime > 900f)
        {
            SaveData.Instance.playerSave.GameplayStats.cumulativePlayTime15minutes = true;
            Zenmetor.MobileAppTracking.MobileAppTracking.TrackAction("event_15");
        }
    }
}
