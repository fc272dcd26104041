/*
 * Handles named global UI actions: pausing and unpausing a shootout, opening the more-games
 * screen, and opening free credits or an ad popup. It returns true when it consumes an action and
 * false for Bank_IAP and unknown names, so the caller sees those as unhandled.
 */
using UnityEngine;

public class GlobalActions : GluiGlobalActionHandler
{
    public override bool HandleGlobalAction(string action, GameObject sender, object data)
    {
        switch (action)
        {
            case "PAUSE_GAME":
                // Pauses only while a shootout manager exists and the shootout menu is showing its
                // pause button, but the action counts as handled either way.
                if (SingletonMonoBehaviour<ShootoutManager>.Exists && (SingletonMonoBehaviour<MobsterShootout.UI.Menu_ShootoutController>.Exists && SingletonMonoBehaviour<MobsterShootout.UI.Menu_ShootoutController>.Instance.ShowPauseButton))
                {
                    SingletonMonoBehaviour<ShootoutManager>.Instance.PauseGame(true);
                }
                return true;

            case "UNPAUSE_GAME":
                if (SingletonMonoBehaviour<ShootoutManager>.Exists)
                {
                    SingletonMonoBehaviour<ShootoutManager>.Instance.PauseGame(false);
                }
                return true;

            case "Menu_MoreGames":
                Singleton<GSPlayHavenManager>.Instance.InvokeEvent(PlayHavenPlacements.OnMoreGames, true, true);
                return true;

            case "Menu_OpenTapjoy":
                if (SingletonSpawningMonoBehaviour<InternetReachability>.Instance.InternetReachable)
                {
                    // On low quality, or when IsV4VCAvailable is false, this goes straight to the
                    // free-credits launcher; otherwise it sends the popup action instead.
                    if ((PortableQualitySettings.GetQuality() == EPortableQualitySetting.Low) || !AdColony.IsV4VCAvailable())
                    {
                        Zenmetor.Plugins.AAds.Advertising.LaunchGetFreeCredits();
                    }
                    else
                    {
                        GluiActionSender.SendGluiAction("Popup_AdColony", base.gameObject, null);
                    }
                }
                return true;

            case "Bank_IAP":
                return false;
        }
        return false;
    }
}
