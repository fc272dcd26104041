/*
 * Binds a campaign node to one region icon on the map. SetData accepts only a CampaignNode whose
 * ContextData is a RegionData. Initialize then enables the normal root, takes its button and
 * markers, and hands the node to the MapIcons beneath it. ProcessLocationData shows one of three
 * markers, rotates and fills the region photo, and writes the labels. Campaign context shows name,
 * index and percent, while any other context shows the event title and time left, which Update
 * rewrites; ResetMapIcons clears the icons and the photo texture.
 */
using UnityEngine;
using System;

namespace MobsterShootout.UI
{
    [Serializable]
    public class DataAdaptor_RegionIconItem : DataAdaptorBase
    {
        /// <summary>
        /// Possible values for the DebugState field.
        /// </summary>
        public enum ForceState
        {
            None,
            Complete,
            Locked,
            Available
        }

        #region Constants
        /// <summary>
        /// Paths are relative to the chosen marker's transform; complete and available share one
        /// path, while the locked one sits two levels deeper.
        /// </summary>
        private const string completePhotoParentPath = "marker/photo_Parent";
        private const string lockedPhotoParentPath = "markerLocked/marker/photo_Parent";
        private const string availablePhotoParentPath = "marker/photo_Parent";
        private const string photoArtObjectName = "sprite_photoArt";
        #endregion

        /// <summary>
        /// Filled by Initialize from the component on NormalRegionRootObject, so it stays null
        /// until SetData succeeds.
        /// </summary>
        [HideInInspector] public GluiStandardButtonContainer ItemButton = null;

        /// <summary>
        /// Initialize activates this root, and every MapIcon search runs under it, so it must be
        /// assigned before SetData, RefreshMapIcons or ResetMapIcons.
        /// </summary>
        public GameObject NormalRegionRootObject = null;
        public GameObject Normal_CompleteMarker = null;
        public GameObject Normal_AvailableMarker = null;
        public GameObject Normal_LockedMarker = null;

        /// <summary>
        /// Null entries are skipped, but each array is looped over directly, so every array must be
        /// assigned, even if empty.
        /// </summary>
        public GluiText[] regionText1 = null;
        public GluiText[] regionText2 = null;
        public GluiText[] progressText = null;
        public GameObject[] TextHook = null;

        public ForceState DebugState = ForceState.None;

        #region Member Variables
        protected CampaignNode campaignNode = null;
        protected RegionData regionData = null;

        /// <summary>
        /// Set by Initialize from the Normal_ markers; ProcessLocationData turns exactly one of the
        /// three on.
        /// </summary>
        protected GameObject CompleteMarker = null;
        protected GameObject AvailableMarker = null;
        protected GameObject NewestUnlockedMarker = null;
        protected GameObject LockedMarker = null;

        /// <summary>
        /// Kept so ResetMapIcons can clear its texture; it is only reassigned when a photo parent
        /// is found.
        /// </summary>
        private GluiSprite photoSprite = null;
        #endregion

        #region Support functions
        public CampaignNode node { get; protected set; }
        /// <summary>
        /// Invalid data only logs a warning and returns, leaving earlier state in place; a node
        /// without a RegionData still replaces node but skips all setup.
        /// </summary>
        public override void SetData(object data)
        {
            if (data == null || !(data is CampaignNode))
            {
                Debug.LogWarning("DataAdaptor_RegionIconItem.SetData called with invalid CampaignNode.");
                return;
            }

            node = campaignNode = data as CampaignNode;
            regionData = campaignNode.ContextData as RegionData;

            if (regionData == null)
                return;

            // Initialize must run first, because ProcessLocationData reads ItemButton and the
            // marker fields it assigns.
            Initialize();
            ProcessLocationData();
        }

        private void Initialize()
        {
            NormalRegionRootObject.SetActive(true);
            ItemButton = NormalRegionRootObject.GetComponent<GluiStandardButtonContainer>();
            CompleteMarker = Normal_CompleteMarker;
            AvailableMarker = Normal_AvailableMarker;
            LockedMarker = Normal_LockedMarker;

            RefreshMapIcons();
        }

        public void RefreshMapIcons()
        {
            // Passing true includes inactive children, so icons under hidden markers are
            // initialized too.
            MapIcon[] icons = NormalRegionRootObject.GetComponentsInChildren<MapIcon>(true);

            if (icons == null)
                return;

            foreach (MapIcon thisIcon in icons)
            {
                thisIcon.Initialize(node);
            }
        }

