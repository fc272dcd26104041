/*
 * List item for a fight location. When its button is released, it raises a map icon selection
 * event and asks the combat context manager to select the location. If a result comes back, it
 * shows that result in a popup and clears the current fight. Disabling it resets the adaptor's map
 * icons before the base disable runs.
 */
using UnityEngine;

namespace MobsterShootout.UI
{
    public class LocalFightIconItem : GluiElement_DataAdaptor<DataAdaptor_LocalFightIconItem>, IGluiActionHandler
    {
        public override void OnDisable()
        {
            adaptor.ResetMapIcons();
            base.OnDisable();
        }

        public bool HandleAction(string action, GameObject sender, object data)
        {
            if (action == base.adaptor.ItemButton.FirstOnReleaseAction)
            {
                // Items without a context index do nothing and report the action as unhandled.
                if (this.adaptor.CombatContextIndex.HasValue)
                {
                    // enables/disables elements for certain map icons
                    SingletonMonoBehaviour<GameEventBroker>.Instance.OnEvent(this, new OnSelectMapIconEventData(this.adaptor.node));

                    CombatContextManager.SelectLocationResult selectLocationResult = Singleton<CombatContextManager>.Instance.SelectLocation(this.adaptor.CombatContextIndex.Value);
                    if(selectLocationResult != null)
                    {
                        // present info about our operation to the player
                        Popup.Show(selectLocationResult.Header, selectLocationResult.Message, selectLocationResult.ButtonOptions, selectLocationResult.action);

                        // clear our current fight
                        Singleton<CombatContextManager>.Instance.CurrentFight = null;
                        return true;
                    }

                    // No result means nothing was shown, so the action is reported as unhandled.
                    return false;
                }
            }
            return false;
        }  
    }
}
