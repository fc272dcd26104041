/// <summary>
/// A character is to take the damage its context describes.
/// </summary>
public class CharacterDamageEvent : GameEventData
{
	public Character.Type Character;
	public HealthModificationContext HealthModContext;

	public CharacterDamageEvent(Character.Type character, HealthModificationContext healthModContext)
	{
		Character = character;
		HealthModContext = healthModContext;
	}
}
