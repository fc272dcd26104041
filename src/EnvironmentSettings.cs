/*
 * Reads the camera dead zone and movement limit designer variables on first use and caches them in
 * static fields for later reads.
 */
using UnityEngine;

public static class EnvironmentSettings 
{
    public static Vector2 cachedLimits = Vector2.zero;
    public static float cachedDeadZone = 0.0f;
    
    public static float DeadZoneDegrees
    {
        get
        {
            // Zero also marks the value as not yet loaded, so a dead zone stored as 0 is looked up
            // again on every read.
            if (cachedDeadZone == 0.0f)
                cachedDeadZone = SingletonSpawningMonoBehaviour<DesignerVariables>.Instance.GetVariable<float>("CameraDeadZoneDegrees", 0f);
            return cachedDeadZone;
        }   
    }
    
    public static Vector2 MovementLimits
    {
        get
        {
            // The same holds here: limits of zero on both axes are fetched again; x is horizontal
            // degrees, y vertical.
            if (cachedLimits == Vector2.zero)
            {
                float horizontalDegOfMotion = SingletonSpawningMonoBehaviour<DesignerVariables>.Instance.GetVariable<float>("CameraDegreesOfHorizontalMotion", 0f);
                float verticalDegOfMotion = SingletonSpawningMonoBehaviour<DesignerVariables>.Instance.GetVariable<float>("CameraDegreesOfVerticalMotion", 0f);
            
                cachedLimits = new Vector2(horizontalDegOfMotion, verticalDegOfMotion);
            }
            return cachedLimits;
        }
    }
}
