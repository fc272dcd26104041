using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Contains the three 3D scales needed for scaling accelerometer values
/// Originally this was used to set up smoothing, but blending requires a lot more data now.
/// Keeping the same naming convention for now.
/// </summary>
public class SmoothingData
{    
    /// <summary>
    /// Used by the legacy blend only, as the weight of a new sample: 0.11 moves the x result 11% of
    /// the way toward each new reading.
    /// </summary>
    public float smoothingX = 11.0f / 100.0f; //Value for x parameter smoothing.  Significantly different values
    public float smoothingY = 12.5f / 100.0f; //Value for y parameter smoothing  Significantly different values
    public float smoothingZ = 12.5f / 100.0f; //Value for z parameter smoothing  Appears to have little stability impact
}

/// <summary>
/// The sample blender converts a continuous stream of Vector3 samples into a single smoother Vector3 sample
/// The idea is to blend several vectors into one more stable vector.  This blending can be performed in multiple ways,
/// preset by the BlendMode enum.
/// The current BlendModes preset are:
/// NONE/UNBLENDED -- The most recent value is passed along without modification.
/// LEGACY -- This mimics the old behavior of the accelerometer; uses a static precalculated ratio of the new value to the old value, regardless of time.
/// LINEAR -- Adds all the samples together, and divides by the number of samples.
/// DIMINSHING_RETURN -- Like linear, but weighs newer samples more than older samples. Each sample carries a diminishing percentage of the weight of the next.  
///                      Higher numSamples can give you smoother results, at the cost of a longer reaction time.
/// 
/// The numSamples variable determines how many samples get blended together at any time before the buffer is recalculated.  Is currently hardcoded to 15.  Could be used to make it more or less responsive
/// The clampSamples and clampVector parameters allow you to limit samples to a certain vector size, regardless
/// of how extreme the acceleration sample actually is.  This appears to achieve little over blending in this
/// particular application.
/// The smoothingData values determine how much each new sample affects the average value.  This only works for the LEGACY blend mode.
/// </summary>
public class VectorSampleBlender
{
    /// <summary>
    /// SetSmoothingValues stores the caller's object, so later edits to it change blending.
    /// </summary>
    public SmoothingData smoothingData = new SmoothingData (); //! Smoothing values

    /// <summary>
    /// Enumerated oldest first; holds at most numSamples entries after each update.
    /// </summary>
    Queue<Vector3> samples = new Queue<Vector3>();
    private Vector3 finalBlend; //! Result of the blend calculation
    
    private BlendMode blendMode; //! BlendMode for calculating final blend
    
    private int numSamples; //! Max number of samples in the queue.
            
    private bool normalizeSamples = true; //! Determines if the samples are normalized first.
    private bool clampSamples; //! Determines if the samples have restricted Vector sizes before the get blended
    /// <summary>
    /// Clamping runs before normalizing, so with normalizing on it changes direction, not the final
    /// length.
    /// </summary>
    private Vector3 clampVector = new Vector3 (0.5f,0.5f,0.5f); //! Maximum individual vector sizes if the sample vectors are clamped.
    
    private bool initialized; //! Keeps track of whether or not we have initialized our sampling data yet.
    
    private Quaternion originOri; //! The original rotation of the ACC when we first started
    
    private float verticalLimitOffset = 5.0f; //! Vertical offset from the limits
    
    // The names for the different ways in which we can collapse the samples.
    private enum BlendMode
    {
        LEGACY = 0,
        LINEAR,
        LINEAR_OVER_TIME,
        DIMINSHING_RETURN,
        NONE,
        COUNT
    }
    
    #region Conctructor(s)/Destructor(s)
    public VectorSampleBlender ()
    {
        // blendMode is assigned only here, so getAccelerationValue always uses diminishingAverage.
        blendMode = BlendMode.DIMINSHING_RETURN;
        finalBlend.x = 0.0f;
        finalBlend.y = 0.0f;
        finalBlend.z = 0.0f;
        
        // Accelerometer adds one sample per frame, so this spans about 15 frames.
        numSamples = 15;

        clampSamples = false;        
    }
    #endregion

    #region Setters/Getters

    /// <summary>
    /// Sets the smoothing valyes for an Accelerometer.
    /// </summary>
    /// <param name="newValues">A <see cref="SmoothingData"/> that contains the x,y,z smoothing values.</param>
    public void SetSmoothingValues(SmoothingData newValues)
    {
        smoothingData = newValues;
    }
    
