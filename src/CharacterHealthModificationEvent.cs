/// <summary>
/// A character's health changed. DeltaHealth is the health lost (negative when health was gained).
/// </summary>
public class CharacterHealthModificationEvent : GameEventData
{
	public Character.Type Character;
	public float NewHealth;
	public float DeltaHealth;
	public float MaxHealth;

	public CharacterHealthModificationEvent(Character.Type character, float newHealth, float deltaHealth, float maxHealth)
	{
		Character = character;
		NewHealth = newHealth;
		DeltaHealth = deltaHealth;
		MaxHealth = maxHealth;
	}

	public bool GainedHealth
	{
		get { return DeltaHealth < 0.0f; }
	}

	/// <summary>
	/// The new health as a fraction of the maximum.
	/// </summary>
	public float NewHealthPercentage
	{
		get { return MaxHealth > 0.0f ? NewHealth / MaxHealth : 0.0f; }
	}
}
