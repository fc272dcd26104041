/*
 * Builds the start menu's scroll list, with an optional mystery box followed by calendar event
 * banners, and shows a localized logo when that list is empty. Awake takes the event region's
 * calendar records, sorts them by descending sortPriority and listens for server time validation
 * changes. OnSafeEnable refreshes the list at once, or waits for the loading screen to open if the
 * game is still booting. RefreshEventData recomputes event times, fills the list through
 * PopulateEventScrollList and AddItems, and raises the new-events popup. Update and
 * OnApplicationPause rerun OnSafeEnable when the first save pull flips, a refresh flag is cached
 * or time validation changes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace MobsterShootout.UI
{
	public class Menu_StartController : SafeEnable_Monobehaviour, IGluiActionHandler
	{
		/// <summary>
		/// Filter that AddItems applies to pick which loaded events get a banner in one pass.
		/// </summary>
		private delegate bool CalendarCheckDelegate(CalendarEventSchema c);

		public GluiScrollable EventScrollable;

		public GluiSprite BrandingArt;

		public GameObject EventsNotificationObject;

		public GameObject EventBannerItemControllerPrefab;

		public Vector2 EventPrefabSize;

		public GameObject MysteryBoxPrefab;

		public Vector2 MysteryBoxPrefabSize;

		public Vector2 MysteryBoxOffset;

		public float ItemSpacingY;

		/// <summary>
		/// Flipped after each new pick in GetMysteryBoxToShow, so picks alternate between the most
		/// needed box and a random one, starting with most needed.
		/// </summary>
		private bool showMostNeededMysteryBoxType = true;

		/// <summary>
		/// Last seen value of SaveData.DidFirstPull; Update compares against it so a change in pull
		/// state reruns OnSafeEnable.
		/// </summary>
		private bool saveEverPulled;

		/// <summary>
		/// Scroll index to center on after a refresh, or -1 to reset the scroll position; AddItems
		/// sets it for the last selected event.
		/// </summary>
		private int snapToIndex = -1;

		private MysteryBoxSchema curMysteryBox;

		/// <summary>
		/// Running center position for the next list item; it starts at half the list height and
		/// moves down as items are added.
		/// </summary>
		private Vector2 curItemPos;

		/// <summary>
		/// Set from the server time callback and cleared in Update, which then reruns OnSafeEnable.
		/// </summary>
		private bool timeValidationChanged;

		/// <summary>
		/// Same list object as the event region's CalendarEventRecords, so Awake's sort reorders
		/// that list in place.
		/// </summary>
		private List<CalendarEventSchema> loadedEvents;

		/// <summary>
		/// Reads before the first save pull log a warning and return DateTime.MinValue instead of
		/// the saved value.
		/// </summary>
		private DateTime LastNewEventsCheck
		{
			get
			{
				if (!SaveData.Instance.DidFirstPull)
				{
					UnityEngine.Debug.LogWarning("Trying to read LastNewEventCheck before first save pull!");
					return DateTime.MinValue;
				}
				return SaveData.Instance.LastNewEventsCheck;
			}
			set
			{
				SaveData.Instance.LastNewEventsCheck = value;
			}
		}

		private void Awake()
		{
			EventRegionManager eventRegionManager = Singleton<CombatContextManager>.Instance.regionManager[(int)CombatContextManager.CombatContext.Event] as EventRegionManager;
			this.loadedEvents = eventRegionManager.CalendarEventRecords;
			// y is compared to x, so the sort is descending; e.g. priorities 1, 5, 3 end up
			// ordered 5, 3, 1.
			this.loadedEvents.Sort((CalendarEventSchema x, CalendarEventSchema y) => y.sortPriority.CompareTo(x.sortPriority));
			// OnDestroy removes a delegate built from the same method, which compares equal and so
			// unregisters this one.
			ServerTime.AddOnServerTimeValidationChangedHandler(new ServerTime.OnServerTimeValidationChanged(this.OnServerTimeValidationChanged));
		}

		private void OnDestroy()
		{
			ServerTime.RemoveOnServerTimeValidationChangedHandler(new ServerTime.OnServerTimeValidationChanged(this.OnServerTimeValidationChanged));
		}

		public override void OnSafeEnable()
		{
			base.OnSafeEnable();
			// Reset before refreshing so an index from an earlier list is not reused; clearing
			// curMysteryBox makes GetMysteryBoxToShow pick a new box.
			this.snapToIndex = -1;
			this.curMysteryBox = null;
			UIUtilities.CheckForFinishedUpgradesAndModifiers();
			UIUtilities.TrySetPersistentMenusActive(true, false);
			// While booting, OnDoneBooting fills the list later; snapToIndex is still -1 here, so
			// the scroll position is reset.
			if (SingletonMonoBehaviour<LoadingScreen>.Instance.IsBootingUp)
			{
				SingletonMonoBehaviour<GameEventBroker>.Instance.SubscribeForEvent<LoadingEventData>(new GameEventBroker.GameEventDelegate(this.OnDoneBooting));
			}
			else
			{
				this.RefreshEventData();
			}
			if (this.snapToIndex != -1)
			{
				this.EventScrollable.SnapTo(this.snapToIndex, GluiScrollable.SelectionSnap.Instant_Center);
			}
			else
			{
				this.EventScrollable.ResetPosition();
			}
		}

		protected void OnDisable()
		{
			if (SingletonMonoBehaviour<GameEventBroker>.Exists)
			{
				SingletonMonoBehaviour<GameEventBroker>.Instance.UnsubscribeForEvent<LoadingEventData>(new GameEventBroker.GameEventDelegate(this.OnDoneBooting));
			}
		}

		private void OnDoneBooting(object sender, GameEventData eData)
		{
			LoadingEventData loadingEventData = (LoadingEventData)eData;
			// Only the opening stage of the load animation triggers work; other load statuses are
			// ignored.
			if (loadingEventData.mLoadStatus != LoadingScreen.LoadStatus.LoadAnimationOpening)
			{
				return;
			}
			// With events disabled the menu sends the player on to the map, after clearing the
			// delayed analytics flag and requesting points.
			if (Singleton<CombatContextManager>.Instance.EventsDisabled)
			{
				SingletonSpawningMonoBehaviour<ApplicationUtilities>.Instance.mDelayTapjoyAnalytics = false;
				AAds.Tapjoy.GetPoints();
				GluiActionSender.SendGluiAction("Menu_EnterMap", base.gameObject, null);
				return;
			}
			this.RefreshEventData();
		}

		private void RefreshEventData()
		{
			// During a tutorial nothing is rebuilt, and the list, notification object and branding
			// art keep their earlier state.
			if (SingletonSpawningMonoBehaviour<TutorialManager>.Instance.IsRunningATutorial)
			{
				return;
			}
			foreach (CalendarEventSchema calendarEvent in this.loadedEvents)
			{
				// Recomputed before the list and the new-events check read each event's timing.
				calendarEvent.calculateStartAndEnd();
			}
			bool showingItems = this.PopulateEventScrollList();
			this.CheckForNewEvents();
			// Removes the refresh flag that Update and OnApplicationPause poll, so the same
			// refresh is not repeated next frame.
			SingletonSpawningMonoBehaviour<GluiPersistentDataCache>.Instance.Remove("RefreshStartMenuController");
			if (this.EventsNotificationObject != null)
			{
				this.EventsNotificationObject.SetActive(showingItems);
			}
			if (this.BrandingArt != null)
			{
				// With no items the logo is shown only if a localized texture exists; if none
				// exists the art is left as it was.
				if (!showingItems)
				{
					Texture2D localizedLogoTexture = UIUtilities.GetLocalizedLogoTexture();
					if (localizedLogoTexture)
					{
						this.BrandingArt.Texture = localizedLogoTexture;
						this.BrandingArt.Visible = true;
					}
				}
				else
				{
					this.BrandingArt.Texture = null;
					this.BrandingArt.Visible = false;
				}
			}
		}

		private void CheckForNewEvents()
		{
			// Skipped when local time is unknown (MinValue), an update is running or the save is not
			// pulled yet. In those cases the last-check timestamp is not advanced either.
			if (Singleton<CombatContextManager>.Instance.EventsDisabled || ServerTime.GetCurrentLocalTime() == DateTime.MinValue || GameSpecificUpdateManager.UpdateActive || !SaveData.Instance.DidFirstPull)
			{
				return;
			}
			List<CalendarEventSchema> newEvents = new List<CalendarEventSchema>();
			foreach (CalendarEventSchema calendarEvent in this.loadedEvents)
			{
				// An event counts as new when active and started after the last check; e.g. a last
				// check at 10:00 and a start at 09:00 means it was already seen.
				if (calendarEvent.IsActive && calendarEvent.StartTime > this.LastNewEventsCheck)
				{
					newEvents.Add(calendarEvent);
				}
			}
			if (newEvents.Count > 0)
			{
				// The list is stored under a cache key before the popup action is sent.
				SingletonSpawningMonoBehaviour<GluiPersistentDataCache>.Instance.Save("NewEvents", newEvents);
				GluiActionSender.SendGluiAction("Popup_NewEvents", base.gameObject, null);
			}
			// The timestamp advances and is pushed even when nothing new was found, so events
			// started before now are not reported again.
			this.LastNewEventsCheck = ServerTime.GetCurrentLocalTime();
			SaveData.Instance.Push();
		}

		private void OnServerTimeValidationChanged(bool isTimeTrusted)
		{
			this.timeValidationChanged = true;
		}

		private bool PopulateEventScrollList()
		{
			bool result = false;
			// No list is built while events are disabled or the UTC time is unknown; the method
			// then returns false.
			if (Singleton<CombatContextManager>.Instance.EventsDisabled || ServerTime.GetCurrentUTCTime() == DateTime.MinValue)
			{
				return result;
			}
			if (this.EventScrollable == null)
			{
				UnityEngine.Debug.LogWarning("Menu_StartController EventScrollList is null!", base.gameObject);
				return result;
			}
			this.EventScrollable.Clear();
			// Starts at half the scroll area's height; e.g. a height of 600 gives y = 300.
			this.curItemPos = new Vector2(0f, this.EventScrollable.Size.y / 2f);
			this.EventScrollable.TotalHeight = 0f;
			MysteryBoxSchema mysteryBoxToShow = this.GetMysteryBoxToShow();
			if (mysteryBoxToShow != null)
			{
				GameObject mysteryBoxObject = UnityEngine.Object.Instantiate(this.MysteryBoxPrefab) as GameObject;
				MysteryBoxItemController mysteryBoxController = mysteryBoxObject.GetComponentInChildren<MysteryBoxItemController>();
				// Each item moves down half its height to its center, is placed, then moves down
				// the other half plus spacing; e.g. from 300 with box height 200 and spacing 10,
				// the box centers at 200 and the next item starts at 90.
				this.curItemPos.y -= this.MysteryBoxPrefabSize.y / 2f;
				GluiItemCatalog.Item item = this.EventScrollable.AddObject(mysteryBoxObject, this.curItemPos + this.MysteryBoxOffset);
				this.curItemPos.y -= this.MysteryBoxPrefabSize.y / 2f + this.ItemSpacingY;
				this.EventScrollable.TotalHeight += this.MysteryBoxPrefabSize.y + this.ItemSpacingY;
				item.size = this.MysteryBoxPrefabSize;
				// A missing controller still leaves the box in the list taking space, but result
				// stays false for it.
				if (mysteryBoxController == null)
				{
					UnityEngine.Debug.LogError("The MysteryBoxPrefab does not have a MysteryBoxItemController!", base.gameObject);
				}
				else
				{
					mysteryBoxController.SetGluiCustomElementData(mysteryBoxToShow);
					result = true;
				}
			}
			int counter = 0;
			// Active events come first, then coming-soon events; counter keeps counting across
			// both passes.
			this.AddItems(ref counter, ref result, (CalendarEventSchema c) => c.IsActive);
			this.AddItems(ref counter, ref result, (CalendarEventSchema c) => c.IsComingSoon);
			// One extra spacing is added at the end when anything was shown; e.g. two banners of
			// height 100 with spacing 10 and no box give 230.
			if (result)
			{
				this.EventScrollable.TotalHeight += this.ItemSpacingY;
			}
			return result;
		}

		private void AddItems(ref int counter, ref bool showingItems, Menu_StartController.CalendarCheckDelegate checkDelegate)
		{
			RegionData lastSelectedRegion = Singleton<CombatContextManager>.Instance.regionManager[(int)CombatContextManager.CombatContext.Event].LastSelectedRegion;
			foreach (CalendarEventSchema calendarEvent in this.loadedEvents)
			{
				if (!checkDelegate(calendarEvent))
				{
					continue;
				}
				if (this.EventBannerItemControllerPrefab == null)
				{
					UnityEngine.Debug.LogWarning(string.Format("EventIconPrefab is null for event '{0}'!", calendarEvent.name));
				}
				else
				{
					GameObject bannerObject = UnityEngine.Object.Instantiate(this.EventBannerItemControllerPrefab) as GameObject;
					if (bannerObject == null)
					{
						UnityEngine.Debug.LogWarning("The EventBannerItemControllerPrefab could not be created!");
					}
					else
					{
						this.curItemPos.y -= this.EventPrefabSize.y / 2f;
						this.EventScrollable.AddObject(bannerObject, this.curItemPos);
						this.curItemPos.y -= this.EventPrefabSize.y / 2f + this.ItemSpacingY;
						this.EventScrollable.TotalHeight += this.EventPrefabSize.y + this.ItemSpacingY;
						EventDetailsController eventDetailsController = null;
						EventDetailsController[] detailsControllers = bannerObject.GetComponentsInChildren<EventDetailsController>(true);
						// Only a prefab with exactly one EventDetailsController is used; zero or
						// several log a warning, though the banner stays in the list.
						if (detailsControllers.Length == 1)
						{
							eventDetailsController = detailsControllers[0];
						}
						if (eventDetailsController == null)
						{
							UnityEngine.Debug.LogWarning(string.Format("The EventIconPrefab for event '{0}' does not have an EventDetailsController!", calendarEvent.name));
						}
						else
						{
							// Only even positions set the flag, to true; odd positions leave the
							// event's earlier UseLeftArtIcon value.
							if (counter % 2 == 0)
							{
								calendarEvent.UseLeftArtIcon = (counter % 2 == 0);
							}
							if (lastSelectedRegion != null && lastSelectedRegion.EventSchema != null && lastSelectedRegion.EventSchema.name == calendarEvent.name)
							{
								// If more than one banner matches the last selected region's event
								// name, the later one wins.
								this.snapToIndex = counter + 1;
							}
							eventDetailsController.SetGluiCustomElementData(calendarEvent);
							showingItems = true;
							// Only banners that got a details controller are counted, so failed
							// ones do not shift the even/odd alternation or the snap index.
							counter++;
						}
					}
				}
			}
		}

		private void OnApplicationQuit()
		{
			// Passing true does nothing in OnApplicationPause, since only a resume checks the
			// refresh flag.
			this.OnApplicationPause(true);
		}

		private void OnApplicationPause(bool pause)
		{
			// On resume, a pending refresh flag in the cache triggers a full re-enable.
			if (!pause && SingletonSpawningMonoBehaviour<GluiPersistentDataCache>.Instance.GetData("RefreshStartMenuController") != null)
			{
				this.OnSafeEnable();
			}
		}

		private void Update()
		{
			// Any of three triggers reruns OnSafeEnable: the first-pull state changed since the
			// last frame, the refresh flag is cached, or time validation changed.
			if (SaveData.Instance.DidFirstPull != this.saveEverPulled || SingletonSpawningMonoBehaviour<GluiPersistentDataCache>.Instance.GetData("RefreshStartMenuController") != null || this.timeValidationChanged)
			{
				if (this.timeValidationChanged)
				{
					this.timeValidationChanged = false;
				}
				this.OnSafeEnable();
			}
			// Stored after the check, so a change in pull state triggers only one rerun.
			this.saveEverPulled = SaveData.Instance.DidFirstPull;
		}

		private MysteryBoxSchema GetMysteryBoxToShow()
		{
			if (SingletonSpawningMonoBehaviour<TutorialManager>.Exists && SingletonSpawningMonoBehaviour<TutorialManager>.Instance.IsRunningATutorial)
			{
				return null;
			}
			// A box is kept across refreshes until it has been opened or OnSafeEnable clears it.
			if (this.curMysteryBox == null || this.curMysteryBox.HasBeenOpened)
			{
				if (this.showMostNeededMysteryBoxType)
				{
					this.curMysteryBox = MysteryBoxSchema.GetMostNeededAvailableBox();
				}
				else
				{
					this.curMysteryBox = MysteryBoxSchema.GetRandomAvailableBox();
				}
				// Flipped on every new pick, even when the getter returned null.
				this.showMostNeededMysteryBoxType = !this.showMostNeededMysteryBoxType;
			}
			return this.curMysteryBox;
		}

		public bool HandleAction(string action, GameObject sender, object data)
		{
			// Rebuilds the list so GetMysteryBoxToShow can replace a box that has been opened;
			// false is returned for every action.
			if (action == "MysteryBoxOpened")
			{
				this.RefreshEventData();
			}
			return false;
		}
	}
}
