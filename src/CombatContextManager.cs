using System;
using System.Collections.Generic;
using static MobsterShootout.UI.Popup;

/// <summary>
/// Manages region loading and information
/// </summary>
public class CombatContextManager : Singleton<CombatContextManager>
{
    public const string UnlockedNewRegionKey = "UnlockedNewRegion";

    public const string LastEventRegionFightCompleteKey = "LastEventRegionFightComplete";

    /// <summary>
    /// CompleteCampaign uses this to limit the completion popup: with 3, only the first completion
    /// (TimesCompleted 1 &lt; 2) shows it.
    /// </summary>
    public static readonly int DifficultyCount = 3;
    public static int CHEAT_DEBUG_FIGHTS = 0;

    public static bool FORCE_UNLOCK = false;

    public bool DataLoaded { get; private set; }

    public LootManager LootManager { get; private set; }

    public bool ShowCampaignCompletedPopup { get; set; }

    bool eventsDisabled = true;
    public bool EventsDisabled { get { return eventsDisabled; } set { eventsDisabled = value; } }

    #region CampaignOrEvent Stuff
    /// <summary>
    /// Indexed by CombatContext value; the constructor fills one manager per context, sized by
    /// COUNT.
    /// </summary>
    public CombatRegionManager[] regionManager;
    CombatContext _CurrentRegionContext;
    public CombatContext CurrentRegionContext
    {
        get
        {
            return _CurrentRegionContext;
        }
        set
        {
            // The field is assigned before clearing CurrentRegion, so the clear (and its fight
            // reset) applies to the new context's manager, not the old one.
            if (_CurrentRegionContext != value)
            {
                _CurrentRegionContext = value;
                CurrentRegion = null;
            }
        }
    }
    public CombatRegionManager CurrentRegionManager
    {
        get
        {
            return regionManager[(int)CurrentRegionContext];
        }
    }
    public int TimesCompleted
    {
        get
        {
            return this.CurrentRegionManager.TimesCompleted;
        }
        set
        {
            this.CurrentRegionManager.TimesCompleted = value;
        }
    }
    public enum CombatContext
    {
        Campaign,
        Event,
        COUNT
    }
    #endregion
    #region event setup . for making sure that the event is in date range
    /// <summary>
    /// MaxValue start and MinValue end make CurrentEventWithinTimeRange false until an event region
    /// is selected.
    /// </summary>
    DateTime eventStartTime = DateTime.MaxValue, eventEndTime = DateTime.MinValue;
    public int? CurrentRegion
    {
        get
        {
            return CurrentRegionManager.CurrentRegion;
        }
        set
        {
            int? old = CurrentRegionManager.CurrentRegion;
            if (old != value)
            {
                CurrentRegionManager.CurrentRegion = value;
                this.CurrentFight = null;
                // Reads the schema after the manager's region is updated, so CurrentRegionData
                // already refers to the new region.
                if (CurrentRegionContext == CombatContext.Event && CurrentRegionManager.CurrentRegion != null)
                {
                    eventStartTime = this.CurrentRegionData.EventSchema.StartTime;
                    eventEndTime = this.CurrentRegionData.EventSchema.EndTime;
                }
                else
                {
                    eventStartTime = DateTime.MaxValue;
                    eventEndTime = DateTime.MinValue;
                }
            }
        }
    }

    public bool CurrentEventWithinTimeRange
    {
        get
        {
            DateTime currTime = ServerTime.GetCurrentLocalTime();
            // Start is inclusive and end exclusive: a check exactly at StartTime passes, one
            // exactly at EndTime fails.
            return (eventEndTime - currTime).TotalSeconds > 0 && (currTime - eventStartTime).TotalSeconds >= 0;
        }
    }
    #endregion

    public int? CurrentFight
    {
        get
        {
            return CurrentRegionManager.CurrentFight;
        }
        set
        {
            CurrentRegionManager.CurrentFight = value;
            // Setting null, or an index with no fight data, leaves CurrentAIData as it was.
            if (CurrentFightData != null)
            {
                CurrentAIData = CurrentFightData.fightRecord.AI.InitializeRecord<AISchema>();
            }
        }
    }

    public RegionData LastRegionOfFightCompleted { get; protected set; }
    public FightData LastFightCompleted { get; protected set; }

