/*
 * Builds a weapon's final firing parameters from a base record plus weighted character stats and
 * modifiers, then forces each result into designer-set ranges. The constructor copies the base
 * record and, for every translation row whose Type names a known character stat, adds that stat
 * times the row's coefficient. It then truncates the integer-valued totals, applies projectile and
 * burst modifiers and calls ErrorCheckGunParameters last. That check reaches each property by its
 * GunStatsTypes index through GetStatValue and SetStatValue, comparing against minimum and maximum
 * arrays that cacheRanges loads on first use.
 */
using System;
using UnityEngine;

public class GunStats
{
    /// <summary>
    /// The order must match the statsMinimum and statsMaximum arrays and the designer variable
    /// names built in cacheRanges. GUN_STAT_TYPE_COUNT is the array length, not a stat.
    /// </summary>
    enum GunStatsTypes
    {
        MaxAmmo,
        Damage,
        RefireTime,
        ShootShakeIntensity,
        ShootShakeSeconds,
        DamageShakeIntensity,
        DamageShakeSeconds,
        FovScale,
        ReticleStartSize,
        ReticleEndSize,
        RoundsToEndSize,
        RecoveryPauseTime,
        RecoveryEndToStartTime,
        NumberOfProjectiles,
        ShotsPerTriggerPull,
        ShotsPerBurst,
        GUN_STAT_TYPE_COUNT
    }

    // provides debug ranges since some stats are unbounded
    private float[] statsMinimum = null;
    /// <summary>
    /// Both arrays stay null until cacheRanges fills them, so each instance loads them on its first
    /// range lookup.
    /// </summary>
    private float[] statsMaximum = null;

