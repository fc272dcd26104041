/*
 * Binds an event banner to a CampaignNode or a CalendarEventSchema and resolves the event from
 * either. It shows the event on the left or right banner and hides the fight-map part. It then
 * applies the event's theme to the EventThemeElements under the controller. Update keeps the
 * button usable only while the event is active, unless UpdateButton is turned off.
 */
using System;
using UnityEngine;

namespace MobsterShootout.UI
{
	[Serializable]
	public class DataAdaptor_EventBannerItemController : DataAdaptorBase
	{
		public EventDetailsController leftEventBanner;
		public EventDetailsController rightEventBanner;

		public GluiStandardButtonContainer ItemButton;
		public GameObject DisableForFightMapBanner;

		private CampaignNode mapNode;
		private RegionData regionData = null;
		private CalendarEventSchema calendarEvent = null;

		[HideInInspector]
		public GameObject ControllerGameObject;

		/// <summary>
		/// Null unless bound to a node with region data; EventBannerItemController uses this to
		/// choose between the region path and the calendar-event path.
		/// </summary>
		public int? CombatContextIndex
		{
			get{
				if (this.regionData != null)
				{
					return this.regionData.MapIndex;
				}

				return null;
			}
		}

		public CampaignNode MapNode
		{
			get
			{
				return this.mapNode;
			}
		}

		public CalendarEventSchema CalendarEvent
		{
			get
			{
				return this.calendarEvent;
			}
		}

		public bool UpdateButton
		{
			get;
			set;
		}

		public override void SetData(object data)
		{
			// Any other data is ignored and the earlier binding stays.
			if(data == null || (!(data is CalendarEventSchema) && !(data is CampaignNode)))
			{
				return;
			}
			this.ItemButton.Usable = true;
			this.UpdateButton = true;

			// Reset so that a node without region data or event leaves it null and returns before
			// the banners are touched.
			this.calendarEvent = null;

			if(data is CampaignNode)
			{
				this.mapNode = data as CampaignNode;
				this.regionData = this.mapNode.ContextData as RegionData;

				if(this.regionData != null)
				{
					this.calendarEvent = this.regionData.EventSchema;
					if(this.calendarEvent != null)
					{
						// Even ActiveMapIndex picks the left art: 0 or 2 go left, 1 or 3 go right.
						// The flag is written onto the event schema object itself.
						this.calendarEvent.UseLeftArtIcon = ((this.regionData.ActiveMapIndex % 2) == 0);
					}
				}				
			}
			else if(data is CalendarEventSchema)
			{
				this.calendarEvent = data as CalendarEventSchema;
			}

			if(this.calendarEvent == null)
			{
				return;
			}

			if(this.calendarEvent.UseLeftArtIcon)
			{
				this.leftEventBanner.adaptor.SetData(this.calendarEvent);
				this.leftEventBanner.gameObject.SetActive(true);
				this.rightEventBanner.gameObject.SetActive(false);
			}
			else
			{
				this.rightEventBanner.adaptor.SetData(this.calendarEvent);
				this.rightEventBanner.gameObject.SetActive(true);
				this.leftEventBanner.gameObject.SetActive(false);
			}

			if(this.DisableForFightMapBanner != null)
			{
				this.DisableForFightMapBanner.SetActive(false);
			}
			
			DataBundleRecordKey themeKey = this.calendarEvent.EventTheme;
			
			if(!DataBundleRecordKey.IsNullOrEmpty(themeKey))
			{
				EventThemeSchema theme = themeKey.InitializeRecord<EventThemeSchema>();
				
				// ControllerGameObject is set in the controller's Awake and must be set before
				// this runs; by default, GetComponentsInChildren finds the object itself and its
				// active children.
				EventThemeElement[] eventThemedElements = this.ControllerGameObject.GetComponentsInChildren<EventThemeElement>();
				
				foreach(EventThemeElement eventThemedElement in eventThemedElements)
				{
					if(eventThemedElement != null)
					{
						eventThemedElement.ApplyTheme(theme);
					}
				}
			}

		}

		/// <summary>
		/// Changes Usable only when it disagrees with IsActive, and only while UpdateButton is
		/// true.
		/// </summary>
		public void Update()
		{
			if(!this.UpdateButton)
			{
				return;
			}

			if(this.ItemButton != null && this.calendarEvent != null)
			{
				if(!this.calendarEvent.IsActive && this.ItemButton.Usable)
				{
					this.ItemButton.Usable = false;
				}
				else if(this.calendarEvent.IsActive && !this.ItemButton.Usable)
				{
					this.ItemButton.Usable = true;
				}
			}
		}
	}
}