    public int MaxRegionDifficultyTierReached
    {
        get
        {
            return CurrentRegionManager.MaxRegionDifficultyTierReached;
        }
    }
    public int CurrentRegionDifficultyTier
    {
        get
        {
            // Campaign always plays at the highest tier reached, and the setter is ignored there;
            // only events keep a chosen tier.
            if (CurrentRegionContext == CombatContext.Campaign)
            {
                return MaxRegionDifficultyTierReached;
            }
            else
            {
                return _currentRegionDifficultyTier;
            }
        }
        set
        {
            if (CurrentRegionContext == CombatContext.Event)
            {
                _currentRegionDifficultyTier = value;
            }
        }
    }

    int _currentRegionDifficultyTier;

    public List<RegionData> FullRegionDataList
    {
        get
        {
            return CurrentRegionManager.FullRegionDataList;
        }
    }

    public List<RegionData> ActiveRegionDataList
    {
        get
        {
            return CurrentRegionManager.ActiveRegionDataList;
        }
    }

    public List<FightData> FightDataList
    {
        get
        {
            return CurrentRegionManager.FightDataList;
        }
    }

    public List<ICampaignDataNode> CurrentNodeList
    {
        get
        {
            // Region nodes while no region is selected, otherwise the current region's fights;
            // either way a new list, so callers can change it freely.
            if (CurrentRegion == null)
                return new List<ICampaignDataNode>(ActiveRegionDataList.ToArray());

            if (CurrentRegion != null)
                return new List<ICampaignDataNode>(FightDataList.ToArray());

            return null;
        }
    }

    public RegionData CurrentRegionData
    {
        get
        {
            return CurrentRegionManager.CurrentRegionData;
        }
    }

    public FightData CurrentFightData
    {
        get { return CurrentRegionManager.CurrentFightData; }
    }

    public AISchema CurrentAIData { get; protected set; }

    public CombatContextManager()
        : base()
    {
        regionManager = new CombatRegionManager[(int)CombatContext.COUNT];
        regionManager[(int)CombatContext.Campaign] = new CampaignRegionManager();
        regionManager[(int)CombatContext.Event] = new EventRegionManager();

        this.CurrentRegionContext = CombatContext.Campaign;
        // while the intent is load all data preemptively, we need to work around that since currently all data is on network and handled per region
        this.DataLoaded = true;

        this.LootManager = new LootManager();
    }

    public void RefreshCurrentData()
    {
        this.CurrentRegionManager.RefreshCurrentData();
    }

    public void OnRequestShootoutShutdown()
    {
        // Attempts count every finished shootout, including losses and quits.
        this.CurrentFightData.Attempts++;

        switch (SingletonMonoBehaviour<ShootoutManager>.Instance.LastMatchResult)
        {
            case ShootoutManager.MatchResult.PlayerWon:
                // Only raises the stored value, never lowers it.
                UpdateHighestEPLData();
                AnalyticsEvents.LogMissionCompleted();
                break;
            case ShootoutManager.MatchResult.PlayerLost:
                AnalyticsEvents.LogMissionFailed();
                break;
            case ShootoutManager.MatchResult.PlayerQuit:
                AnalyticsEvents.LogMissionQuit();
                break;
        }

        // Only a win records completion; the save itself is pushed later in
        // OnPostShootoutShutdown.
        if (SingletonMonoBehaviour<ShootoutManager>.Instance.LastMatchResult == ShootoutManager.MatchResult.PlayerWon)
        {
            this.CompleteFight();
        }
    }

    /// <summary>
    /// Update the player's highest EPL used to complete a campaign mission.  Will help us decide if a campaign mission is too easy.
    /// </summary>
    void UpdateHighestEPLData()
    {
        if (Singleton<CombatContextManager>.Exists
            && Singleton<CombatContextManager>.Instance.CurrentFightData != null
            && Singleton<CombatContextManager>.Instance.CurrentFightData.fightRecord != null)
        {
            int expectedPlayerLevel = Singleton<CombatContextManager>.Instance.CurrentFightData.fightRecord.GetExpectedPlayerLevel_ForFightTier(Singleton<CombatContextManager>.Instance.CurrentRegionDifficultyTier);

            if (expectedPlayerLevel > SaveData.Instance.playerSave.HighestEPLForCompletedFight)
                SaveData.Instance.playerSave.HighestEPLForCompletedFight = expectedPlayerLevel;
        }
    }

    public void OnPostShootoutShutdown()
    {
        SaveData.Instance.Push();
    }