    /// <summary>
    /// Each translation row contributes character stat × row coefficient to every parameter; rows
    /// whose Type GetStatForType does not recognize are skipped.
    /// </summary>
    public GunStats(StatTranslationSchema baseParamRecord, StatTranslationSchema[] statTranslationTable, CharacterStats characterStats, WeaponTypeEnum weaponType)
    {
        this.Damage = baseParamRecord.damage;
        this.RefireTime = baseParamRecord.refireTime;
        this.ShootShakeIntensity = baseParamRecord.shootShakeIntensity;
        this.ShootShakeSeconds = baseParamRecord.shootShakeSeconds;
        this.DamageShakeIntensity = baseParamRecord.damageShakeIntensity;
        this.DamageShakeSeconds = baseParamRecord.damageShakeSeconds;
        this.FovScale = baseParamRecord.fovScale;
        this.ReticleStartSize = baseParamRecord.reticleStartSize;
        this.ReticleEndSize = baseParamRecord.reticleEndSize;
        this.RoundsToEndSize = baseParamRecord.roundsToEndSize;
        this.RecoveryPauseTime = baseParamRecord.recoveryPauseTime;
        this.RecoveryEndToStartTime = baseParamRecord.recoveryEndToStartTime;

        // Integer parameters accumulate in floats so that fractional contributions add up before
        // being truncated at the end.
        float maxBaseAmmo = baseParamRecord.maxAmmo;
        float projectailesBase = baseParamRecord.numberOfProjectiles;
        float shotPerTriggerPullBase = baseParamRecord.shotsPerTriggerPull;
        float shotsPerBurstBase = baseParamRecord.shotsPerBurst;

        foreach(StatTranslationSchema statTranslationSchema in statTranslationTable)
        {
            float statForType;
            if(GetStatForType(out statForType, statTranslationSchema.Type, characterStats, weaponType))
            {
                // Example: base maxAmmo 30 and an Ammo stat of 2 with ammo percent modifier 0.5
                // gives a stat of 3. A row coefficient of 2.5 then adds 7.5, so the total of 37.5
                // is truncated to MaxAmmo 37.
                maxBaseAmmo += (statForType * statTranslationSchema.maxAmmo);
                projectailesBase += (statForType * statTranslationSchema.numberOfProjectiles);
                shotPerTriggerPullBase += (statForType * statTranslationSchema.shotsPerTriggerPull);
                shotsPerBurstBase += (statForType * statTranslationSchema.shotsPerBurst);

                Damage += (statForType * statTranslationSchema.damage);
                RefireTime += (statForType * statTranslationSchema.refireTime);
                ShootShakeIntensity += (statForType * statTranslationSchema.shootShakeIntensity);
                ShootShakeSeconds += (statForType * statTranslationSchema.shootShakeSeconds);
                DamageShakeIntensity += (statForType * statTranslationSchema.damageShakeIntensity);
                DamageShakeSeconds += (statForType * statTranslationSchema.damageShakeSeconds);
                FovScale += (statForType * statTranslationSchema.fovScale);
                ReticleStartSize += (statForType * statTranslationSchema.reticleStartSize);
                ReticleEndSize += (statForType * statTranslationSchema.reticleEndSize);
                RoundsToEndSize += (statForType * statTranslationSchema.roundsToEndSize);
                RecoveryPauseTime += (statForType * statTranslationSchema.recoveryPauseTime);
                RecoveryEndToStartTime += (statForType * statTranslationSchema.recoveryEndToStartTime);
                             
            }
        }

        // The casts truncate toward zero, so 2.9 becomes 2 and -0.5 becomes 0.
        MaxAmmo = (int)maxBaseAmmo;
        ShotsPerBurst = (int)shotsPerBurstBase;
        ShotsPerTriggerPull = (int)shotPerTriggerPullBase;
        NumberOfProjectiles = (int)projectailesBase;

        // The ProjectileCountSet is a temporary upgrade only. We dont want the value to live 
        // beyond the AC session linked to the modifier.  Therfore we set the base on on upgrade 
        // table and delete any extra from the upgrade system.
        int projectileCountSet = (int)characterStats.ModifierManager.GetOnlyOnceModifierValues(SpecialModifierNamesEnum.ProjectileCountSet).ValueA;
        // A positive set value replaces the computed projectile count outright, while zero or
        // below keeps it. The add modifier then applies on top, so a set value of 3 plus an add of
        // 2 gives 5.
        if(projectileCountSet > 0)
        {
            NumberOfProjectiles = projectileCountSet;
        }
        
        NumberOfProjectiles += (int)characterStats.ModifierManager.GetStackingModifierValues(SpecialModifierNamesEnum.ProjectileCountAdd).ValueA;
        
        // When the burst modifier is present, its value replaces the computed burst count;
        // otherwise the value truncated above is assigned again.
        if(characterStats.ModifierManager.OnlyOnceModifierExists(SpecialModifierNamesEnum.BurstFire))
        {
            ShotsPerBurst = (int)characterStats.ModifierManager.GetOnlyOnceModifierValues(SpecialModifierNamesEnum.BurstFire).ValueA;
        }
        else
        {
            ShotsPerBurst = (int)shotsPerBurstBase;
        }
        
        // Runs last so that range clamping sees every modifier already applied.
        ErrorCheckGunParameters();
    }
    
    //----------------------------------------------------------
    //- Attributes
    //----------------------------------------------------------
    // current or calculated total
    public int MaxAmmo { get; private set; }
    public float Damage { get; private set; }
    public float RefireTime { get; private set; }
    public float ShootShakeIntensity { get; private set; }
    public float ShootShakeSeconds { get; private set; }
    public float DamageShakeIntensity { get; private set; }
    public float DamageShakeSeconds { get; private set; }
    public float FovScale { get; private set; }
    public float ReticleStartSize { get; private set; }
    public float ReticleEndSize { get; private set; }
    public float RoundsToEndSize { get; private set; }
    public float RecoveryPauseTime { get; private set; }    
    public float RecoveryEndToStartTime { get; private set; }
    public int NumberOfProjectiles { get; private set; }
    public int ShotsPerTriggerPull { get; private set; }
    public int ShotsPerBurst { get; private set; }