        public void ResetMapIcons()
        {
            // Returns early once ApplicationUtilities reports shutdown, so nothing is touched
            // after that.
            if (ApplicationUtilities.HasShutdown == true)
                return;

            MapIcon[] icons = NormalRegionRootObject.GetComponentsInChildren<MapIcon>(true);

            if (icons == null)
                return;

            foreach (MapIcon thisIcon in icons)
            {
                thisIcon.ResetData();
            }

            if(photoSprite != null)
                photoSprite.Texture = null;
        }

        /// <summary>
        /// Reads regionData directly, so this property throws if SetData never stored a RegionData.
        /// </summary>
        public int? CombatContextIndex { get { return regionData.MapIndex; } }

        private void ProcessLocationData()
        {
            bool isLocked = regionData.IsLocked;
            bool isComplete = regionData.IsComplete;

            Transform photoParent = null;
            // Complete is tested first, so a region flagged both complete and locked shows the
            // complete marker with an unlocked button.
            if (isComplete == true)
            {
                ItemButton.Locked = false;

                CompleteMarker.SetActive(true);
                AvailableMarker.SetActive(false);
                LockedMarker.SetActive(false);

                photoParent = CompleteMarker.transform.FindChild(completePhotoParentPath);
            }
            else if (isLocked == true)
            {
                ItemButton.Locked = true;

                CompleteMarker.SetActive(false);
                AvailableMarker.SetActive(false);
                LockedMarker.SetActive(true);

                photoParent = LockedMarker.transform.FindChild(lockedPhotoParentPath);
            }
            else
            {
                ItemButton.Locked = false;

                CompleteMarker.SetActive(false);
                AvailableMarker.SetActive(true);
                LockedMarker.SetActive(false);

                photoParent = AvailableMarker.transform.FindChild(availablePhotoParentPath);
            }

            if(photoParent != null)
            {
                // The photo parent is expected to hold a child named by photoArtObjectName; the
                // sprite comes from that child.
                photoSprite = photoParent.transform.FindChild(photoArtObjectName).GetComponent<GluiSprite>();
                // Resetting to identity first keeps repeated calls from stacking rotations; an
                // iconRotation of 30 always ends at 30 degrees about the z axis. This RotateAround
                // overload takes radians, hence the Deg2Rad conversion.
                photoParent.localRotation = Quaternion.identity;
                photoParent.RotateAround(Vector3.forward, campaignNode.iconRotation * Mathf.Deg2Rad);
            }

            if (photoSprite != null)
            {
                // Reads the Image field of the region's load-screen record; an empty path, an
                // uncached resource or a non-texture resource leaves the current texture
                // unchanged.
                string region_loadscreen_path = DataBundleRuntime.Instance.GetValue<string>(typeof(LoadScreenSchema), regionData.regionRecord.LoadScreenRecord.Table, regionData.regionRecord.LoadScreenRecord.Key, "Image");
                if(!string.IsNullOrEmpty(region_loadscreen_path))
                {
                    SharedResourceLoader.SharedResource thisResource = ResourceCache.GetCachedResource(region_loadscreen_path);
                    if(thisResource != null)
                    {
                        Texture2D loadScreenTexture = ResourceCache.GetCachedResource(region_loadscreen_path).Resource as Texture2D;
                        if(loadScreenTexture != null)
                            photoSprite.Texture = loadScreenTexture;
                    }
                }
            }

            // Only Campaign context gets campaign text; every other context uses the event layout.
            if (Singleton<CombatContextManager>.Instance.CurrentRegionContext == CombatContextManager.CombatContext.Campaign)
                SetCampaignRegionText();
            else
                SetEventRegionText();

            // The debug label appears only when the cheat flag is nonzero and a button exists to
            // hang it on.
            if(CombatContextManager.CHEAT_DEBUG_FIGHTS != 0 && ItemButton != null)
            {
                SetDebugText();
            }
        }