    /// <summary>
    /// Marks the current fight as complete if the player won.
    /// </summary>
    void CompleteFight()
    {
        this.CurrentFightData.Wins++;
        // The map opens before the save is pushed, so the locks that writing the campaign's part of it works out are worked out now.
        new Save().Write();

        if (this.CurrentFightData.IsMainBranch())
        {
            int eventsUnlockFight;
            // Events unlock once a main-branch fight numbered at or past the designer variable is
            // won; nothing here ever disables them again.
            if (SingletonSpawningMonoBehaviour<DesignerVariables>.Instance.TryGetVariable<int>("UnlockEventsFight", out eventsUnlockFight, 0)
                && this.CurrentFightData.fightRecord.Fight >= eventsUnlockFight)
            {
                Singleton<CombatContextManager>.Instance.EventsDisabled = false;
            }
        }

        // Only campaign wins move the last-completed markers, which the save stores as progress.
        if (CurrentRegionContext == CombatContext.Campaign)
        {
            this.LastFightCompleted = this.CurrentFightData;
            this.LastRegionOfFightCompleted = this.CurrentRegionData;
        }
        else if (CurrentRegionContext == CombatContext.Event)
        {
            SaveData.Instance.playerSave.GameplayStats.eventMissionsCompleted++;
            //since the last region and last fight are only used to determine how far the user has gotten
            //completing an event region missions doesn't reflect how far the player has gotten
            //and since the event data is transient, we want to avoid saving it.  So don't save it.

            if (this.CurrentFightData.Wins == 1 && IsCurrentFightLastInRegion())
            {
                SaveData.Instance.playerSave.GameplayStats.eventsCompleted++;
            }
        }

        SaveData.Instance.playerSave.GameplayStats.fightsWon++;
        if (this.CurrentFightData.IsBossFight && this.CurrentFightData.Wins == 1)
        {
            SaveData.Instance.playerSave.GameplayStats.bossesDefeated++;
        }

        // A region completes on the first win of its last main-branch fight.
        if (this.IsCurrentFightLastInRegion()
            && this.CurrentFightData.Wins == 1)
        {
            this.CompleteRegion();
        }
    }

    /// <summary>
    /// Marks the current region as complete if the last fight was completed.
    /// </summary>
    void CompleteRegion()
    {
        // Set for both contexts, before the campaign-only check.
        SingletonSpawningMonoBehaviour<GluiPersistentDataCache>.Instance.Save(UnlockedNewRegionKey, true);

        if (CurrentRegionContext == CombatContext.Campaign)
        {
            if (CurrentRegion != null)
            {
                // Only the last region in the full list ends the campaign.
                if (CurrentRegion == FullRegionDataList.Count - 1)
                {
                    this.CompleteCampaign();
                }
            }
        }
    }

    /// <summary>
    /// Marks the campaign as complete and increments times completed.
    /// </summary>
    void CompleteCampaign()
    {
        this.TimesCompleted++;

        if (this.TimesCompleted < DifficultyCount - 1)
        {
            this.ShowCampaignCompletedPopup = true;
        }
    }

    public FightData GetFightDataByLocationName(string strFightName)
    {
        if (string.IsNullOrEmpty(strFightName))
        {
            return null;
        }        

        // Case-insensitive match; the first matching fight wins, and no match or an empty name
        // returns null.
        foreach (FightData fightData in this.FightDataList)
        {
            if (fightData.GetName().ToLower() == strFightName.ToLower())
            {
                return fightData;
            }
        }

        return null;
    }

    public class SelectLocationResult
    {
        public ButtonOptions ButtonOptions;
        public System.Action<PopupResult> action;
        public string Header = string.Empty;
        public string Message = string.Empty;
    }

