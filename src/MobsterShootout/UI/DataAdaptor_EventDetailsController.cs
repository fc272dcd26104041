/*
 * Fills an event detail panel from a calendar event and keeps its countdown current. SetData sets
 * the text fields from the event's string references and picks one of three timer states: ended,
 * coming soon or running. It shows the go-to button only while running, swaps in fresh small and
 * large images, and applies the event theme to theme elements under the controller object. Update
 * then advances the state each frame, from coming soon to running and from running to ended, using
 * the ComingSoon and Ended flags that SetData leaves behind.
 */
using System;
using UnityEngine;

namespace MobsterShootout.UI
{
    [System.Serializable]
    public class DataAdaptor_EventDetailsController : DataAdaptorBase
    {
        /// <summary>
        /// Timer state shared by SetData and Update; both false means the event is running. SetData
        /// resets them only when TimerText is assigned.
        /// </summary>
        public bool ComingSoon = false;
        public bool Ended = false;

        public GluiText EventTypeText = null;
        public GluiText TitleText = null;
        public GluiText Text1 = null;
        public GluiText Text2 = null;
        public GluiText TimerText = null;

        public GameObject ImageAnchorSmall = null;
        public GameObject ImageAnchorLarge = null;

        public GameObject NewFlag = null;

        public GluiStandardButtonContainer GoToEventButton = null;

        /// <summary>
        /// The event last passed to SetData; Update reads its TimeUntil and TimeRemaining each
        /// frame and does nothing while it is null.
        /// </summary>
        public CalendarEventSchema CalendarEvent = null;
        /// <summary>
        /// Starting point for both the upward render-queue search and the downward theme element
        /// search in SetData.
        /// </summary>
        [HideInInspector]
        public GameObject ControllerGameObject = null;

        // To save performance (avoid garbage allocation), we process these strings only once
        private static string timeUntilString = string.Empty;
        /// <summary>
        /// These are static, so a single lookup serves every instance; Update formats with them
        /// instead of looking the tags up each frame.
        /// </summary>
        private static string timeLeftString = string.Empty;

