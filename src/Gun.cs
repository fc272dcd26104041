/// <summary>
/// A character's weapon: the item it was made from, its stats and the rounds loaded. The player's and the enemy's
/// guns fill in shooting and reloading.
/// </summary>
public class Gun : BaseGun
{
	protected CombatItemData gunData;
	protected GunStats gunStats;
	protected int currentAmmoCount;

	public Gun(CombatItemData gd, GunStats gs)
	{
		gunData = gd;
		gunStats = gs;
		// A gun comes loaded.
		if (gs != null)
		{
			currentAmmoCount = gs.MaxAmmo;
		}
	}

	public CombatItemData GunData
	{
		get { return gunData; }
	}

	public GunStats GunStats
	{
		get { return gunStats; }
	}

	public int GetAmmoCount()
	{
		return currentAmmoCount;
	}

	public virtual int GetMaxAmmoCount()
	{
		return gunStats.MaxAmmo;
	}

	public override void SetAmmoCount(int iAmmoCount)
	{
		currentAmmoCount = iAmmoCount;
	}

	public virtual void Shoot()
	{
	}

	public virtual void Reload()
	{
	}

	public virtual bool IsReloading()
	{
		return false;
	}

	public virtual bool IsShooting()
	{
		return false;
	}

	public virtual void UpdateLogic()
	{
	}
}
