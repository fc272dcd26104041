/*
 * Builds the combat stats for one AI character. The constructor takes the archetype index from the
 * first UID component. When a location is given, it reads base HP and DPS for the current region
 * difficulty tier and fills the remaining fields from the ArchetypeTable row keyed by that index;
 * otherwise it applies fixed defaults. Damage and HP are derived after the raw fields are copied,
 * so each assignment path keeps that order. ToString lists every value when the archetype was
 * valid, or a single error line otherwise.
 */
using UnityEngine;

public class AIDesignParameters : UIDDataSet
{
    // constant archetype values
    public float Damage;
    public float Health;
    public Vector2 MinMaxSecondsBetweenShooting;
    public Vector2 MinMaxSecondsBetweenBurst;
    public Vector2 MinMaxRoundsInBurst;

    /// <summary>
    /// The defaults set these to 0.1 and 0.7, so they are held as fractions rather than whole
    /// percents.
    /// </summary>
    public float PercentageOfHeadShots;
    public float PercentageOfBodyShots;

    // modified archetype values
    public float TotalHPBonus;
    /// <summary>
    /// Starts from the archetype row, then the location's movement speed for the tier is added on
    /// top.
    /// </summary>
    public float TotalSpeed;
    public float TotalLuckBonus;
    public float RecoilResistance;

    // derived values
    public float BaseHP;

    // other values
    public int MaxAmmoCount;
    public float MaxReloadTime;
    /// <summary>
    /// Both assignment paths divide Damage by this value.
    /// </summary>
    public float NumberOfProjectiles = 1.0f;
    public float DamageShakeIntensity = 1.0f;
    public float DamageShakeSeconds = 1.0f;
    public float PercentageOfHits = 1.0f;
    public float HP;
    public float DPS;
    public bool MovesBetweenShots;

    /// <summary>
    /// Comes from UID component 0 and is also the key of the ArchetypeTable row.
    /// </summary>
    private int iArchetypeIndex;
    /// <summary>
    /// Only ExtractArchetypeParameters sets this to true, so parameters built from the defaults
    /// print as invalid in ToString.
    /// </summary>
    private bool IsValid;

    /// <summary>
    /// A null location selects the fixed defaults instead of the table lookup.
    /// </summary>
    private LocationSchema mLocation;

    // Initialize with a specified variations table
    public AIDesignParameters(UIDData UidAIData, LocationSchema location)
    {
        iArchetypeIndex = UidAIData.GetComponent(0).Value;

        mLocation = location;

        if (mLocation != null)
        {
            // BaseHP and DPS use the same tier from CombatContextManager. They must be set before
            // ExtractArchetypeParameters, which derives HP and Damage from them.
            BaseHP = mLocation.GetHP_ForFightTier(Singleton<CombatContextManager>.Instance.CurrentRegionDifficultyTier);
            DPS = mLocation.GetDPS_ForFightTier(Singleton<CombatContextManager>.Instance.CurrentRegionDifficultyTier);

            ExtractArchetypeParameters();
        }
        else
        {
            SetDefaultArchetypeParameters();
        }
    }

    public override UIDDataSetType GetDataSetType()
    {
        return UIDDataSetType.AICharacterData;
    }

    // Extract design parameters from a table row parameters
    private void ExtractArchetypeParameters()
    {
        // The row is looked up by the decimal string of the index; a null result means no row has
        // that key.
        ArchetypeTableSchema archetype = DataBundleRuntime.Instance.InitializeRecord<ArchetypeTableSchema>("ArchetypeTable", iArchetypeIndex.ToString());
        if (archetype != null)
        {
            MinMaxSecondsBetweenShooting = new Vector2(archetype.MinSecondsBetweenShooting, archetype.MaxSecondsBetweenShooting);
            MinMaxSecondsBetweenBurst = new Vector2(archetype.MinSecondsBetweenBurst, archetype.MaxSecondsBetweenBurst);
            MinMaxRoundsInBurst = new Vector2(archetype.MinRoundsInBurst, archetype.MaxRoundsInBurst);
            NumberOfProjectiles = archetype.NumberOfProjectiles;
            DamageShakeIntensity = archetype.DamageShakeIntensity;
            DamageShakeSeconds = archetype.DamageShakeSeconds;
            PercentageOfHits = archetype.PercentageOfHits;
            PercentageOfHeadShots = archetype.PercentageOfHeadshots;
            PercentageOfBodyShots = archetype.PercentageOfBodyshots;
            TotalHPBonus = archetype.TotalHPBonus;
            TotalSpeed = archetype.TotalSpeed;
            TotalLuckBonus = archetype.TotalLuckBonus;
            RecoilResistance = archetype.RecoilResistance;
            MaxAmmoCount = archetype.MaxAmmoCount;
            MaxReloadTime = archetype.ReloadTime;
            MovesBetweenShots = archetype.MovesBetweenShots;

            // The archetype's Damage scales the location DPS and is split evenly across
            // projectiles: damage 0.5, DPS 10 and 2 projectiles give 2.5 per projectile.
            Damage = (archetype.Damage * DPS) / NumberOfProjectiles;
            // TotalHPBonus acts as a fraction of BaseHP: BaseHP 40 with bonus 0.25 gives 40 + 10 =
            // 50.
            HP = BaseHP + (BaseHP * TotalHPBonus);

            // This runs after TotalSpeed was copied from the row, so the location speed adds to
            // the archetype value rather than replacing it.
            TotalSpeed = TotalSpeed + mLocation.GetMovementSpeed_ForFightTier(Singleton<CombatContextManager>.Instance.CurrentRegionDifficultyTier);

            IsValid = true;
        }
        else
        {
            IsValid = false;
            // The table-driven fields keep their initial values here, while BaseHP and DPS from
            // the location stay set.
            GameSpecificUtils.LogDesignerError("Can't spawn AI.  The archetype index \"" + iArchetypeIndex.ToString() + "\" is not a valid index.");
        }
    }

