/// <summary>
/// A character's gun ammo count changed.
/// </summary>
public class GunAmmoChangeEvent : GameEventData
{
	public Character.Type Character;
	public int NewAmmoCount;
	public int PreviousAmmoCount;
	public int MaxAmmoCount;

	/// <summary>
	/// Carries the counts before and after the change with the gun's capacity, so a handler can
	/// compare them to tell a drop from a rise.
	/// </summary>
	public GunAmmoChangeEvent(Character.Type character, int newAmmoCount, int previousAmmoCount, int maxAmmoCount)
	{
		Character = character;
		NewAmmoCount = newAmmoCount;
		PreviousAmmoCount = previousAmmoCount;
		MaxAmmoCount = maxAmmoCount;
	}
}