    /// <summary>
    /// Maps a translation row's Type string to the matching character stat; an unknown name returns
    /// false with 0 so the caller skips the row. Only Ammo is scaled, by 1 plus the weapon type's
    /// ammo percent modifier.
    /// </summary>
    private bool GetStatForType(out float statValue, string statName, CharacterStats cs, WeaponTypeEnum weaponType)
    {
        switch(statName)
        {
            default:
                statValue = 0f;
                return false;
            case "Damage":
                statValue = cs.Damage;
                return true;
            case "Accuracy":
                statValue = cs.Accuracy;
                return true;
            case "Fire_Rate":
                statValue = cs.FireRate;
                return true;
            case "Recoil":
                statValue = cs.Recoil;
                return true;
            case "Ammo":
                // For example, Ammo 4 with a modifier of 0.25 gives 4 + 1 = 5.
                statValue = cs.Ammo + (cs.Ammo * GetAmmoPercentModForWeaponType(cs, weaponType));
                return true;
        }
    }

    /// <summary>
    /// Looks up a modifier whose name is derived from the weapon type and reads its stacking value
    /// from the saved player's modifier manager.
    /// </summary>
    private float GetAmmoPercentModForWeaponType(CharacterStats cs, WeaponTypeEnum weaponType)
    {
        // Handle creation of new ammo percent modifier enums by convention 
        // ex: AssaultRifleAmmoPercent becomes AssaultRifle Ammo percent in the designer bundles.
        string ammoPercentModifierString = string.Format("{0}AmmoPercent", weaponType.ToString());
        
        try
        {
            // In lieu of any other sane way to implement this, we convert the string in the table to
            // the enum, and if success we can look it up. The enum must exist for this work to 
            // happen, and the BasicUpgrades.csv file must end with 'AmmoPercent' for the convention
            // to work. (Which means new weapon types will get an ammo percent modifier by default)
            SpecialModifierNamesEnum modifierName = (SpecialModifierNamesEnum)Enum.Parse(typeof(SpecialModifierNamesEnum), ammoPercentModifierString);
            // Enum.Parse throws ArgumentException when no enum member has the built name, so a
            // weapon type without a matching modifier logs a warning and gets 0.
            return SaveData.Instance.playerSave.PlayerStats.ModifierManager.GetStackingModifierValues(modifierName).ValueA;
        }
        catch(ArgumentException)
        {
            Debug.LogWarning(string.Format("Unable to parse SpecialModifierNamesEnum for ammo percent modifier '{0}'.", ammoPercentModifierString));    
        }
        catch(Exception e)
        {
            // Any other failure during the lookup is logged as an error and also yields 0.
            Debug.LogError(string.Format("Exception occurred trying to process ammo percent modifiers.\nException:{0}\n\nStack Trace:{1}", e.Message, e.StackTrace));
        }

        // return a 0 modifier on a failure
        return 0;
    }
    
    //----------------------------------------------------------
    //- Helper
    //----------------------------------------------------------
    
    private float GetStatValue(GunStatsTypes stat)
    {
        // Returns each stat as a float, widening the integer stats. The -1 result is reached only
        // for values outside the listed cases, such as GUN_STAT_TYPE_COUNT.
        switch ( stat )
        {
            case GunStatsTypes.MaxAmmo:                 { return (float)MaxAmmo; }
            case GunStatsTypes.Damage:                  { return Damage; }
            case GunStatsTypes.RefireTime:              { return RefireTime; }
            case GunStatsTypes.ShootShakeIntensity:     { return ShootShakeIntensity; }
            case GunStatsTypes.ShootShakeSeconds:       { return ShootShakeSeconds; }
            case GunStatsTypes.DamageShakeIntensity:    { return DamageShakeIntensity; }
            case GunStatsTypes.DamageShakeSeconds:      { return DamageShakeSeconds; }
            case GunStatsTypes.FovScale:                { return FovScale; }
            case GunStatsTypes.ReticleStartSize:        { return ReticleStartSize; }
            case GunStatsTypes.ReticleEndSize:          { return ReticleEndSize; }
            case GunStatsTypes.RoundsToEndSize:         { return RoundsToEndSize; }
            case GunStatsTypes.RecoveryPauseTime:       { return RecoveryPauseTime; }
            case GunStatsTypes.RecoveryEndToStartTime:  { return RecoveryEndToStartTime; }
            case GunStatsTypes.NumberOfProjectiles:     { return (float)NumberOfProjectiles; }
            case GunStatsTypes.ShotsPerTriggerPull:     { return (float)ShotsPerTriggerPull; }
            case GunStatsTypes.ShotsPerBurst:           { return (float)ShotsPerBurst; }
        }
        
        // end of this should not happen, but need to return to satisfy compiler errors.
        return -1f;
    }
    
