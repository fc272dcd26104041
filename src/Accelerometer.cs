using UnityEngine;

/// <summary>
/// Feeds Input.acceleration into a VectorSampleBlender once per LateUpdate and exposes the blended
/// result.
/// </summary>
public class Accelerometer : SingletonMonoBehaviour<Accelerometer> 
{
    private Vector3 acceleration; //! The value of each frame's acceleration sample (well, technically, it's filtered too...)

    // For now, the sample blender is the only way to extract values.
    // See the VectorSampleBlender class declaration for more info.
    private VectorSampleBlender sampleBlender = new VectorSampleBlender();
    
    public void SetSmoothingValues(SmoothingData newValues)
    {
        sampleBlender.SetSmoothingValues(newValues);   
    }
    
    public void setStartingRotation(Quaternion rot)
    {
        sampleBlender.setStartingRotation(rot);
    }
    
    #region Getters
    public bool IsUpright()
    {
        // Tests use the blended x: within ±0.1 is upright, beyond ±0.75 is tilted; values in
        // between satisfy none of them.
        return (GetAcceleration().x > -0.1f && GetAcceleration().x < 0.1f);
    }

    public bool IsTiltedLeft()
    {
        return (GetAcceleration().x < -0.75f);
    }

    public bool IsTiltedRight()
    {
        return (GetAcceleration().x > 0.75f);
    }

    public Vector3 GetAcceleration()
    {
        return new Vector3(acceleration.x, acceleration.y, acceleration.z);
    }
    
    public Vector3 GetScaledAcceleration(float scale)
    {
        return new Vector3(acceleration.x * scale, acceleration.y * scale, acceleration.z * scale);
    }

    /// <summary>
    /// Gets the raw user acceleration with gravity filtered out. acceleration.y is negated due to rotating the weapon 180 in game.
    /// </summary>
    /// <returns>Userground Acceleration gravity filtered out</returns>
    public Vector3 GetAccelerationNoGravity()
    {
        Vector3 groundAcceleration = Input.acceleration;
        
        // A zero blended vector divides by zero here and gives non-finite components.
        float filteredAccelDistance = new Vector3(acceleration.x, acceleration.y, acceleration.z).magnitude;
        
        return new Vector3(
            groundAcceleration.x - (acceleration.x / filteredAccelDistance),
            -(groundAcceleration.y - (acceleration.y / filteredAccelDistance)),
            groundAcceleration.z - (acceleration.z / filteredAccelDistance)
            ); 
    }
    #endregion

    /*! Initialize the sampled acceleration values */
    protected override void Awake()
    {
		base.Awake();

        // Seeded with the raw reading so getters return a value before the first LateUpdate.
        acceleration = Input.acceleration;
        sampleBlender.update(Input.acceleration);
    }

    void LateUpdate()
    {
        sampleBlender.update(Input.acceleration);
        acceleration = sampleBlender.getAccelerationValue();
    }
}
