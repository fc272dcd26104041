using UnityEngine;

/// <summary>
/// The language the localized strings are read in: the device's language, whose column of the
/// string tables is read (StringUtils falls back to English where a language has no text).
/// </summary>
public static class LocalizationSettings
{
	public static string Language;

	public static void LoadLocalizationSettings(bool forceReload)
	{
		if (forceReload || string.IsNullOrEmpty(Language))
		{
			Language = Application.systemLanguage.ToString();
		}
	}
}
