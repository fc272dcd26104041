/// <summary>
/// A step of a character's reload, with the ammo count and whether the gun is full.
/// </summary>
public class WeaponReloadEventData : GameEventData
{
	public enum ReloadState
	{
		OnReloadEnter,
		OnReloadedClip,
		OnReloadExit,
	}

	public Character.Type Character;
	public ReloadState mState;
	public int AmmoCount;
	public bool IsFull;

	public WeaponReloadEventData(Character.Type character, ReloadState state, int ammoCount, bool isFull)
	{
		Character = character;
		mState = state;
		AmmoCount = ammoCount;
		IsFull = isFull;
	}
}