        private void SetCampaignRegionText()
        {
            foreach(GluiText thisText in this.regionText1)
            {
                if(thisText != null)
                {
                    thisText.Text = this.regionData.GetName();
                }
            }

            foreach (GluiText thisText in this.regionText2)
            {
                if (thisText != null)
                {
                    // The localized pattern receives the region index as a string.
                    string regionNumberFormat = StringUtils.GetStringFromStringTag("Event_Region");
                    thisText.Text = string.Format(regionNumberFormat, regionData.GetIndex().ToString());
                }
            }

            foreach(GluiText thisText in this.progressText)
            {
                if(thisText != null)
                {
                    string percentFormat = StringUtils.GetStringFromStringTag("Event_percent");
                    // Percentage is floored before formatting, so 87.9 shows as 87.
                    thisText.Text = string.Format(percentFormat, Mathf.FloorToInt(regionData.percentageComplete).ToString());
                }
            }

            foreach(GameObject thisObject in this.TextHook)
            {
                if(thisObject != null)
                {
                    // Flips the sign of x scale so that even indexes end with a negative scale and
                    // odd ones with a positive scale. Index 2 at scale 1 becomes -1, and index 3
                    // at scale -1 becomes 1. Scales already correct are left alone, so repeated
                    // calls stay stable, and a zero x scale is never changed.
                    bool isEven = (regionData.GetIndex() % 2) == 0;
                    if((isEven == true && thisObject.transform.localScale.x > 0) ||
                       (isEven == false && thisObject.transform.localScale.x < 0))
                    {
                        Vector3 thisScale = thisObject.transform.localScale;
                        thisScale.x = thisScale.x * -1;
                        thisObject.transform.localScale = thisScale;
                    }
                }
            }
        }

        private void SetEventRegionText()
        {
            // In event mode the title goes into regionText2 and regionText1 is blanked.
            foreach(GluiText thisText in this.regionText2)
            {
                if(thisText != null)
                {
                    thisText.Text = StringUtils.GetStringFromStringRef(regionData.EventSchema.Title);
                }
            }

            foreach(GluiText thisText in this.regionText1)
            {
                if(thisText != null)
                {
                    thisText.Text = string.Empty;
                }
            }

            foreach(GluiText thisText in this.progressText)
            {
                if(thisText != null)
                {
                    // Sets the initial time-left text; Update keeps it current afterwards.
                    thisText.Text = string.Format(StringUtils.GetStringFromStringTag("time_left"), UIUtilities.FormatTimeSpan(regionData.EventSchema.TimeRemaining));
                }
            }
        }

        private void SetDebugText()
        {
            string DEBUG_NAME = "DEBUG_REGION_TEXT";
            // Reuses a child with this name if one exists, so repeated calls do not pile up
            // labels.
            Transform debugHook = ItemButton.transform.FindChild(DEBUG_NAME);

            if(debugHook == null)
            {
                GameObject textHook = new GameObject(DEBUG_NAME);
                textHook.AddComponent<GluiText>();
                textHook.transform.parent = ItemButton.transform;
                textHook.transform.localPosition = new Vector3(-25, -75f, -75);
                textHook.transform.localScale = Vector3.one;

                debugHook = textHook.transform;
            }

            // Covers an existing child that lacks a GluiText component.
            GluiText debugText = debugHook.gameObject.GetComponent<GluiText>();
            if(debugText == null)
            {
                debugText = debugHook.gameObject.AddComponent<GluiText>();
            }

            string name = string.Empty;
            if (Singleton<CombatContextManager>.Instance.CurrentRegionContext == CombatContextManager.CombatContext.Event)
                name = regionData.EventSchema.name;

            // Falls back to the region record key with the campaign prefix removed; for example,
            // Standard_Campaign03 becomes 03.
            if(string.IsNullOrEmpty(name))
            {
                name = regionData.regionRecord.Name.Key;
                name = name.Replace("Standard_Campaign", string.Empty);
            }

            debugText.Text = name;
            // Localization is turned off so the raw key text is shown as is.
            debugText.Localize = false;
            debugText.Shrink = true;
            debugText.Size = new Vector2(150, 100);
        }
        #endregion

        #region Timer Code
        /// <summary>
        /// Outside event context nothing happens. The null checks allow calls before SetData or for
        /// regions without an event schema.
        /// </summary>
        public void Update()
        {
            if (Singleton<CombatContextManager>.Instance.CurrentRegionContext == CombatContextManager.CombatContext.Event)
            {
                foreach (GluiText thisText in this.progressText)
                {
                    if (thisText != null && regionData != null && regionData.EventSchema != null)
                    {
                        thisText.Text = string.Format(StringUtils.GetStringFromStringTag("time_left"), UIUtilities.FormatTimeSpan(regionData.EventSchema.TimeRemaining));
                    }
                }
            }
        }
        #endregion
    }
}
