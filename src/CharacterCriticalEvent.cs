/// <summary>
/// A character's critical mode started (Active) or ended.
/// </summary>
public class CharacterCriticalEvent : GameEventData
{
	public Character.Type Character;
	public bool Active;

	public CharacterCriticalEvent(Character.Type character, bool active)
	{
		Character = character;
		Active = active;
	}
}
