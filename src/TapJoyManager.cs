using UnityEngine;

public class TapJoyManager : MonoBehaviour
{
    //used to determine whether or not the tapjoy store is open or closed
    //so we can give money after they are done
    public bool mbWasOpen;

    public static void InvokeGetFreeCredits()
    {
        // In the editor this call does nothing.
        if (!Application.isEditor)
        {
            Zenmetor.Plugins.AAds.Advertising.LaunchGetFreeCredits();
        }
    }

    // Use this for initialization
    void Start ()
    {
        mbWasOpen = false;
    }
	
    // Update is called once per frame
    void Update ()
    {
        // Polled each frame; only an open-to-closed change fires OnTapJoyClosed, once per close.
        bool bIsOpen = AAds.Tapjoy.isOfferWallOpen;

        //if it is closed and it was opened in the last frame, we just closed it.
        if (!bIsOpen && mbWasOpen)
        {
            //they closed the store, celebrate!
            Singleton<GSPlayHavenManager>.Instance.InvokeEvent(PlayHavenPlacements.OnTapJoyClosed);

        }

        mbWasOpen = bIsOpen;
	}
}
