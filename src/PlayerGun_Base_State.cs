using UnityEngine;

/// <summary>
/// Base class for any FSM state for the player's gun
/// </summary>
public class PlayerGun_Base_State : DoNothingState
{
    protected PlayerGun playerGun;
    public PlayerGun_Base_State(PlayerGun pg) { playerGun = pg; }

    public static bool BlockTransitionFromReload = false;

    /// <summary>
    /// Leaving reload is allowed only while the camera points up or is level (neither up nor down)
    /// and BlockTransitionFromReload is clear.
    /// </summary>
    public bool TransitionFromReload()
    {
        return (SingletonMonoBehaviour<EnvironmentCameraController>.Instance.PointingUp
        || (!SingletonMonoBehaviour<EnvironmentCameraController>.Instance.PointingUp && !SingletonMonoBehaviour<EnvironmentCameraController>.Instance.PointingDown))
        && !BlockTransitionFromReload;
    }
}
