/*
 * Holds running totals as public fields that callers change directly, plus a damage total per
 * weapon type that only AddWeaponDamage adds to; OnSerialize passes every field by reference to
 * the base class's Serialize with a key and a default.
 */
using System;

/// <summary>
/// Counters of the player's play kept in the save: play time and its milestones, fights, kills, collections and
/// the damage done with each weapon type.
/// </summary>
public class GameplayStats : SerializableObject
{
	public float cumulativePlayTime;
	public bool cumulativePlayTime15minutes;
	public bool cumulativePlayTime30minutes;
	public bool cumulativePlayTime60minutes;
	public int fightsWon;
	public int noDamageWins;
	public int bossesDefeated;
	public int eventsCompleted;
	public int eventMissionsCompleted;
	public int gunsCollected;
	public int armorCollected;
	public int oneShotKills;
	public int headShotKills;
	public int nutShotKills;
	/// <summary>
	/// One slot per WeaponTypeEnum value, sized from the count of the enum's values, so the value
	/// cast to int must lie in 0 to count minus one.
	/// </summary>
	private float[] weaponDamage = new float[Enum.GetValues(typeof(WeaponTypeEnum)).Length];

	public void AddWeaponDamage(WeaponTypeEnum weaponType, float damage)
	{
		weaponDamage[(int)weaponType] += damage;
	}

	protected override void OnSerialize()
	{
		Serialize(ref cumulativePlayTime, "cumulativePlayTime", 0f);
		Serialize(ref cumulativePlayTime15minutes, "cumulativePlayTime15minutes", false);
		Serialize(ref cumulativePlayTime30minutes, "cumulativePlayTime30minutes", false);
		Serialize(ref cumulativePlayTime60minutes, "cumulativePlayTime60minutes", false);
		Serialize(ref fightsWon, "fightsWon", 0);
		Serialize(ref noDamageWins, "noDamageWins", 0);
		Serialize(ref bossesDefeated, "bossesDefeated", 0);
		Serialize(ref eventsCompleted, "eventsCompleted", 0);
		Serialize(ref eventMissionsCompleted, "eventMissionsCompleted", 0);
		Serialize(ref gunsCollected, "gunsCollected", 0);
		Serialize(ref armorCollected, "armorCollected", 0);
		Serialize(ref oneShotKills, "oneShotKills", 0);
		Serialize(ref headShotKills, "headShotKills", 0);
		Serialize(ref nutShotKills, "nutShotKills", 0);
		for (int i = 0; i < weaponDamage.Length; i++)
		{
			// The key is "damage" plus the enum's name for index i (the number itself if no member
			// has that value), defaulting to 0.
			Serialize(ref weaponDamage[i], "damage" + (WeaponTypeEnum)i, 0f);
		}
	}
}
