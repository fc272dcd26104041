using System;
using MobsterShootout.UI;
using UnityEngine;

/// <summary>
/// Helpers the menus share: the persistent menus, finished item upgrades, time texts, the localized logo.
/// </summary>
public static class UIUtilities
{
	/// <summary>
	/// Shows or hides the bottom and top persistent menus through their actions. keepTopMenu leaves the top menu
	/// as it is when hiding, so a popup can hide the bottom bar and still show the currencies.
	/// </summary>
	public static void TrySetPersistentMenusActive(bool active, bool keepTopMenu = false)
	{
		string suffix = active ? "_Active" : "_Inactive";
		GluiActionSender.SendGluiAction("BottomPersistentMenu" + suffix, null, null);
		if (active || !keepTopMenu)
		{
			GluiActionSender.SendGluiAction("TopPersistentMenu" + suffix, null, null);
		}
	}

	/// <summary>
	/// Tells the player of each item whose upgrade timer ran out since the last check.
	/// </summary>
	public static void CheckForFinishedUpgradesAndModifiers()
	{
		foreach (CombatItemData item in SaveData.Instance.playerSave.CombatItems.ToArray())
		{
			if (item.DoneUpgrading)
			{
				SingletonMonoBehaviour<Popup_RepeatableBase<CombatItemData>>.Instance.ShowItem(item);
			}
		}
	}

	public static void DestroyChildren(GameObject parent)
	{
		if (parent == null)
		{
			return;
		}
		foreach (Transform child in parent.transform)
		{
			UnityEngine.Object.Destroy(child.gameObject);
		}
	}

	/// <summary>"1d 02:03:04", "02:03:04"; dashes while the time is unknown (MaxValue).</summary>
	public static string FormatTimeSpan(TimeSpan time)
	{
		if (time == TimeSpan.MaxValue)
		{
			return "--:--:--";
		}
		if (time < TimeSpan.Zero)
		{
			time = TimeSpan.Zero;
		}
		string clock = string.Format("{0:00}:{1:00}:{2:00}", time.Hours, time.Minutes, time.Seconds);
		return time.Days > 0 ? string.Format("{0}d {1}", time.Days, clock) : clock;
	}

	/// <summary>The largest whole unit: "3d", "5h", "12m", "30s".</summary>
	public static string FormatShortTimeSpan(TimeSpan time)
	{
		if (time == TimeSpan.MaxValue)
		{
			return "--";
		}
		if (time.TotalDays >= 1)
		{
			return (int)time.TotalDays + "d";
		}
		if (time.TotalHours >= 1)
		{
			return (int)time.TotalHours + "h";
		}
		if (time.TotalMinutes >= 1)
		{
			return (int)time.TotalMinutes + "m";
		}
		return Math.Max(0, (int)time.TotalSeconds) + "s";
	}

	/// <summary>The logo for the device's language, null when it has none.</summary>
	public static Texture2D GetLocalizedLogoTexture()
	{
		return Resources.Load("Logos/Logo_" + LocalizationSettings.Language, typeof(Texture2D)) as Texture2D;
	}
}
