/*
 * Runs the difficulty picker popup for a calendar event region. OnEnable builds one chase slot for
 * each difficulty tier from the serialized arrays. It then looks for the region's main-branch boss
 * fight, which supplies the background art and the per-tier player levels. Next it spawns the
 * event details prefab and one prize icon for each tier. HandleAction writes the chosen tier index
 * into CombatContextManager, and that tier's SkipChaseList flag decides whether the prize popup or
 * the local events map opens next. Update backs out of the popup when server time reads as
 * DateTime.MinValue or the event leaves its time window.
 */
using UnityEngine;
using System;

namespace MobsterShootout.UI
{
  public class Popup_EventDifficultyController : MonoBehaviour, IGluiActionHandler
  {
    /// <summary>
    /// Per-tier bundle holding the UI objects for one difficulty column, the chase list table
    /// feeding its prize icon, and whether picking that tier bypasses the prize popup.
    /// </summary>
    private class ChaseItem
    {

      public InventoryIconController ItemController;
      public GameObject CashMarker;
      public GameObject CashString;
      public GameObject LootString;
      /// <summary>
      /// Set true when the tier has no chase list or when its first prize is not a CombatItemData;
      /// HandleAction then opens the events map instead of Popup_EventPrizes.
      /// </summary>
      public bool SkipChaseList;
      public DataBundleRecordTable ChaseItemTable;

    }

    /// <summary>
    /// A button's array index is the tier written to CurrentRegionDifficultyTier on release, so the
    /// order must follow the tier order.
    /// </summary>
    public GluiStandardButtonContainer[] DifficultyButtons;
    public Transform EventDetailsAnchor;
    public GluiSprite bossArt;
    public GameObject itemControllerPrefab;
    /// <summary>
    /// Indexed by tier, like CashMarkers, CashStrings and LootStrings; OnEnable and
    /// SpawnEventDetailsPrefab read each array from 0 up to DifficultyCount - 1.
    /// </summary>
    public Transform[] itemControllerLocators;
    public GameObject[] CashMarkers;
    public GameObject[] CashStrings;
    public GameObject[] LootStrings;
    

    private GameObject eventDetailsObject;
    /// <summary>
    /// The main-branch boss fight; its fight record gives the expected player level per tier, and
    /// that level finalizes the prize UIDs.
    /// </summary>
    private FightData lastFight;
    private ChaseItem[] chaseItems;


    void OnEnable()  {
      // Rebuilt on every enable, so no icon or flag from an earlier opening carries over.
      chaseItems = new ChaseItem[CombatContextManager.DifficultyCount];
      for (int i = 0; i < CombatContextManager.DifficultyCount; i++) {
        chaseItems[i] = new ChaseItem();
        chaseItems[i].CashMarker = CashMarkers[i];
        chaseItems[i].CashString = CashStrings[i];
        chaseItems[i].LootString = LootStrings[i];
      }
      RegionData regionData = Singleton<CombatContextManager>.Instance.CurrentRegionData;
      if(regionData != null) {
        // The boss fight search only runs when bossArt is assigned; otherwise lastFight keeps its
        // previous value, and the icon setup in SpawnEventDetailsPrefab is skipped while it is
        // null.
        if(bossArt!=null) {
          lastFight = null;
          // The loop keeps the last match in list order, so when several main-branch boss fights
          // exist the later one wins.
          foreach(FightData fight in regionData.FightData) {
            if(fight.IsMainBranch()) {
              if(fight.IsBossFight) {
                lastFight = fight;
              }
            }
          }
          if(lastFight==null) {
            Debug.LogError("No boss fight found in event: " + regionData.EventSchema.name);
            // Returning here also skips the chase tables, the details prefab, hiding the
            // persistent menus and the show event.
            return;
          }
          Texture2D tex =  AISchema.GetBossBGTexture(lastFight.fightRecord.AI);
          if(tex!=null) {
            bossArt.Texture = tex;
          }
        }
        if(regionData.EventSchema != null)
        {

          // The three schema lists map directly to tiers 0, 1 and 2.
          chaseItems[0].ChaseItemTable = regionData.EventSchema.UIDChaseList1;
          chaseItems[1].ChaseItemTable = regionData.EventSchema.UIDChaseList2;
          chaseItems[2].ChaseItemTable = regionData.EventSchema.UIDChaseList3;
          SpawnEventDetailsPrefab(regionData.EventSchema);
        }
      } 
      // Update repeats this call every frame, so the persistent menus stay hidden while the popup
      // is open.
      UIUtilities.TrySetPersistentMenusActive(false,false);
      SingletonMonoBehaviour<GameEventBroker>.Instance.OnEvent(this, new OnShowEventDifficultyPopupEventData());
    }