        public override void SetData(object data)
        {
            // Anything other than a calendar event is ignored, and the previous display stays as
            // it was.
            if (data == null || !(data is CalendarEventSchema))
            {
                return;
            }

            // Each one is filled the first time it is found empty and then reused.
            if (string.IsNullOrEmpty(timeUntilString))
            {
                timeUntilString = StringUtils.GetStringFromStringTag("Engergy_Start");
            }
            if (string.IsNullOrEmpty(timeLeftString))
            {
                timeLeftString = StringUtils.GetStringFromStringTag("time_left");
            }

            this.CalendarEvent = data as CalendarEventSchema;

            // Each text field is set from its string reference, or cleared when the reference is
            // empty, so a reused panel keeps no text from an earlier event.
            if(this.EventTypeText != null)
            {
                if(!DataBundleRecordKey.IsNullOrEmpty(this.CalendarEvent.TypeText))
                {
                    this.EventTypeText.Text = StringUtils.GetStringFromStringRef(this.CalendarEvent.TypeText);
                }
                else
                {
                    this.EventTypeText.Text = string.Empty;
                }
            }
            if(this.TitleText != null)
            {
                if(!DataBundleRecordKey.IsNullOrEmpty(this.CalendarEvent.Title))
                {
                    this.TitleText.Text = StringUtils.GetStringFromStringRef(this.CalendarEvent.Title);
                }
                else
                {
                    this.TitleText.Text = string.Empty;
                }
            }
            if(this.Text1 != null)
            {
                if(!DataBundleRecordKey.IsNullOrEmpty(this.CalendarEvent.Text1))
                {
                    this.Text1.Text = StringUtils.GetStringFromStringRef(this.CalendarEvent.Text1);
                }
                else
                {
                    this.Text1.Text = string.Empty;
                }
            }
            if(this.Text2 != null)
            {
                if(!DataBundleRecordKey.IsNullOrEmpty(this.CalendarEvent.Text2))
                {
                    this.Text2.Text = StringUtils.GetStringFromStringRef(this.CalendarEvent.Text2);
                }
                else
                {
                    this.Text2.Text = string.Empty;
                }
            }

            if(this.TimerText != null)
            {
                // Both flags are cleared first so that a state left over from an earlier event
                // cannot carry into this one.
                Ended = false;
                ComingSoon = false;
                // An event region outside its time range counts as ended, whatever time the
                // calendar still reports; so does an event that has started and has no time left.
                if ((Singleton<CombatContextManager>.Instance.CurrentRegionContext == CombatContextManager.CombatContext.Event && Singleton<CombatContextManager>.Instance.CurrentRegion != null && !Singleton<CombatContextManager>.Instance.CurrentEventWithinTimeRange)
                    || (CalendarEvent.TimeUntil.TotalSeconds <= 0 && CalendarEvent.TimeRemaining.TotalSeconds <= 0))
                {
                    // With Ended set, Update makes no further changes to the timer or the button
                    // until SetData runs again.
                    Ended = true;
                    TimerText.Text = StringUtils.GetStringFromStringTag("event_end");
                    if (GoToEventButton != null)
                    {
                        GoToEventButton.gameObject.SetActive(false);
                    }
                }
                else if (CalendarEvent.TimeUntil.TotalSeconds > 0)
                {
                    // A positive TimeUntil is shown as coming soon. Update switches to
                    // running once TimeUntil reaches zero.
                    ComingSoon = true;
                    // The coming-soon state uses the short time span format, while the running
                    // state uses the full format.
                    this.TimerText.Text = string.Format(StringUtils.GetStringFromStringTag("Engergy_Start"), UIUtilities.FormatShortTimeSpan(CalendarEvent.TimeUntil));

                    if (GoToEventButton != null)
                    {
                        GoToEventButton.gameObject.SetActive(false);
                    }
                }
                else
                {
                    // Reached when TimeUntil is zero or less and TimeRemaining is positive; for
                    // example, TimeUntil of -60 s and TimeRemaining of 3600 s land here, so the
                    // panel shows time left and the button.
                    this.TimerText.Text = string.Format(StringUtils.GetStringFromStringTag("time_left"), UIUtilities.FormatTimeSpan(CalendarEvent.TimeRemaining));
                    if (GoToEventButton != null)
                    {
                        GoToEventButton.gameObject.SetActive(true);
                    }
                }
            }

            // Checked once for both image anchors; the result decides whether each new image
            // instance gets its own render queue component.
            bool ancestorsHaveRenderQueue = AncestorHasGluiScrollListSetRenderQueue(ControllerGameObject);

            if(this.ImageAnchorSmall != null)
            {
                // Old images are removed first so that repeated SetData calls on a reused panel do
                // not stack instances.
                UIUtilities.DestroyChildren(this.ImageAnchorSmall);
                GameObject imagePrefab = this.CalendarEvent.LoadImagePrefab_Small();
                if(imagePrefab != null)
                {
                    GameObject imageInstance = MonoBehaviour.Instantiate(imagePrefab) as GameObject;
                    // Reparented, then reset to zero position, unit scale and no rotation, so the
                    // image sits at the anchor's origin.
                    imageInstance.transform.parent = this.ImageAnchorSmall.transform;
                    imageInstance.transform.localPosition = Vector3.zero;
                    imageInstance.transform.localScale = Vector3.one;
                    imageInstance.transform.localRotation = Quaternion.identity;

                    //if we are a descendant of a scroll list set, make sure we render in the same queue as that scroll list set
                    if (ancestorsHaveRenderQueue)
                    {
                        imageInstance.AddComponent<GluiScrollListSetRenderQueue>();
                    }
                }
            }

            if(this.ImageAnchorLarge != null)
            {
                UIUtilities.DestroyChildren(this.ImageAnchorLarge);
                GameObject imagePrefab = this.CalendarEvent.LoadImagePrefab_Large();
                if(imagePrefab != null)
                {
                    GameObject imageInstance = MonoBehaviour.Instantiate(imagePrefab) as GameObject;
                    imageInstance.transform.parent = this.ImageAnchorLarge.transform;
                    imageInstance.transform.localPosition = Vector3.zero;
                    imageInstance.transform.localScale = Vector3.one;
                    imageInstance.transform.localRotation = Quaternion.identity;

                    //if we are a descendant of a scroll list set, make sure we render in the same queue as that scroll list set
                    if (ancestorsHaveRenderQueue)
                    {
                        imageInstance.AddComponent<GluiScrollListSetRenderQueue>();
                    }
                }
            }

            if(this.NewFlag != null)
            {
                // The new flag starts hidden; Update shows it when a coming-soon event starts.
                this.NewFlag.SetActive(false);
            }

            // An event without a theme leaves the theme elements as they were.
            DataBundleRecordKey key = this.CalendarEvent.EventTheme;
            if (!DataBundleRecordKey.IsNullOrEmpty(key))
            {
                EventThemeSchema eventTheme = key.InitializeRecord<EventThemeSchema>();
                // GetComponentsInChildren includes the controller object itself and, with no
                // includeInactive argument, returns only active elements.
                EventThemeElement[] themeElements = this.ControllerGameObject.GetComponentsInChildren<EventThemeElement>();
                
                foreach (EventThemeElement curElement in themeElements)
                {
                    if (curElement != null)
                    {
                        curElement.ApplyTheme(eventTheme);
                    }
                }
            }
        }

