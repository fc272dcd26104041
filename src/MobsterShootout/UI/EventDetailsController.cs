/*
 * Shows event details and works with its adaptor the way the banner does: Awake hands over the
 * GameObject and Update forwards each frame. The go-to-event button, for an event that hasn't
 * ended, switches to event context. It then finds the region by event name, selects it and sends
 * the back and difficulty popup actions.
 */
using UnityEngine;

namespace MobsterShootout.UI
{
	[AddComponentMenu("Menus/Event Details Controller")]
	public class EventDetailsController : GluiElement_DataAdaptor<DataAdaptor_EventDetailsController>, IGluiActionHandler
	{
		private void Awake()
		{
			this.adaptor.ControllerGameObject = base.gameObject;
		}

		private void Update()
		{
			this.adaptor.Update();
		}


		public void DisableImageAnchor()
		{
			UIUtilities.DestroyChildren(this.adaptor.ImageAnchorSmall);
		}

		public bool HandleAction(string action, GameObject sender, object data)
		{
			// If any condition fails, or no region matches the event name, the method returns
			// false and changes nothing beyond the refresh.
			if(this.adaptor.GoToEventButton != null && this.adaptor.CalendarEvent != null && !this.adaptor.Ended && action == this.adaptor.GoToEventButton.FirstOnReleaseAction)
			{
				Singleton<CombatContextManager>.Instance.CurrentRegionContext = CombatContextManager.CombatContext.Event;
				Singleton<CombatContextManager>.Instance.RefreshCurrentData();

				RegionData regionData = Singleton<CombatContextManager>.Instance.FullRegionDataList.Find(region => region.EventSchema.name == this.adaptor.CalendarEvent.name);

				if(regionData != null)
				{
					Singleton<CombatContextManager>.Instance.CurrentRegion = regionData.MapIndex;
					GluiActionSender.SendGluiAction("Popup_Back", null, null);
					GluiActionSender.SendGluiAction("Popup_EventDifficulty", null, null);
					return true;
				}
			}

			return false;
		}
	}
}