    void OnDisable()
    {
      for (int i = 0; i < CombatContextManager.DifficultyCount; i++) {
        // ItemController stays null for tiers where no icon was spawned, for example when the
        // details prefab failed to load.
        if (chaseItems[i].ItemController != null && chaseItems[i].ItemController.gameObject != null) {
          Destroy(chaseItems[i].ItemController.gameObject);
        }
      }
      if (eventDetailsObject != null)
      {
        Destroy(eventDetailsObject);
      }
    }

    /// <summary>
    /// Instantiates the event's details prefab under EventDetailsAnchor and hides its go-to-event
    /// button. It then spawns an icon for each tier and shows either a cash view or a loot view for
    /// that tier.
    /// </summary>
    private void SpawnEventDetailsPrefab(CalendarEventSchema curEvent) {
      GameObject detailsPrefab = curEvent.LoadEventDetailsPrefab();
      if(detailsPrefab==null) {
        Debug.LogWarning(string.Format("EventDetailsPrefab is null for event '{0}'!", curEvent.name));
        return;
      }
      eventDetailsObject = Instantiate(detailsPrefab ) as GameObject;
      eventDetailsObject.transform.parent = EventDetailsAnchor;
      eventDetailsObject.transform.localPosition = Vector3.zero;
      EventDetailsController eventDetails = eventDetailsObject.GetComponent<EventDetailsController>();
      if(eventDetails==null) {
        Debug.LogWarning(string.Format("The EventIconPrefab for event '{0}' does not have an EventDetailsController!", curEvent.name));
        // The prefab is destroyed before the tier loop, so in this case no prize icons are created
        // and the markers keep their scene state.
        Destroy(eventDetailsObject);
        return;
      }
      if (eventDetails.adaptor.GoToEventButton != null)
      {
        eventDetails.adaptor.GoToEventButton.gameObject.SetActive(false);
      }

      for (int j = 0; j < CombatContextManager.DifficultyCount; j++) {
          
        // Without a prefab, ItemController stays null and the check below leaves this tier's
        // markers untouched.
        if (itemControllerPrefab != null)
        {  
          
          GameObject iconGO = Instantiate(itemControllerPrefab) as GameObject;
          chaseItems[j].ItemController = iconGO.GetComponent<InventoryIconController>();
          
          chaseItems[j].ItemController.transform.parent = itemControllerLocators[j];
          chaseItems[j].ItemController.transform.localPosition = Vector3.zero;
          chaseItems[j].ItemController.transform.localScale = Vector3.one;
        }

        // With an empty table the tier shows the cash string and marker and hides the icon;
        // choosing it later opens the map. Otherwise the first UID is finalized at that tier's
        // expected level, and the tier shows the loot string and the item icon.
        if(chaseItems[j].ItemController!=null && lastFight != null) {            
          if (DataBundleRecordTable.IsNullOrEmpty(chaseItems[j].ChaseItemTable)) {            
            chaseItems[j].SkipChaseList = true;
            chaseItems[j].CashString.SetActive(true);
            chaseItems[j].LootString.SetActive(false);
            chaseItems[j].CashMarker.SetActive(true);
            chaseItems[j].ItemController.gameObject.SetActive(false);
          } else {
            int regionLevel = lastFight.fightRecord.GetExpectedPlayerLevel_ForFightTier(j);
            UIDListSchema[] eventUIDs = chaseItems[j].ChaseItemTable.InitializeRecords<UIDListSchema>();
            // Only the first record is displayed. If there are no records or the item can't be
            // created, neither view is set and SkipChaseList stays false.
            if(eventUIDs.Length > 0 ) {
              string finalizedUID = LootManager.FinalizeUid(eventUIDs[0].UID, regionLevel);
              ItemData prizeItem = ItemFactory.Create(new UIDData(finalizedUID));
              if (prizeItem != null)
              {              
                chaseItems[j].ItemController.SetGluiCustomElementData(prizeItem);            
                chaseItems[j].ItemController.UseMaxPowerText(true);
                // Popup_EventPrizesController builds only CombatItemData entries, so any other
                // prize type routes straight to the map.
                chaseItems[j].SkipChaseList = !(prizeItem is CombatItemData);
                chaseItems[j].CashString.SetActive(false);
                chaseItems[j].LootString.SetActive(true);
                chaseItems[j].ItemController.gameObject.SetActive(true);
                chaseItems[j].CashMarker.SetActive(false);
              }              
            }
          }
        }
      }     
      eventDetails.SetGluiCustomElementData(curEvent);
      eventDetails.DisableImageAnchor();
    }
    
