/*
 * Adds up the flat and percentage bonuses of a character's items into totals for power, damage,
 * health, accuracy, fire rate, recoil and ammo. BuildStatsFromItemList drives the process. It
 * finds the gun item, clears the totals, and adds each item's values on top of a base health from
 * designer variables. It then builds a fresh modifier manager from the same list and last creates
 * GunStats, passing it this object. The properties read the stored totals, and ToString prints
 * them for debugging.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// This class brings together all the modifiers applied for the character and it stores them.
/// </summary>
public class CharacterStats 
{
	/// <summary>
	/// Sum is the flat total and Percent a fraction added on top, so FinalValue is Sum times (1 +
	/// Percent). For example, Sum 50 with Percent 0.2 gives 60.
	/// </summary>
	private class AggregateStat
	{
		public float Sum;
		public float Percent;

		public float FinalValue
		{
			get
			{
				return Sum + (Sum * Percent);
			}
		}

		public void Reset()
		{
			Sum = 0f;
			Percent = 0f;
		}
	}

    private AggregateStat PowerStat = new AggregateStat();
	private AggregateStat DamageStat = new AggregateStat();
	private AggregateStat HealthStat = new AggregateStat();
	private AggregateStat AccuracyStat = new AggregateStat();
	private AggregateStat FireRateStat = new AggregateStat();
	private AggregateStat RecoilStat = new AggregateStat();
	private AggregateStat AmmoStat = new AggregateStat();


    public float PowerSum
    {
        get { return PowerStat.Sum; }
    }

    /// <summary>
    /// Gives only the percentage part, so PowerSum plus PowerBonus equals the power stat's
    /// FinalValue.
    /// </summary>
    public float PowerBonus
    {
        get { return PowerStat.Sum * PowerStat.Percent; }
    }

    public float Damage
	{
		get { return DamageStat.FinalValue; }
	}

	public float Health
    {  
		get { return HealthStat.FinalValue; }
	}
	
    public float HealthSum
    {
        get { return HealthStat.Sum; }
    }

    /// <summary>
    /// Works the same way as PowerBonus: HealthSum plus HealthBonus equals Health.
    /// </summary>
    public float HealthBonus
    {
        get { return HealthStat.Sum * HealthStat.Percent; }
    }

	public float Accuracy
	{
		get { return AccuracyStat.FinalValue; }
	}

	public float FireRate
	{
		get { return FireRateStat.FinalValue; }
	}

	public float Recoil
    {
		get { return RecoilStat.FinalValue; }
	}
	
	/// <summary>
	/// Returns the larger of two values. The first is the final value rounded up. The second is the
	/// flat sum plus 10 per whole 1.0 of percent. For example, Sum 3 with Percent 0.2 gives a
	/// rounded-up final of 4 and a second value of 3 + 2 = 5, so the result is 5.
	/// </summary>
	public float Ammo
    {
		get 
        { 
            float rawFinalAmmo = Mathf.Ceil(AmmoStat.FinalValue);
            float flatBonusPercentage = AmmoStat.Sum + (10 * AmmoStat.Percent);
            return Mathf.Max(rawFinalAmmo, flatBonusPercentage);
        }
	}

    public GunStats GunStats { get; private set; }
    public ModifierAccessManager ModifierManager { get; private set; }

    private List<CombatItemData> itemList;

    /// <summary>
    /// The gun is the first item with a gun record. If there is none, the method logs an error and
    /// returns before any reset. The old totals, modifier manager and GunStats then remain, but
    /// itemList already points to the new list.
    /// </summary>
    public void BuildStatsFromItemList(List<CombatItemData> itemList)
    {
        this.itemList = itemList;
        CombatItemData gun = itemList.Find(item => item.GunBaseParamRecord != null);
        if (gun == null)
        {
            Debug.LogError("No gun in item list!  Cannot build CharacterStats!");
            return;
        }
        ResetAllStats();
        CalculateItemGeneralStats();
        InitializeModiferManager();
        // GunStats is created last, because it receives this object after the totals and modifier
        // manager are ready.
        GunStats = new GunStats(gun.GunBaseParamRecord, gun.GunStatTranslationTable, this, gun.WeaponType);
    }

    /// <summary>
    /// Builds a new manager on each call, so modifiers from a previous item list do not carry over.
    /// </summary>
    private void InitializeModiferManager()
    {
        ModifierManager = new ModifierAccessManager();
        foreach (CombatItemData item in itemList)
        {
            ModifierManager.RegisterItemModifiers(item);
        }
    }

    private void ResetAllStats()
    {
        PowerStat.Reset();
		DamageStat.Reset();
		HealthStat.Reset();
		AccuracyStat.Reset();
		FireRateStat.Reset();
		RecoilStat.Reset();
		AmmoStat.Reset();
    }

    /// <summary>
    /// Health starts from the designer base value, so items add to it. Percentages from different
    /// items add together rather than compound. For example, two items at 0.1 each give Percent
    /// 0.2, which is applied once to the whole sum.
    /// </summary>
    private void CalculateItemGeneralStats()
    {
        float health = 0f;
		SingletonSpawningMonoBehaviour<DesignerVariables>.Instance.TryGetVariable<float>("PlayerCharacterDesignerVariables", "BaseHealth", out health);
		
		HealthStat.Sum = health;

        foreach (CombatItemData item in itemList)
		{
            PowerStat.Sum += item.Power;
            PowerStat.Percent += item.PowerPercentage;

			DamageStat.Sum += item.Damage;
			DamageStat.Percent += item.DamagePercentage;

			HealthStat.Sum += item.Health;
			HealthStat.Percent += item.HealthPercentage;

			AccuracyStat.Sum += item.Accuracy;
			AccuracyStat.Percent += item.AccuracyPercentage;

			FireRateStat.Sum += item.FireRate;
            FireRateStat.Percent += item.FireRatePercentage;

			RecoilStat.Sum += item.Recoil;
			RecoilStat.Percent += item.RecoilPercentage;

			AmmoStat.Sum += item.Ammo;
			AmmoStat.Percent += item.AmmoPercentage;
        }
    }
    
    /// <summary>
    /// {2:P} shows the stored fraction as a percentage. ModifierManager is read without a null
    /// check, so this expects a build that got past the gun check.
    /// </summary>
    public override string ToString()
    {
        StringBuilder sb = new StringBuilder("---- Character Stats ----\n");
        sb.AppendLine("--Main Stats--");
        sb.AppendFormat("Power: {0} = {1} + {2:P}\n", PowerStat.FinalValue, PowerStat.Sum, PowerStat.Percent);
        sb.AppendFormat("Damage: {0} = {1} + {2:P}\n", Damage, DamageStat.Sum, DamageStat.Percent);
        sb.AppendFormat("Health: {0} = {1} + {2:P}\n", Health, HealthStat.Sum, HealthStat.Percent);
		sb.AppendFormat("Accuracy: {0} = {1} + {2:P}\n", Accuracy, AccuracyStat.Sum, AccuracyStat.Percent);
		sb.AppendFormat("FireRate: {0} = {1} + {2:P}\n", FireRate, FireRateStat.Sum, FireRateStat.Percent);
		sb.AppendFormat("Recoil: {0} = {1} + {2:P}\n", Recoil, RecoilStat.Sum, RecoilStat.Percent);
		sb.AppendFormat("Ammo: {0} = {1} + {2:P}\n", Ammo, AmmoStat.Sum, AmmoStat.Percent);
        sb.AppendLine();
        if (GunStats != null)
        {
            sb.Append(GunStats.GetStatsDebugString());
        }
        else
        {
            sb.AppendLine("-- No GunStats --");
        }
        sb.AppendLine();
        sb.Append(ModifierManager.ToString());
        return sb.ToString();
    }
}
