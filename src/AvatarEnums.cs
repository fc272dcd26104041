/*
 * Enumerations for avatar animations and avatar body slots, both marked Serializable so
 * serializers that honor that attribute can store their values. Each enum ends with count markers
 * and then aliases that reuse earlier values.
 */
using System;

[Serializable]
public enum AvatarAnimationEnum
{
    safehouse_idle,
    shootout_idle,
    moveLeft,
    moveRight,
    lf_loleg_col,
    lf_upleg_col,
    rt_loleg_col,
    rt_upleg_col,
    lf_loarm_col,
    lf_uparm_col,
    lf_shoulder_col,
    head_col,
    rt_loarm_col,
    rt_uparm_col,
    rt_shoulder_col,
    stomach_col,
    lf_ab_col,
    rt_ab_col,
    shoot,
    die,
    portrait_idle,
    throw_knife,
    throw_powder,
    intro_jump_out_from_car,
    intro_slide_in,
    intro_turn_around,
    transition_to_reload,
    reloading,
    transition_from_reload,
    nut_col,
    intro_runin,
    intro_dropin,
    intro_laugh,
    intro_weaponback,
    intro_fingerpushup,
    intro_zipdown,
    intro_marchsalute,
    intro_guncatch,
    intro_kungfu,
    intro_militarywalk,
    intro_latinadance,
    intro_ninja,
    intro_walkin,
    intro_jumpoutofwater,
    intro_creepywalk,
    intro_poofappear,
    death_head,
    death_stomach,
    death_ab,
    death_groin,
    death_leftarm,
    death_rightarm,
    death_leftleg,
    death_rightleg,
    death_leftshoulder,
    death_rightshoulder,
    /// <summary>
    /// COUNT is 56, the number of distinct entries above it. The aliases after it reuse earlier
    /// values, so they do not change COUNT.
    /// </summary>
    COUNT,
    /// <summary>
    /// Aliases share values: movement_idle equals shootout_idle (1) and fire equals shoot (18). A
    /// switch statement therefore cannot have a case for both names of a pair.
    /// </summary>
    movement_idle = shootout_idle,
    movement_walkleft = moveLeft,
    movement_walkright = moveRight,
    fire = shoot,
    reloading_start = transition_to_reload,
    reloading_loop = reloading,
}

[Serializable]
public enum AvatarSlot
{
    Body,
    Head,
    Head1,
    Head2,
    Legs,
    Legs1,
    Legs2,
    Torso,
    Torso1,
    Torso2,
    Num_BodyParts,
    /// <summary>
    /// Num_BodyParts is 10, counting Body through Torso2. Gun takes the same value 10, and NUM and
    /// UNSUPPORTED are both 11.
    /// </summary>
    Gun = Num_BodyParts,
    NUM,
    UNSUPPORTED = NUM
}
