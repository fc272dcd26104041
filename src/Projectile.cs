using System;
using UnityEngine;

/// <summary>
/// Immutable description of one shot, delivered to listeners through ReactToHitEvent.
/// </summary>
public class Projectile
{
    #region Class Methods

    public Projectile(float damage, string damageType, float damageShakeIntensity, float damageShakeSeconds, object projectileSource, RoundInfo roundInfo)
    {
        Damage = damage;
        DamageType = damageType;
        DamageShakeIntensity = damageShakeIntensity;
        DamageShakeSeconds = damageShakeSeconds;
        ProjectileSource = projectileSource;
        RoundData = roundInfo;
    }

    #endregion Class Methods

    #region Properties

    /// <summary>
    /// Gets the total amount of damage this projectile will have done when it hits.
    /// </summary>
    public float Damage { get; private set; }
    /// <summary>
    /// Gets the type of projectile (such as Bullet, Laser or Missile).
    /// </summary>
    public string DamageType { get; private set; }
    /// <summary>
    /// Gets the intensity of the camera shake that will occur when struck by this projectile.
    /// </summary>
    public float DamageShakeIntensity { get; private set; }
    /// <summary>
	/// Gets how long the camera shake that will occur when struck by this projectile lasts.
    /// </summary>
    public float DamageShakeSeconds { get; private set; }
    /// <summary>
    /// Gets where this projectile came from (player, enemy, etc) as well as record how the projectile was fired.
    /// </summary>
    public object ProjectileSource { get; private set; }
    /// <summary>
    /// Extra information related from the magazine/load out, includes metric, heavy and critical information.
    /// </summary>
    public RoundInfo RoundData { get; private set; }
    #endregion Properties

    #region Static Methods

    /// <summary>
    /// Fires a projectile from the specified camera.
    /// This method is mainly used for player-source projectiles, since requires a ray and a camera.
    /// </summary>
    /// <param name="r">The ray that represents the fired projectile.</param>
    /// <param name="damage">The amount of damage this projectile will have done when it hits.</param>
    /// <param name="damageType">The type of projectile (such as Bullet, Laser or Missile).</param>
    /// <param name="projectileSource">Where this projectile came from (player, enemy, etc) as well as record how the projectile was fired.</param>
    public static Projectile Fire(Ray r, float damage, string damageType, object projectileSource, RoundInfo roundInfo)
    {
        RaycastHit hit;

        //shoot our weapon
        if (Physics.Raycast(r, out hit, 100f))
        {
            // Ray-fired shots never carry camera shake; both shake values are fixed at zero.
            Projectile projectile = new Projectile(damage, damageType, 0.0f, 0.0f, projectileSource, roundInfo);
            // The projectile is both the event sender and the hit payload.
            SingletonMonoBehaviour<GameEventBroker>.Instance.OnEvent(projectile, new ReactToHitEvent(hit, projectile));
            return projectile;
        }

        return null;
    }

    /// <summary>
    /// Fires a projectile.
    /// On the surface this method should be used for non-player-source projectiles.
    /// </summary>
    /// <param name="objectName">The name of the object being targeted.</param>
    /// <param name="damage">The amount of damage this projectile will have done when it hits.</param>
    /// <param name="damageType">The type of projectile (such as Bullet, Laser or Missile).</param>
    /// <param name="damageShakeIntensity">The intensity of the camera shake that will occur when struck by this projectile.</param>
    /// <param name="damageShakeSeconds">The seconds for the camera shake that will occur when struck by this projectile.</param>
    /// <param name="projectileSource">Where this projectile came from (player, enemy, etc) as well as record how the projectile was fired.</param>
    /// <param name="regionHit">The part of the character that was struck.  Used for hit/head shot animations.</param>
    public static Projectile Fire(string objectName, float damage, string damageType, float damageShakeIntensity, float damageShakeSeconds, object projectileSource, AvatarAnimationEnum regionHit, RoundInfo roundInfo)
    {
        // No raycast here: the hit is assumed, so an event is always raised and a non-null
        // projectile returned.
        Projectile projectile = new Projectile(damage, damageType, damageShakeIntensity, damageShakeSeconds, projectileSource, roundInfo);
        SingletonMonoBehaviour<GameEventBroker>.Instance.OnEvent(projectile, new ReactToHitEvent(objectName, regionHit, projectile));
        return projectile;
    }

    #endregion Static Methods

    /// <summary>
    ///  contains additional info about round load out for metric, heavy, or critical rounds.
    /// </summary>
    public class RoundInfo
    {
        /// <summary>
        /// Plain round: not critical, not heavy, zero armor piercing.
        /// </summary>
        public RoundInfo(int projectileCount)
        {
            Critical = false;
            HeavyRound = false;
            ArmorPiercing = 0f;
            ProjectileCount = projectileCount;
        }

        public RoundInfo(int projectileCount, bool crit, bool heavyRound, float armorPiercing)
        {
            Critical = crit;
            HeavyRound = heavyRound;
            ArmorPiercing = armorPiercing;
            ProjectileCount = projectileCount;
        }
        /// <summary>
        /// Gets if this is a critical shot, increasing damage and causing headshot animation. Calculated in Reaction To Hit data.
        /// </summary>
        public bool Critical { get; protected set; }
        /// <summary>
        /// Publicly settable, unlike the other round values, so it can change after the round is
        /// built.
        /// </summary>
        public bool HeavyRound { get; set; }
        /// <summary>
        /// counts how many rounds will be fired in single shot. helps increase base damage when necessary to get proper round damage.
        /// </summary>
        public Int32 ProjectileCount { get; protected set; }
        /// <summary>
        /// Increases damage against hardened enemies.
        /// </summary>
        public float ArmorPiercing { get; protected set; }
    }
}