    private void SetDefaultArchetypeParameters()
    {
        // Fixed fallback stats that read nothing from any table.
        BaseHP = 45.0f;
        DPS = 2.004f;
        MinMaxSecondsBetweenShooting = new Vector2(0.5f, 0.8f);
        MinMaxSecondsBetweenBurst = new Vector2(1.0f, 3.0f);
        MinMaxRoundsInBurst = new Vector2(1.0f, 1.0f);
        NumberOfProjectiles = 1.0f;
        DamageShakeIntensity = 1.0f;
        DamageShakeSeconds = 0.5f;
        PercentageOfHits = 0.5f;
        PercentageOfHeadShots = 0.1f;
        PercentageOfBodyShots = 0.7f;
        TotalHPBonus = 0.0f;
        TotalSpeed = 2.0f;
        TotalLuckBonus = 0.0f;
        RecoilResistance = 1.0f;
        MaxAmmoCount = 10;
        MaxReloadTime = 1.0f;
        MovesBetweenShots = false;

        // There is no archetype multiplier here, so with DPS 2.004 and one projectile, Damage is
        // 2.004; HP stays 45 because the bonus is zero.
        Damage = DPS / NumberOfProjectiles;
        HP = BaseHP + (BaseHP * TotalHPBonus);
    }

    public override string ToString()
    {

        // The full dump is shown only after a successful table lookup.
        if (IsValid)
        {
            return "AchetypeIndex = " + iArchetypeIndex.ToString() + "\n"
                + "BaseHP = " + BaseHP.ToString() + "\n"
                + "TotalHPBonus = " + TotalHPBonus.ToString() + "\n"
                + "HP = " + HP.ToString() + "\n"
                + "DPS = " + DPS.ToString() + "\n"
                + "MaxAmmoCount = " + MaxAmmoCount.ToString() + "\n"
                + "MaxReloadTime = " + MaxReloadTime.ToString() + "\n"
                + "Damage = " + Damage.ToString() + "\n"
                + "MinSecondsBetweenShooting = " + MinMaxSecondsBetweenShooting.x.ToString() + "\n"
                + "MaxSecondsBetweenShooting = " + MinMaxSecondsBetweenShooting.y.ToString() + "\n"
                + "MinSecondsBetweenBurst = " + MinMaxSecondsBetweenBurst.x.ToString() + "\n"
                + "MaxSecondsBetweenBurst = " + MinMaxSecondsBetweenBurst.y.ToString() + "\n"
                + "MinRoundsInBurst = " + MinMaxRoundsInBurst.x.ToString() + "\n"
                + "MaxRoundsInBurst = " + MinMaxRoundsInBurst.y.ToString() + "\n"
                + "NumberOfProjectiles = " + NumberOfProjectiles.ToString() + "\n"
                + "DamageShakeIntensity = " + DamageShakeIntensity.ToString() + "\n"
                + "DamageShakeSeconds = " + DamageShakeSeconds.ToString() + "\n"
                + "PercentageOfHits = " + PercentageOfHits.ToString() + "\n"
                + "PercentageOfHeadshots = " + PercentageOfHeadShots.ToString() + "\n"
                + "PercentageOfBodyshots = " + PercentageOfBodyShots.ToString() + "\n"
                + "TotalSpeed = " + TotalSpeed.ToString() + "\n"
                + "TotalLuckBonus = " + TotalLuckBonus.ToString() + "\n"
                + "RecoilResistance = " + RecoilResistance.ToString() + "\n"
                + "MovesBetweenShots = " + MovesBetweenShots.ToString() + "\n";
        }
        else
        {
            return "Invalid Archetype Index \"" + iArchetypeIndex.ToString() + "\"\n";
        }
    }
}
