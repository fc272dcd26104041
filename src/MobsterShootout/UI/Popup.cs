/*
 * Queues generic popup requests and opens the popup screen through a UI action when none is
 * showing. Each shorter Show overload fills the other options with defaults and calls the full
 * Show, which enqueues the parameters. NextPopup hands requests out in arrival order, removing
 * each as it is read. IsShowingPopup, which this class only reads, decides whether Show opens the
 * screen or leaves the request waiting.
 */
using System;
using System.Collections.Generic;
namespace MobsterShootout.UI
{
	public static class Popup
	{
		public enum PopupResult
		{
			Yes,
			No,
			Ok,
			Cancel,
			Nothing
		}

		public enum ButtonOptions
		{
			YesNo,
			Ok,
			Cancel,
			OkCancel,
			None
		}

		public enum SoundTypeEnum
		{
			None,
			Positive,
			Negative
		}

		private static Queue<Popup_GenericController.PopupParams> queuedPopups = new Queue<Popup_GenericController.PopupParams>();

		/// <summary>
		/// Reading this property dequeues, so each read consumes a request; it returns null when
		/// the queue is empty.
		/// </summary>
		public static Popup_GenericController.PopupParams NextPopup
		{
			get
			{
				if (Popup.queuedPopups == null || Popup.queuedPopups.Count == 0)
				{
					return null;
				}
				return Popup.queuedPopups.Dequeue();
			}
		}

		public static bool IsShowingPopup
		{
			get;
			set;
		}

		public static void Show(string header, string message, Popup.ButtonOptions buttons)
		{
			Popup.Show(header, message, buttons, null, false, Popup.SoundTypeEnum.None, false);
		}

		public static void Show(string header, string message, Popup.ButtonOptions buttons, Popup.SoundTypeEnum soundType)
		{
			Popup.Show(header, message, buttons, null, false, soundType, false);
		}

		public static void Show(string header, string message, Popup.ButtonOptions buttons, Action<Popup.PopupResult> onDoneAction)
		{
			Popup.Show(header, message, buttons, onDoneAction, false, Popup.SoundTypeEnum.None, false);
		}

		public static void Show(string header, string message, Popup.ButtonOptions buttons, Action<Popup.PopupResult> onDoneAction, bool closeExisting, Popup.SoundTypeEnum soundType, bool forceExclusiveInput = false)
		{
			Popup_GenericController.PopupParams item = new Popup_GenericController.PopupParams
			{
				Header = header,
				Message = message,
				Buttons = buttons,
				OnDoneAction = onDoneAction,
				SoundType = soundType,
				ForceInputExclusive = forceExclusiveInput
			};
			Popup.queuedPopups.Enqueue(item);
			// While a popup is up, the request waits in the queue; with closeExisting the current
			// popup is also closed with a Nothing result.
			if (!Popup.IsShowingPopup)
			{
				GluiActionSender.SendGluiAction("Popup_Generic", null, null);
			}
			else if (closeExisting)
			{
				SingletonMonoBehaviour<Popup_GenericController>.Instance.SendResult(Popup.PopupResult.Nothing);
			}
		}

		/// <summary>
		/// Closes the current popup with a Nothing result without queuing anything.
		/// </summary>
		public static void CloseExisting()
		{
			SingletonMonoBehaviour<Popup_GenericController>.Instance.SendResult(Popup.PopupResult.Nothing);
		}
	}
}
