/// <summary>
/// Turns a feature of a character's weapon on or off.
/// </summary>
public class WeaponEnablerEvent : GameEventData
{
	public enum WeaponFeature
	{
		Shooting,
		Reloading,
		Offense,
	}

	public Character.Type Character;
	public WeaponFeature Feature;
	public bool FeatureEnabled;

	public WeaponEnablerEvent(Character.Type character, WeaponFeature feature, bool featureEnabled)
	{
		Character = character;
		Feature = feature;
		FeatureEnabled = featureEnabled;
	}
}
