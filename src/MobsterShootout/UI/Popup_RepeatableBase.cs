using System.Collections.Generic;
using UnityEngine;

namespace MobsterShootout.UI
{
	/// <summary>
	/// A popup that shows queued data items one at a time. ShowItem queues an item and opens the popup with
	/// ActionToOpen if it is closed; closing it ("Popup_Back") shows the next item instead while any is queued.
	/// </summary>
	public abstract class Popup_RepeatableBase<T> : SingletonMonoBehaviour<Popup_RepeatableBase<T>>, IGluiActionHandler
	{
		private static readonly Queue<T> queued = new Queue<T>();

		protected abstract string ActionToOpen { get; }

		private static bool showing;

		/// <summary>
		/// True from the first ShowItem until the last item is closed, whichever controller is asked: the scene's or the open
		/// popup's.
		/// </summary>
		public bool ShowingPopup { get { return showing; } private set { showing = value; } }

		public void ShowItem(T item)
		{
			queued.Enqueue(item);
			if (!ShowingPopup)
			{
				ShowingPopup = true;
				GluiActionSender.SendGluiAction(ActionToOpen, gameObject, null);
			}
		}

		protected virtual void OnEnable()
		{
			if (queued.Count > 0)
			{
				ShowingPopup = true;
				OnShowDataItem(queued.Dequeue());
			}
		}

		protected virtual void OnDisable()
		{
			if (queued.Count == 0)
			{
				ShowingPopup = false;
			}
		}

		protected abstract void OnShowDataItem(T dataItem);

		public bool HandleAction(string action, GameObject sender, object data)
		{
			if (action == "Popup_Back" && queued.Count > 0)
			{
				OnShowDataItem(queued.Dequeue());
				return true;
			}
			return false;
		}
	}
}