    /// <summary>
    /// Integer stats are truncated when written, so clamping MaxAmmo to a float limit of 12.7
    /// stores 12.
    /// </summary>
    private void SetStatValue(GunStatsTypes stat, float value)
    {
        switch (stat)
        {
            case GunStatsTypes.MaxAmmo:                 { MaxAmmo = (int)value; return; }
            case GunStatsTypes.Damage:                  { Damage = value; return; }
            case GunStatsTypes.RefireTime:              { RefireTime = value; return; }
            case GunStatsTypes.ShootShakeIntensity:     { ShootShakeIntensity = value; return; }
            case GunStatsTypes.ShootShakeSeconds:       { ShootShakeSeconds = value; return; }
            case GunStatsTypes.DamageShakeIntensity:    { DamageShakeIntensity = value; return; }
            case GunStatsTypes.DamageShakeSeconds:      { DamageShakeSeconds = value; return; }
            case GunStatsTypes.FovScale:                { FovScale = value; return; }
            case GunStatsTypes.ReticleStartSize:        { ReticleStartSize = value; return; }
            case GunStatsTypes.ReticleEndSize:          { ReticleEndSize = value; return; }
            case GunStatsTypes.RoundsToEndSize:         { RoundsToEndSize = value; return; }
            case GunStatsTypes.RecoveryPauseTime:       { RecoveryPauseTime = value; return; }
            case GunStatsTypes.RecoveryEndToStartTime:  { RecoveryEndToStartTime = value; return; }
            case GunStatsTypes.NumberOfProjectiles:     { NumberOfProjectiles = (int)value; return; }
            case GunStatsTypes.ShotsPerTriggerPull:     { ShotsPerTriggerPull = (int)value; return; }
            case GunStatsTypes.ShotsPerBurst:           { ShotsPerBurst = (int)value; return; }
        }
    }

    /// <summary>
    /// Loads the ranges lazily on the first call; the min flag selects the lower bound, otherwise
    /// the upper bound is returned.
    /// </summary>
    private float GetMinMaxForStat(GunStatsTypes stat, bool min)
    {
        if (statsMaximum == null || statsMinimum == null)
        {
            cacheRanges();
        }

        if(min)
        {
            return statsMinimum[(int)stat];
        }
        else
        {
            return statsMaximum[(int)stat];
        }
    }

    /// <summary>
    /// Reads "&lt;stat&gt;_min" and "&lt;stat&gt;_max", for example "Damage_min", from the
    /// GunStatRanges designer group for each stat. The outer null check makes repeated calls do
    /// nothing.
    /// </summary>
    private void cacheRanges()
    {
        if (statsMinimum == null || statsMaximum == null)
        {
            statsMinimum = new float[(int)GunStatsTypes.GUN_STAT_TYPE_COUNT];
            statsMaximum = new float[(int)GunStatsTypes.GUN_STAT_TYPE_COUNT];
        
            string strVariableName;
            float statTemp;

            for(int ii = 0; ii < (int)GunStatsTypes.GUN_STAT_TYPE_COUNT; ++ii)
            {
                strVariableName = string.Format("{0}_{1}", ((GunStatsTypes)ii).ToString(), "min");
                // When the lookup reports failure, the entry keeps the array default of 0. A stat
                // with neither bound defined therefore has the range [0,0], and any nonzero value
                // for it is clamped to 0.
                if(DesignerVariables.Instance.TryGetVariable<float>("GunStatRanges", strVariableName, out statTemp, 0.0f, true))
                {
                    statsMinimum[ii] = statTemp;
                }

                strVariableName = string.Format("{0}_{1}", ((GunStatsTypes)ii).ToString(), "max");
                if(DesignerVariables.Instance.TryGetVariable<float>("GunStatRanges", strVariableName, out statTemp, 0.0f, true))
                {
                    statsMaximum[ii] = statTemp;
                }
            }
        }
    }

