/*
 * Lists the chase prizes for the event difficulty tier already stored in CombatContextManager.
 * OnEnable hides both persistent menus and finds the region's last main-branch boss fight.
 * GetPrizes then picks the chase list for the current tier and finalizes each UID at that tier's
 * expected player level, and PopulatePrizeScrollList fills the scroll list with one icon per
 * prize. The popup handles no actions itself, and Update returns to the map when server time reads
 * as DateTime.MinValue.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace MobsterShootout.UI
{
  public class Popup_EventPrizesController : MonoBehaviour, IGluiActionHandler
  {
    public GluiScrollList PrizeScrollList;
    public GameObject ScrollItemPrefab;

    /// <summary>
    /// Found in OnEnable; GetPrizes reads its fight record for the level, so OnEnable must run
    /// first.
    /// </summary>
    private FightData lastFight;

    void OnEnable()  {
      GluiActionSender.SendGluiAction("BottomPersistentMenu_Inactive", this.gameObject, null);
      GluiActionSender.SendGluiAction("TopPersistentMenu_Inactive", this.gameObject, null);
      
      RegionData regionData = Singleton<CombatContextManager>.Instance.CurrentRegionData;
      if (regionData != null) {
        // Same search as in the difficulty popup: the last main-branch boss fight in list order is
        // kept.
        lastFight = null;
        foreach (FightData fight in regionData.FightData) {
          if (fight.IsMainBranch()) {
            if (fight.IsBossFight) {
              lastFight = fight;
            }
          }
        }
      }

      // Runs even when regionData is null; GetPrizes then returns an empty list, and the populate
      // step only logs a warning.
      PopulatePrizeScrollList(GetPrizes());
      SingletonMonoBehaviour<GameEventBroker>.Instance.OnEvent(this, new OnShowPopupEventPrizesEventData());
    }
    
    public bool HandleAction(string action, GameObject sender, object data)
    {
      // Returns false for every action, so buttons inside this popup are not consumed here.
      return false;
    }

    /// <summary>
    /// Builds the prize list for the current tier and returns an empty list when there is no event
    /// or no chase list.
    /// </summary>
    private List<CombatItemData> GetPrizes() {
      List<CombatItemData> result = new List<CombatItemData>();

      RegionData regionData = Singleton<CombatContextManager>.Instance.CurrentRegionData;
      CalendarEventSchema curEvent = null;
      if(regionData!=null && regionData.EventSchema != null) {
        curEvent = regionData.EventSchema;
      }
      if(curEvent == null) {
        return result;
      }
      UIDListSchema[] chaseList = null;
      // The level stays 0 only when no list was read, and in that case the method returns before
      // the level is used.
      int level =0;
      // Each tier value reads its own list and level. A value matching none of the three cases
      // logs a warning and uses list 1 at the Standard level.
      switch(Singleton<CombatContextManager>.Instance.CurrentRegionDifficultyTier) {
        case (int)CombatContextType.Standard:
          if(!DataBundleRecordTable.IsNullOrEmpty(curEvent.UIDChaseList1)) {
            level = lastFight.fightRecord.GetExpectedPlayerLevel_ForFightTier((int)CombatContextType.Standard);
            chaseList = curEvent.UIDChaseList1.InitializeRecords<UIDListSchema>();
          }
          break;
        case (int)CombatContextType.Veteran:
          if(!DataBundleRecordTable.IsNullOrEmpty(curEvent.UIDChaseList2)) {
            level = lastFight.fightRecord.GetExpectedPlayerLevel_ForFightTier((int)CombatContextType.Veteran);
            chaseList = curEvent.UIDChaseList2.InitializeRecords<UIDListSchema>();
          }
          break;
        case (int)CombatContextType.Elite:
          if(!DataBundleRecordTable.IsNullOrEmpty(curEvent.UIDChaseList3)) {
            level = lastFight.fightRecord.GetExpectedPlayerLevel_ForFightTier((int)CombatContextType.Elite);
            chaseList = curEvent.UIDChaseList3.InitializeRecords<UIDListSchema>();
          }
          break;
        default:
          Debug.LogWarning("Invalid difficulty found in Popup_EventPrizesController GetPrizes() defaulting to chase list 1",this.gameObject);
          if(!DataBundleRecordTable.IsNullOrEmpty(curEvent.UIDChaseList1)) {
            level = lastFight.fightRecord.GetExpectedPlayerLevel_ForFightTier((int)CombatContextType.Standard);
            chaseList = curEvent.UIDChaseList1.InitializeRecords<UIDListSchema>();
          }
          break;
      }
      // Covers both a missing table and a table with no records.
      if (chaseList == null || chaseList.Length <= 0)  {
        Debug.LogWarning("Popup_EventPrizesController no prizes found in event: " + curEvent.name,this.gameObject);
        return result;
      }

      foreach(UIDListSchema chaseItem in chaseList) {
        string finalizedUID = LootManager.FinalizeUid(chaseItem.UID, level);
        CombatItemData chaseCombatItem = CombatItemData.Create(new UIDData(finalizedUID));
        // UIDs for which Create returns null are dropped, so the result can be shorter than the
        // chase list.
        if(chaseCombatItem!=null) {
          result.Add(chaseCombatItem);
        }
      }

      return result;
    }

    /// <summary>
    /// Checks the inputs first, then clears the list and adds one instantiated entry per prize, so
    /// repeated calls don't stack entries.
    /// </summary>
    private void PopulatePrizeScrollList(List<CombatItemData> prizes)  {
      
      if (prizes == null || prizes.Count <= 0)
      {
        Debug.LogWarning("Popup_EventPrizesController no prizes to show",this.gameObject);
        return;
      }
      if (PrizeScrollList == null)
      {
        Debug.LogWarning("Popup_EventPrizesController PrizeScrollList is null!",this.gameObject);
        return;
      }
      if (ScrollItemPrefab == null)
      {
        Debug.LogWarning("Popup_EventPrizesController ScrollItemPrefab is null!",this.gameObject);
        return;
      }

      // Clear the current scroll list
      PrizeScrollList.Clear();      
      
      foreach (CombatItemData item in prizes)
      {
        GameObject prizeObject = Instantiate(ScrollItemPrefab) as GameObject;
        // The entry is added before its icon is configured; if it has no InventoryIconController,
        // only a warning is logged and a blank entry stays in the list.
        this.PrizeScrollList.AddObject(prizeObject);
            
        InventoryIconController iconController = prizeObject.GetComponentInChildren<InventoryIconController>();
        if (iconController == null)
        {
          Debug.LogWarning(string.Format("The ScrollItemPrefab in Popup_EventPrizesController does not have an InventoryIconController!"));
        }
        else
        {        
          // Large icons are used at every quality setting except Low.
          iconController.adaptor.UseLargeIcon = !PortableQualitySettings.GetQuality().Equals(EPortableQualitySetting.Low);
          iconController.SetGluiCustomElementData(item);          
          iconController.EnableButton(true);
          iconController.UseMaxPowerText(true);
        }
      }     
    }

    /// <summary>
    /// Unlike the difficulty popup, this sends Menu_EnterMap instead of Menu_Back and does not
    /// check the event time window.
    /// </summary>
    public void Update()  {      
      if (ServerTime.GetCurrentUTCTime() == DateTime.MinValue) {
        if (Singleton<CombatContextManager>.Instance.CurrentRegion != null) {
          Singleton<CombatContextManager>.Instance.CurrentRegion = null;
          GluiActionSender.SendGluiAction("Menu_EnterMap", this.gameObject, null);
        }
      }
    }
  }

}
