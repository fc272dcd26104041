using UnityEngine;

/// <summary>
/// The engine's quality level read as one of the game's tiers: the two lowest levels are Low, the
/// two highest High, the rest Medium.
/// </summary>
public static class PortableQualitySettings
{
	public static EPortableQualitySetting GetQuality()
	{
		int level = QualitySettings.GetQualityLevel();
		if (level <= 1)
		{
			return EPortableQualitySetting.Low;
		}
		return level >= QualitySettings.names.Length - 2 ? EPortableQualitySetting.High : EPortableQualitySetting.Medium;
	}
}
