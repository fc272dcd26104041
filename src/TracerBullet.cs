using UnityEngine;

public class TracerBullet : MonoBehaviour 
{
    private const int NUMBER_OF_BURN_FRAMES = 2; //How many frames to burn to flush the trail renderer
    private int burnFrame; //Which frame of the NUMBER_OF_BURN_FRAMES we are in
    private TrailRenderer trailRenderer; //The trail renderer on the bullet
    private float trailRendererTime; //The trail renderer's time
    private float distanceTraveled; //How much distance has been covered by the bullet tracer
    private float tracerMaxDistance = 20; //How far to run the bullet for
    private float distancePerIteration = 3;
    
    // Use this for initialization
    void Awake() 
    {
        trailRenderer = GetComponent<TrailRenderer>();
        trailRendererTime = trailRenderer.time;
        // Trail time stays 0 until the burn frames pass, then this cached value is restored.
        trailRenderer.time = 0.0f;
    }
    
    public void Enable(bool enabled)
    {
        if (enabled)
        {
            burnFrame = 0;
            distanceTraveled = 0.0f;
            trailRenderer.time = 0.0f;
        } 
        else
        {
            // Disabled: no burn counting, no movement, and trail time stays 0 until Enable(true).
            burnFrame = -1;
            distanceTraveled = tracerMaxDistance;
            trailRenderer.time = 0.0f;
        }
    }
    
    public void Reset()
    {
        // Only restarts travel; the burn sequence is not rerun.
        distanceTraveled = 0f;
    }
    
    // Update is called once per frame
    void Update() 
    {
        //Account for burning frames in the trail renderer
        if (burnFrame >= 0)
        {
            burnFrame++;
            
            //Reset
            if (burnFrame >= NUMBER_OF_BURN_FRAMES)
            {
                //Set the burning frame to -1 so we stop counting
                burnFrame = -1;
                trailRenderer.time = trailRendererTime;
            }
            
            return;
        }
        
        //Move the tracer forward
        if (distanceTraveled < tracerMaxDistance)
        {
            // A fixed 3 units per Update regardless of frame time; with a limit of 20 it moves 7
            // times and ends at 21.
            transform.Translate(Vector3.forward * distancePerIteration);
            distanceTraveled += distancePerIteration;
        }
    }
}
