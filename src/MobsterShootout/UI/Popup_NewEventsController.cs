using System.Collections.Generic;
using UnityEngine;

namespace MobsterShootout.UI
{
	/// <summary>
	/// The popup the start menu opens when events have begun since its last check: an event details banner for each
	/// event of the list it leaves in the persistent data cache under "NewEvents". A banner's go-to button closes the
	/// popup and opens the event (EventDetailsController).
	/// </summary>
	public class Popup_NewEventsController : MonoBehaviour, IGluiActionHandler
	{
		public GluiScrollList EventScrollList;

		public GameObject EventPrefab;

		public GluiStandardButtonContainer CloseButton;

		private void OnEnable()
		{
			List<CalendarEventSchema> newEvents = SingletonSpawningMonoBehaviour<GluiPersistentDataCache>.Instance.GetData("NewEvents") as List<CalendarEventSchema>;
			SingletonSpawningMonoBehaviour<GluiPersistentDataCache>.Instance.Remove("NewEvents");
			EventScrollList.Clear();
			if (newEvents == null)
			{
				return;
			}
			foreach (CalendarEventSchema calendarEvent in newEvents)
			{
				GameObject banner = Object.Instantiate(EventPrefab) as GameObject;
				EventScrollList.AddObject(banner);
				banner.GetComponentInChildren<EventDetailsController>().SetGluiCustomElementData(calendarEvent);
			}
		}

		public bool HandleAction(string action, GameObject sender, object data)
		{
			if (action == CloseButton.FirstOnReleaseAction)
			{
				GluiActionSender.SendGluiAction("Popup_Back", gameObject, null);
				return true;
			}
			return false;
		}
	}
}
