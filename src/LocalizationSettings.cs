using UnityEngine;

/// <summary>
/// The language the localized strings are read in.
/// </summary>
public static class LocalizationSettings
{
	public static string Language = "English";

	public static void LoadLocalizationSettings(bool forceReload)
	{
		if (forceReload || string.IsNullOrEmpty(Language))
		{
			Language = "English";
		}
	}
}
