/// <summary>
/// A character's death sequence began or ended.
/// </summary>
public class CharacterDeathStateEvent : GameEventData
{
	public enum DeathState
	{
		Begin,
		End,
	}

	public Character.Type Character;
	public DeathState mState;

	public CharacterDeathStateEvent(Character.Type character, DeathState state)
	{
		Character = character;
		mState = state;
	}
}
