/*
 * Drives an event banner list item. Awake gives the adaptor its GameObject for theming, and Update
 * forwards to the adaptor each frame. The button release goes one of two ways, depending on
 * whether the banner was bound to a region node or straight to a calendar event.
 */
using UnityEngine;

namespace MobsterShootout.UI
{
	[AddComponentMenu("Menus/Event Banner Item Controller")]
	public class EventBannerItemController : GluiElement_DataAdaptor<DataAdaptor_EventBannerItemController>, IGluiActionHandler
	{
		private void Awake()
		{
			this.adaptor.ControllerGameObject = base.gameObject;
		}
		#region IGluiActionHandler Members

		public bool HandleAction(string action, GameObject sender, object data)
		{
			if (action == this.adaptor.ItemButton.FirstOnReleaseAction)
			{
				// Region path: selects the node's region and opens the difficulty popup if its
				// event is active; otherwise it clears the region again. It returns true either
				// way.
				if (this.adaptor.CombatContextIndex != null)
				{
					SingletonMonoBehaviour<GameEventBroker>.Instance.OnEvent(this, new OnSelectMapIconEventData(this.adaptor.MapNode));

					Singleton<CombatContextManager>.Instance.CurrentRegion = this.adaptor.CombatContextIndex.Value;
					if (Singleton<CombatContextManager>.Instance.CurrentRegionData.EventSchema.IsActive)
					{
						GluiActionSender.SendGluiAction("Popup_EventDifficulty", sender, null);
					}
					else
					{
						Singleton<CombatContextManager>.Instance.CurrentRegion = null;
					}

					return true;
				}
				else if (this.adaptor.CalendarEvent != null)
				{
					Singleton<CombatContextManager>.Instance.CurrentRegionContext = CombatContextManager.CombatContext.Event;
					Singleton<CombatContextManager>.Instance.RefreshCurrentData();

					RegionData regionData = Singleton<CombatContextManager>.Instance.FullRegionDataList.Find(region => region.EventSchema.name == this.adaptor.CalendarEvent.name);

					if (regionData != null)
					{
						Singleton<CombatContextManager>.Instance.CurrentRegion = regionData.MapIndex;

						SingletonSpawningMonoBehaviour<GluiPersistentDataCache>.Instance.Save("LastEventRegionFightComplete", true);
						GluiActionSender.SendGluiAction("CombatContextEvent", null, null);
					}

					return true;
				}
			}

			return false;
		}
		#endregion


		/// <summary>
		/// The adaptor's Update sets Usable back to the event's state while UpdateButton is true,
		/// so pair this with AllowButtonUpdate(false) to hold it.
		/// </summary>
		public void AllowButtonInput(bool allowInput)
		{
			if (this.adaptor.ItemButton != null)
			{
				this.adaptor.ItemButton.Usable = allowInput;
			}
		}

		public void AllowButtonUpdate(bool updateButton)
		{
			this.adaptor.UpdateButton = updateButton;
		}

		public void Update()
		{
			this.adaptor.Update();
		}
	}
}
