/// <summary>
/// Any weapon whose rounds a tutorial command can set.
/// </summary>
public abstract class BaseGun
{
	public abstract void SetAmmoCount(int iAmmoCount);
}