    /// <summary>
    /// select the fight at the specified location index.  If the fight is disabled from the currently selected item
    /// will show a popup for what the player needs to enable this fight
    /// </summary>
    /// <param name="locationIndex"></param>
    /// <returns></returns>
    public SelectLocationResult SelectLocation(int locationIndex)
    {
        // no region selected.. abort
        if (this.CurrentRegion == null)
        {
            UnityEngine.Debug.LogError("attempted to select a location before selecting a region");
            return null;
        }

        // invalid location index
        if (locationIndex >= this.FightDataList.Count || locationIndex < 0)
        {
            UnityEngine.Debug.LogError("attempting to select a location that does not exist in this region (location: " + locationIndex + " region: " + this.CurrentRegion.Value + ")");
            return null;
        }

        // event context but inactive event.. notify player as much
        LocationSchema fightRecord = this.FightDataList[locationIndex].fightRecord;
        // Checked before the weapon rules, so an expired event blocks every fight, side missions
        // included.
        if (this.CurrentRegionContext == CombatContext.Event && !this.CurrentEventWithinTimeRange)
        {
            return new SelectLocationResult()
            {
                Header = StringUtils.GetStringFromStringTag("Event_inactive"),
                Message = StringUtils.GetStringFromStringTag("Event_select_active"),
                ButtonOptions = ButtonOptions.Ok,
                action = (PopupResult response) =>
                {
                    // Clearing the region also clears the current fight.
                    this.CurrentRegion = null;

                    // when 'ok' is pressed send the player back to the region select screen
                    GluiActionSender.SendGluiAction("Menu_EnterMap");
                    return;
                }
            };
        }

        // selected fight is a side mission or requires no weapon or the requirement already matches the player's weapon .. 'return no notify'
        if (this.FightDataList[locationIndex].GetBranch() == FightBranch.side
        || fightRecord.Gun_Requirement == null
        || String.IsNullOrEmpty(fightRecord.Gun_Requirement))
        {
            this.CurrentFight = locationIndex;
            return null;
        }

        // retrieve the weapon requirement for this fight.. retrieve the player's current weapon
        string gunTypeRequired = fightRecord.Gun_Requirement;
        // The requirement is both the record key here and the value compared against the equipped
        // weapon type's name below.
        GunTypeVisualsSchema requiredGunData = DataBundleRuntime.Instance.InitializeRecord<GunTypeVisualsSchema>("GunTypeVisuals", gunTypeRequired);
        string gunNameRequired = requiredGunData.stringRef.GetStringFromStringRef();
        CombatItemData playerGunData = SaveData.Instance.playerSave.GetEquippedItem(LoadoutSlotEnum.Weapon);
        string currentPlayerGunType = playerGunData.WeaponType.ToString();

        // the requirement already matches the player's weapon .. 'return no notify'
        if (currentPlayerGunType == gunTypeRequired)
        {
            this.CurrentFight = locationIndex;
            return null;
        }

        // we need to show a popup to make the player aware of what weapons are required and if they want to switch to the required weapon
        SelectLocationResult result = new SelectLocationResult();
        // header should be 'wrong item for location'
        result.Header = StringUtils.GetStringFromStringTag("event_wrong_item");
        // message should explain the wrong gun is cause
        result.Message = string.Format(StringUtils.GetStringFromStringTag("Event_needed_item"), gunNameRequired);
        result.ButtonOptions = ButtonOptions.YesNo;
        // implement 'yes' and 'no'
        result.action = (PopupResult response) => 
        {
            // The fight is selected whatever the response; only PopupResult.Ok also opens the
            // equip screen.
            this.CurrentFight = locationIndex;

            if (response == PopupResult.Ok)
            {
                // prepared the data cache for the equip ui with the gun slot equip request
                SingletonSpawningMonoBehaviour<GluiPersistentDataCache>.Instance.Save("SelectedLoadoutSlot", LoadoutSlotEnum.Weapon);
                GluiActionSender.SendGluiAction("Menu_ChangeItem");
            }

            return;
        };
        return result;
    }

    public bool IsCurrentFightLastInRegion()
    {
        // Counts the leading run of main-branch fights: main, main, main, side gives 2. Fights are
        // expected main-first; a list with no leading main fight gives -1, which never matches.
        int main = -1;
        foreach (FightData fd in this.FightDataList)
        {
            if (!fd.IsMainBranch())
            {
                break;
            }
            main++;
        }
        return (this.CurrentFight != null && this.CurrentFight.Value == main);
    }

    /// <summary>
    /// cheat that marks main path missions before the given fight index as won and resets wins on the remaining main path missions.
    /// </summary>
    public void CheatSetMaxUnlock(int fightIndex)
    {
        // i counts main-branch fights across all regions. With fightIndex 3, main fights 0 and 1
        // get one attempt and one win; later ones get Wins reset and keep their attempts.
        int i = 0;
        foreach (RegionData regionData in this.FullRegionDataList)
        {
            foreach (FightData fightData in regionData.FightData)
            {
                if (fightData.IsMainBranch())
                {
                    if (i < fightIndex - 1)
                    {
                        fightData.Attempts = 1;
                        fightData.Wins = 1;
                    }
                    else
                    {
                        fightData.Wins = 0;
                    }

                    i++;
                }
            }
        }

        SaveData.Instance.Push();
    }

