using UnityEngine;

namespace MobsterShootout.UI
{
  /// <summary>
  /// Region Adaptor that handles which level to display, as well as the map data of individual fights/levels.
  /// </summary>
  public class RegionIconItem : GluiElement_DataAdaptor<DataAdaptor_RegionIconItem>, IGluiActionHandler
  {
    #region Consts
    public const string StartingFightIndex = "RegionStartingFight";
    #endregion

    #region Overrides
    /// <summary>
    /// Map icons and the boss texture are cleared every time this region icon is disabled.
    /// </summary>
    public override void OnDisable()
    {
      adaptor.ResetMapIcons();

      base.OnDisable();
    }
    #endregion

    #region IGluiActionHandler Implementation
    public bool HandleAction(string action, GameObject sender, object data )
    {
      // Handled only for the bound item's own release action, and only when its fight has a map
      // index.
      if( action == adaptor.ItemButton.FirstOnReleaseAction && adaptor.CombatContextIndex.HasValue )
      {
        // Set cur combat source to clear out any previous data
        SingletonMonoBehaviour<GameEventBroker>.Instance.OnEvent(this, new OnSelectMapIconEventData(adaptor.node));

        // Initialize the combat source for the requested fights
        Singleton<CombatContextManager>.Instance.CurrentRegion = adaptor.CombatContextIndex.Value;
      
        // Campaign regions open the local fights map. Other contexts open the difficulty popup
        // only while their event is active, yet the action is reported as handled either way.
        bool isCampaign = (Singleton<CombatContextManager>.Instance.CurrentRegionContext == CombatContextManager.CombatContext.Campaign);

        if (isCampaign)
        {
          GluiActionSender.SendGluiAction("Menu_LocalFightsMap", sender, null);
        }
        else if (Singleton<CombatContextManager>.Instance.CurrentRegionData.EventSchema.IsActive)
        {
          GluiActionSender.SendGluiAction("Popup_EventDifficulty", sender, null);
        }
        else
        {
          // As on the event banners, an inactive event's region is not left selected.
          Singleton<CombatContextManager>.Instance.CurrentRegion = null;
        }

        return true;
      }

      return false;
    }
    #endregion

    /// <summary>
    /// Forwards the per-frame Update to the adaptor.
    /// </summary>
    public void Update()
    {
      adaptor.Update();
    }

  } 
}