    /// <summary>
    /// Sets the starting rotation we want to limit by
    /// </summary>
    public void setStartingRotation(Quaternion rot)
    {
        originOri = rot;
    }
    #endregion
	
    /// <summary>
    /// Adds a raw acceleration sample to the queue of samples
    /// </summary>
    /// <param name="inputSample"> 
    /// A <see cref="Vector3"/>: the incoming samples
    /// </param>
    public void update (Vector3 inputSample)
    {
        if (initialized)
        {
            Console.WriteLine(String.Format("raw sample: {0}. {1}. {2}", inputSample.x, inputSample.y, inputSample.z));
        
            Vector2 limits = EnvironmentSettings.MovementLimits;
            
            Quaternion sampleOri = Quaternion.FromToRotation(new Vector3(1.0f, 0.0f, 0.0f), inputSample);
            // x,y,z are pitch, yaw, roll
            // find out the distance from origin for each
            Console.WriteLine(String.Format("sampleOri (radians): {0}. {1}. {2}", sampleOri.eulerAngles.x, sampleOri.eulerAngles.y, sampleOri.eulerAngles.z));
            // Differences are wrapped into [0, 360) below; values above 180 lie on the negative
            // side of the origin.
            float diffPitch = sampleOri.eulerAngles.x - originOri.eulerAngles.x;
            float diffYaw = sampleOri.eulerAngles.y - originOri.eulerAngles.y;
            
            // clamp the values to the valid range
            if (diffPitch < 0f)
                diffPitch += 360.0f;
            
            if (diffYaw < 0f)
                diffYaw += 360.0f;


            if (diffPitch < (360.0f - limits.x / 2.0f) && diffPitch > 180.0f)
                sampleOri.eulerAngles = new Vector3(sampleOri.eulerAngles.x, 360.0f - limits.x / 2.0f, 0.0f);
            
            if (diffPitch > limits.x / 2.0f && diffPitch < 180.0f)
                sampleOri.eulerAngles = new Vector3(sampleOri.eulerAngles.x, limits.x / 2.0f, 0.0f);
            
            if (diffYaw < (360.0f - limits.y / 2.0f + verticalLimitOffset) && diffYaw > 180.0f)
                sampleOri.eulerAngles = new Vector3(360.0f - limits.y / 2.0f + verticalLimitOffset, sampleOri.eulerAngles.y, 0.0f);

            if (diffYaw > (limits.y / 2.0f + verticalLimitOffset) && diffYaw < 180.0f)
                sampleOri.eulerAngles = new Vector3(limits.y / 2.0f + verticalLimitOffset, sampleOri.eulerAngles.y, 0.0f);
            
            Console.WriteLine(String.Format("camera Rot X: {0}, Y: {1}", diffPitch, diffYaw));

            float cosYaw = Mathf.Cos(sampleOri.eulerAngles.x);
            float sinYaw = Mathf.Sin(sampleOri.eulerAngles.x);
            float cosPitch = Mathf.Cos(sampleOri.eulerAngles.y);
            float sinPitch = Mathf.Sin(sampleOri.eulerAngles.y);

            Vector3 adjustedSample = new Vector3(cosYaw * cosPitch,
                                                 sinYaw * cosPitch,
                                                 sinPitch);

            Console.WriteLine(String.Format("finalized sample: {0}. {1}. {2}\n", adjustedSample.x, adjustedSample.y, adjustedSample.z));

            samples.Enqueue(adjustedSample);
        }
        else
        {
            // Apply sample preprocessing, if requested
            Vector3 newSample;
            if (clampSamples)
            {
                newSample.x = Mathf.Clamp(inputSample.x, -clampVector.x, clampVector.x);
                newSample.y = Mathf.Clamp(inputSample.y, -clampVector.y, clampVector.y);
                newSample.z = Mathf.Clamp(inputSample.z, -clampVector.z, clampVector.z);
            }
            else
            {
                newSample.x = inputSample.x;
                newSample.y = inputSample.y;
                newSample.z = inputSample.z;
            }
            
            //Normalized to -1 - 1
            if(normalizeSamples)
            {
                // A zero vector normalizes to zero rather than failing.
                Vector3 normalizedSample = newSample.normalized;
                samples.Enqueue (normalizedSample);
            }
            else
            {
                samples.Enqueue (newSample);
            }
        }

        // Each call adds exactly one sample, so a single dequeue keeps the count at numSamples.
        if (samples.Count > numSamples)
        {
            samples.Dequeue();
        }
    }
    