    /// <summary>
    /// Every incoming action clears the cached completed-region data, including actions that are
    /// not handled. Cancel clears the region and goes back. A difficulty button counts only while
    /// the event is in its time range; otherwise the loop falls through and the method returns
    /// false.
    /// </summary>
    public bool HandleAction(string action, GameObject sender, object data)
    {
      GluiPersistentDataCache.Instance.Save("CompletedEventRegionData", null);
      if (action == "Difficulty_Cancel") {
        Singleton<CombatContextManager>.Instance.CurrentRegion = null;
        GluiActionSender.SendGluiAction("Menu_Back", this.gameObject, null);
        return true;
      }
      for(int i=0;i<DifficultyButtons.Length;i++) {
        if(action == DifficultyButtons[i].FirstOnReleaseAction && Singleton<CombatContextManager>.Instance.CurrentEventWithinTimeRange) {
          Singleton<CombatContextManager>.Instance.CurrentRegionDifficultyTier = i;
          // The recompute runs after the tier is set, so the region data matches the chosen
          // difficulty before the next screen opens.
          Singleton<CombatContextManager>.Instance.CurrentRegionData.RecomputeRegionData();
          // chaseItems comes from OnEnable, which must have run before any button action arrives.
          if (chaseItems[i].SkipChaseList) {              
            GluiActionSender.SendGluiAction("Menu_LocalEventsMap", null, null);
          } else {
            GluiActionSender.SendGluiAction("Popup_EventPrizes", this.gameObject, null);
          }

          return true;
        }
      }

      return false;
    }

    public void Update()  {            
      // When server time reads as DateTime.MinValue and a region is selected, the region is
      // cleared and the popup goes back; the return skips the rest of this frame.
      if (ServerTime.GetCurrentUTCTime() == DateTime.MinValue) {
        if (Singleton<CombatContextManager>.Instance.CurrentRegion != null) {
          Singleton<CombatContextManager>.Instance.CurrentRegion = null;
          GluiActionSender.SendGluiAction("Menu_Back", this.gameObject, null);
          return;
        }
      }

      if(Singleton<CombatContextManager>.Instance.CurrentRegionContext == CombatContextManager.CombatContext.Event)
      {          
        // For an event whose time window has passed: flag the expiry in the cache, return to the
        // map and broadcast the timer-complete event.
        if (Singleton<CombatContextManager>.Instance.CurrentRegion != null && !Singleton<CombatContextManager>.Instance.CurrentEventWithinTimeRange)
        {
          // The schema is read while CurrentRegion is still set, before it is cleared on the next
          // line.
          CalendarEventSchema expiredEvent = Singleton<CombatContextManager>.Instance.CurrentRegionData.EventSchema;
          Singleton<CombatContextManager>.Instance.CurrentRegion = null;
          GluiPersistentDataCache.Instance.Save("EventNoLongerActive", true);
          GluiActionSender.SendGluiAction("Menu_EnterMap", this.gameObject, null);
          SingletonMonoBehaviour<GameEventBroker>.Instance.OnEvent(this, new OnEventTimerCompleteEventData(expiredEvent));
        }
      }

      UIUtilities.TrySetPersistentMenusActive(false,false);
    }  
  }
}