    #region internal save object

    /// <summary>
    /// Data that describes the saved state of campaign and event progress.
    /// </summary>
    public class Save : SerializableObject
    {
        bool everSaved;

        public Save()            
            : base()
        {
        }

        protected override void OnSerialize()
        {
            // -1 means nothing completed; on read these stay -1 until Serialize fills them from
            // the save.
            int lastRegionIndex = -1, lastFightIndex = -1;
            // On write the indices are captured before serializing; on read the manager's markers
            // are rebuilt from them below.
            if (SaveData.Instance.IsWriting == true)
            {
                this.everSaved = true;
                if (Singleton<CombatContextManager>.Instance.LastRegionOfFightCompleted != null)
                {
                    lastRegionIndex = Singleton<CombatContextManager>.Instance.LastRegionOfFightCompleted.GetIndex();
                }
                if (Singleton<CombatContextManager>.Instance.LastFightCompleted != null)
                {
                    lastFightIndex = Singleton<CombatContextManager>.Instance.LastFightCompleted.GetIndex();
                }
            }

            // On write this is always true; a save never written stops after this flag and keeps
            // current state.
            Serialize(ref this.everSaved, "EverSaved", false);

            if (!this.everSaved)
            {
                return;
            }

            // The same code runs for read and write: the value goes out of the manager, through
            // Serialize, and back.
            bool eventsDisabled = Singleton<CombatContextManager>.Instance.EventsDisabled;
            Serialize(ref eventsDisabled, "eventsDisabled", false);
            Singleton<CombatContextManager>.Instance.EventsDisabled = eventsDisabled;

            Serialize(ref lastRegionIndex, "lrfc");
            Serialize(ref lastFightIndex, "lfc");

            //CampaignRegionManager will always have the CurrentData in its struct since it will always have a last compete or an unlocked region
            CampaignRegionManager campaignManager = Singleton<CombatContextManager>.Instance.regionManager[(int)CombatContext.Campaign] as CampaignRegionManager;
            // Must be loaded before the markers below, which index into its region list.
            Serialize(campaignManager, "CampaignRegionManager");
            //need to ensure last fight and last region are set , but only if the current fight is NOT pointing to a valid compete(invalid)
            //we don't want to set last complete to something that's not complete
            if (lastRegionIndex != -1)
            {
                // The stored region index is used one lower as the list position, while the stored
                // fight index is matched against fightRecord.Fight, not list position. With no
                // match the fight marker keeps its previous value.
                Singleton<CombatContextManager>.Instance.LastRegionOfFightCompleted = campaignManager.FullRegionDataList[lastRegionIndex - 1];
                foreach (FightData fightData in Singleton<CombatContextManager>.Instance.LastRegionOfFightCompleted.FightData)
                {
                    if (fightData.fightRecord.Fight == lastFightIndex)
                    {
                        Singleton<CombatContextManager>.Instance.LastFightCompleted = fightData;
                        break;
                    }
                }
            }


            EventRegionManager eventManager = Singleton<CombatContextManager>.Instance.regionManager[(int)CombatContext.Event] as EventRegionManager;
            Serialize(eventManager, "EventRegionManager");

            // The first region is always unlocked; each later one only if the previous is
            // complete. Complete, complete, incomplete, X marks the third as latest unlock and
            // locks X. IsLatestUnlock is only ever set here, and cleared on every other region.
            bool isUnlocked = true;
            int id = 0;
            foreach (RegionData campaignRegion in campaignManager.FullRegionDataList)
            {
                campaignRegion.IsLocked = !isUnlocked;
                campaignRegion.MapIndex = id;

                //if this region is unlocked but not complete
                campaignRegion.IsLatestUnlock = isUnlocked && !campaignRegion.IsComplete;
                isUnlocked = campaignRegion.IsComplete;
                id++;
            }
            id = 0;

            // Event regions get map indices but no lock state.
            foreach (RegionData eventRegion in eventManager.FullRegionDataList)
            {
                eventRegion.MapIndex = id;
                id++;
            }
        }
    }

    #endregion
}