    /// <summary>
    /// Gets the final blended accleration value.
    /// The calculation used is based on this class's blendMode
    /// </summary>
    /// <returns> 
    /// A <see cref="Vector3"/> The final blended Vector.
    /// </returns>
    public Vector3 getAccelerationValue ()
    {
        // LEGACY and any value without a case use legacyBlend.
        switch(blendMode)
        {
            case BlendMode.NONE:
                return unblended();
            case BlendMode.LINEAR:
                return linearBlend();
            case BlendMode.LINEAR_OVER_TIME:
                return linearOverTimeBlend();
            case BlendMode.DIMINSHING_RETURN:
                return diminishingAverage();
            case BlendMode.LEGACY:
            default:
                return legacyBlend();
        }        
    }
    
    /// <summary>
    /// Takes the most recent vector in the queue and returns it without modification. Dequeues until 1 step remains
    /// </summary>
    /// <returns> 
    /// A <see cref="Vector3"/> The last sample added to the queue
    /// </returns>
    private Vector3 unblended()
    {
        // Discards the history, so switching modes loses it. Peek throws InvalidOperationException
        // on an empty queue, so at least one update must come first.
        while (samples.Count > 1)
        {
            samples.Dequeue();
        }
        finalBlend = samples.Peek ();
        return finalBlend;
    }
    
    /// <summary>
    /// Modifies the most recent sample by a constant ratio.
    /// </summary>
    /// <returns> 
    /// A <see cref="Vector3"/> The result of the legacy calculation.
    /// </returns>
    private Vector3 legacyBlend()
    {
        while (samples.Count > 1)
        {
            samples.Dequeue();
        }

        // With no sample the previous result is returned unchanged. Example with x smoothing 0.11,
        // start 0 and samples of x 1: 0.11, then 0.2079.
        if (samples.Count > 0)
        {
            Vector3 sample = samples.Peek ();
            finalBlend.x = sample.x * smoothingData.smoothingX + finalBlend.x * (1.0f - smoothingData.smoothingX);
            finalBlend.y = sample.y * smoothingData.smoothingY + finalBlend.y * (1.0f - smoothingData.smoothingY);
            finalBlend.z = sample.z * smoothingData.smoothingZ + finalBlend.z * (1.0f - smoothingData.smoothingZ);
        }

        return finalBlend;
    }

    /// <summary>
    /// Finds the average of each component of all the samples.
    /// </summary>
    /// <returns> 
    /// A <see cref="Vector3"/> The result of the linear average. 
    /// </returns>
    private Vector3 linearBlend()
    {

        Vector3 runningTotal = new Vector3(0.0f, 0.0f, 0.0f);


        foreach(Vector3 current in samples)
        {
            runningTotal =  runningTotal + current;
        }
        // An empty queue divides zero by zero and yields NaN components.
        runningTotal /= (float)(samples.Count);

        finalBlend = runningTotal;
        
        return runningTotal;
    }
    
    private Vector3 linearOverTimeBlend()
    {
        // Same computation as linearBlend; no weighting by time is applied.
        Vector3 runningTotal = new Vector3(0.0f, 0.0f, 0.0f);
        
        
        foreach(Vector3 current in samples)
        {
            runningTotal =  runningTotal + current;
        }
        runningTotal /= (float)(samples.Count);
        
        finalBlend = runningTotal;
        
        return runningTotal;
    }
    
    /// <summary>
    /// Uses a diminishing weight algorithm to calculate the new average
    /// </summary>
    /// <returns> 
    /// A <see cref="Vector3"/> The result of the calculation.
    /// </returns>
    private Vector3 diminishingAverage()
    {
        Vector3 runningTotal = new Vector3(0.0f, 0.0f, 0.0f);
        float runningWeight = 1.0f; // The oldest sample has a weight of 1 (times value), each newer one weighs one more
        
        foreach(Vector3 current in samples)
        {
            runningTotal = runningTotal + (current * runningWeight);
            runningWeight++;
        }
        // The divisor is n + n(n-1)/2 = n(n+1)/2, the sum of weights 1..n. With 15 samples it is
        // 120 and the newest carries 15/120 = 12.5%. An empty queue yields NaN.
        runningTotal /= samples.Count + ((samples.Count * (samples.Count - 1)) / 2.0f);
        
        finalBlend = runningTotal;
        
        return runningTotal;
    }
}