    private void ErrorCheckGunParameters()
    {
        // For each stat outside its range, an error is logged and the value is clamped with
        // Mathf.Clamp. For example, Damage 120 with range [1,100] becomes 100.
        for (int ii = 0; ii < (int)GunStatsTypes.GUN_STAT_TYPE_COUNT; ++ii)
        {
            if ((GetStatValue((GunStatsTypes)ii) < GetMinMaxForStat((GunStatsTypes)ii, true)) || (GetStatValue((GunStatsTypes)ii) > GetMinMaxForStat((GunStatsTypes)ii, false)))
            {
                string logString = string.Format("Stat value: {0} outside of range w/ a value of {1}, Range = [{2},{3}]",((GunStatsTypes)ii).ToString(), GetStatValue((GunStatsTypes)ii), GetMinMaxForStat((GunStatsTypes)ii, true),GetMinMaxForStat((GunStatsTypes)ii, false));
                Debug.LogError( logString );
                
                SetStatValue((GunStatsTypes)ii, Mathf.Clamp(GetStatValue((GunStatsTypes)ii), GetMinMaxForStat((GunStatsTypes)ii, true), GetMinMaxForStat((GunStatsTypes)ii, false)));
            }
        }

        // Runs after the range clamping: when the end size is smaller than the start size, it is
        // raised to equal it, so the end size is at least the start size.
        if( GetStatValue(GunStatsTypes.ReticleEndSize) < GetStatValue(GunStatsTypes.ReticleStartSize ))
        {
            Debug.LogError( "Gun's value of end size is less than the start size, it will become more accurate!  Values are clamped to match.");
            SetStatValue(GunStatsTypes.ReticleEndSize, GetStatValue(GunStatsTypes.ReticleStartSize));
        }
    }
    
    /// <summary>
    /// Produces a multi-line dump with one "Name: value" line for each computed stat, for logging.
    /// </summary>
    public string GetStatsDebugString()
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();

        sb.Append("------- GunStats --------\n");

        sb.Append("Damage: ").Append(Damage.ToString()).Append("\n");
        sb.Append("MaxAmmo: ").Append(MaxAmmo.ToString()).Append("\n");

        sb.Append("RefireTime: ").Append(RefireTime.ToString()).Append("\n");

        sb.Append("NumberOfProjectiles: ").Append(NumberOfProjectiles.ToString()).Append("\n");
        sb.Append("ShotsPerTriggerPull: ").Append(ShotsPerTriggerPull.ToString()).Append("\n");

        sb.Append("ShootShakeIntensity: ").Append(ShootShakeIntensity.ToString()).Append("\n");
        sb.Append("ShootShakeSeconds: ").Append(ShootShakeSeconds.ToString()).Append("\n");
        sb.Append("DamageShakeIntensity: ").Append(DamageShakeIntensity.ToString()).Append("\n");
        sb.Append("DamageShakeSeconds: ").Append(DamageShakeSeconds.ToString()).Append("\n");

        sb.Append("ReticleStartSize: ").Append(ReticleStartSize.ToString()).Append("\n");
        sb.Append("ReticleEndSize: ").Append(ReticleEndSize.ToString()).Append("\n");

        sb.Append("RoundsToEndSize: ").Append(RoundsToEndSize.ToString()).Append("\n");
        sb.Append("RecoveryPauseTime: ").Append(RecoveryPauseTime.ToString()).Append("\n");
        sb.Append("RecoveryEndToStartTime: ").Append(RecoveryEndToStartTime.ToString()).Append("\n");

        sb.Append("FovScale: ").Append(FovScale.ToString()).Append("\n");

        sb.Append("ShotsPerBurst: ").Append(ShotsPerBurst.ToString()).Append("\n");


        return sb.ToString();
    }
}