        //if any ancestor has the GluiScrollListSetRenderQueue component, we should also have it
        // we normally do not have it, since we are instantiated before our parent scroll sets even exist
        private bool AncestorHasGluiScrollListSetRenderQueue(GameObject curObj)
        {
            // Checks curObj itself first, then recurses through each parent until it finds a match
            // or reaches the root; a null start returns false.
            if (curObj == null)
            {
                return false;
            }

            if (null != curObj.GetComponent<GluiScrollListSetRenderQueue>())
            {
                return true;
            }

            if (curObj.transform.parent != null)
            {
                return AncestorHasGluiScrollListSetRenderQueue(curObj.transform.parent.gameObject);
            }

            return false;
        }

        /// <summary>
        /// Each frame the state moves forward. Coming soon becomes running once TimeUntil reaches
        /// zero, which shows the new flag and the button. Running becomes ended once TimeRemaining
        /// reaches zero, which hides the button.
        /// </summary>
        public void Update()
        {
            if(this.TimerText != null && CalendarEvent != null && !Ended)
            {
                if (ComingSoon)
                {
                    if (CalendarEvent.TimeUntil.TotalSeconds <= 0)
                    {
                        ComingSoon = false;

                        if (NewFlag != null)
                        {
                            NewFlag.SetActive(true);
                        }

                        if (GoToEventButton != null)
                        {
                            GoToEventButton.gameObject.SetActive(true);
                        }
                    }
                    // On the frame of the switch, this still writes the coming-soon text; the
                    // time-left text appears from the next frame.
                    this.TimerText.Text = string.Format(timeUntilString, UIUtilities.FormatShortTimeSpan(CalendarEvent.TimeUntil));
                }
                else
                {
                    if (CalendarEvent.TimeRemaining.TotalSeconds <= 0)
                    {
                        TimerText.Text = StringUtils.GetStringFromStringTag("event_end");
                        Ended = true;

                        if (GoToEventButton != null)
                        {
                            GoToEventButton.gameObject.SetActive(false);
                        }

                        // Returns so that the time-left text does not overwrite the end message.
                        return;
                    }

                    this.TimerText.Text = string.Format(timeLeftString, UIUtilities.FormatTimeSpan(CalendarEvent.TimeRemaining));
                }
            }
        }
    }
}
