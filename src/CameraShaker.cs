/*
 * Drives this object's rotation each frame from two effects: one random circular shake and a queue
 * of muzzle-climb kicks that also add a field-of-view offset. StartShake and StartMuzzleClimb set
 * the effects up, and Update advances both and sums their rotations. Update recovers the
 * environment camera's base fov by subtracting last frame's offset, then writes base plus the new
 * offset. The nested climb data reads its curves back through the CameraShaker singleton instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CameraShaker : SingletonMonoBehaviour<CameraShaker>
{
	public GenericCurve muzzleClimbCurve;
	public GenericCurve fovMuzzleClimbCurve;

	public bool Enabled;
	
	private ShakeData shakeData = null;
	private MuzzleClimbManager MCMan;
	
	private float originalFov;
	private float currentFov;
	
	//DEBUG
	public float debug_intensity = 1f;
	public float debug_length = 1f;
	public KeyCode debug_keyToShake = KeyCode.Space;
	
	void Start()
	{
		Enabled = true;
	}
	
	public void StartShake(float intensity, float length)
	{	
		if(!Enabled)
			return;

		// A new shake replaces any running one but carries over its current rotation, so the
		// camera does not snap to zero.
		Vector3? previousRotation = null;			
		
		if(this.shakeData != null)
		{
			previousRotation = shakeData.currentRotation;
		}
		
		shakeData = new ShakeData();
		
		shakeData.length = length;
		shakeData.startDirection = GetRandomDirection()*intensity;
		
		// Random.Range on ints excludes 100, so 51 of the 100 values pick the negative spin.
		if(Random.Range(0, 100) <= 50)
			shakeData.negativeRotate = true;
		
		if(previousRotation != null)
			shakeData.currentRotation = previousRotation.Value;
	}
	
	public void StartMuzzleClimb(float intensity, float length, float positionScale)
	{
		// The manager is created on the first climb; until then Update leaves currentFov
		// unchanged.
		if(MCMan == null)
			MCMan = new MuzzleClimbManager();
		
		MCMan.addMuzzleClimb(intensity, length, positionScale);
	}
	
	protected override void Awake()
	{
		base.Awake();
	}

	void Update()
	{
		if(!Enabled)
			return;
		
		if (UnityEngine.Debug.isDebugBuild)
		{
			if (Input.GetKeyUp(debug_keyToShake))
				StartShake(debug_intensity, debug_length);
		}
		
		//cache the original fov & adjust for current fov effect
		originalFov = SingletonMonoBehaviour<EnvironmentCameraController>.Instance.EnvironmentCamera.fov - currentFov;
		
		Vector3 cumulativeRotation = new Vector3(0f, 0f, 0f);
		
		//if we have shakedata, add the current rotation
		if(shakeData != null)
		{
			shakeData.update();
			cumulativeRotation += shakeData.currentRotation;
		}
		
		//if we have a muzzle climb, add its shake and fov
		if(MCMan != null)
		{
			MCMan.update();
			cumulativeRotation += MCMan.currentRotation;
			currentFov = MCMan.currentFov;
		}
		
		// The rotation is set outright each frame, so once both effects are empty it returns to
		// identity.
		transform.rotation = Quaternion.Euler(cumulativeRotation);
		
		// Example: fov 60 with a previous offset of 2 gives a base of 58; a new offset of 3 writes
		// 61.
		SingletonMonoBehaviour<EnvironmentCameraController>.Instance.EnvironmentCamera.fov = originalFov + currentFov;
		
		//if the shakedata is done, remove it
		if( shakeData != null && shakeData.elapsedTotal >= shakeData.length)
			shakeData = null;
	}
	
	Vector3 GetRandomDirection()
	{
		int counter = 0;
		
		// Retries up to 25 times until the candidate is 45 to 135 degrees from the current shake's
		// start direction, then returns the last candidate.
		Vector3 newDir = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0f).normalized;
		
		//Make sure the angle is different
		while( (Vector3.Angle(newDir, shakeData.startDirection) < 45 || Vector3.Angle(newDir, shakeData.startDirection) > 135)
                && counter < 25)
		{
			newDir = new Vector3(Random.Range(-1f, 1f), Random.Range(0f, 1f), 0f).normalized;
			counter++;
		}
		
		return newDir;
	}
	
	Vector3 GetMuzzleDirection()
	{
		return new Vector3(0f, 0f, 1f);
	}
	
	private class ShakeData
	{
		public bool negativeRotate = false;
		
		public float length;
		public float elapsedTotal;
		
		public Vector3 startDirection = Vector3.forward;		
		public Vector3 currentRotation = Vector3.zero;
		
		/// <summary>
		/// Rotates in the xy plane about z and leaves z unchanged, e.g. (1,0,0) by 90 degrees gives
		/// (0,1,0).
		/// </summary>
		Vector3 rotateVector3(Vector3 v, float angleInDegrees)
		{
			float radians = angleInDegrees * Mathf.Deg2Rad;
			
			float ca = Mathf.Cos(radians);
			float sa = Mathf.Sin(radians);
			
			return new Vector3(v.x * ca - v.y * sa, v.x * sa + v.y * ca, v.z);
		}
		
		public void update()
		{
			// lerp runs from 0 at the start to 1 at length; elapsedTotal is advanced last, so the
			// first call uses 0.
			float lerp = elapsedTotal/length;
			
			float amountToRotate = 360f;
			
			if(negativeRotate)
				amountToRotate *= -1;
			
			Vector3 newRot = rotateVector3(startDirection, Mathf.Lerp(0f, amountToRotate, lerp));
			
			currentRotation += newRot;
			
			// Pulls the accumulated rotation toward zero by lerp; with length 1 at 0.5 seconds the
			// start direction is turned 180 degrees, added, then halved.
			currentRotation = new Vector3(
				Mathf.Lerp(currentRotation.x, 0f, lerp),
				Mathf.Lerp(currentRotation.y, 0f, lerp),
				0f);
			
			elapsedTotal += Time.deltaTime;
		}
	}
	
	private class MuzzleClimbManager
	{
		private Queue<MuzzleClimbData> climbData = new Queue<MuzzleClimbData>();
		
		public Vector3 currentRotation = Vector3.zero;
		
		public float currentFov = 0f;
		
		public void update()
		{
			currentFov = 0f;
			float clmb = 0f;			
			
			if(climbData.Count > 0)
			{
				foreach(MuzzleClimbData data in climbData)
				{
					data.update();
				}
				
				// Only the oldest entry is checked, and at most one is dropped per frame.
				if(climbData.Peek() != null && climbData.Peek().isDone())
					climbData.Dequeue();
				
				foreach(MuzzleClimbData data in climbData)
				{
					clmb += data.climbAmount;
					currentFov += (data.fovAmount * data.fovScalar);
					// The running total is capped by each entry's fovScalar in turn; two entries
					// with scalar 2 and amount 1.5 give 3, capped to 2.
					currentFov = Mathf.Min(currentFov, data.fovScalar);
				}
			}
			
			currentRotation = new Vector3(0, 0, clmb);		
		}
		
		public void addMuzzleClimb(float intensity, float length, float positionScale)
		{
			MuzzleClimbData tempData = new MuzzleClimbData(intensity, length, positionScale);
			climbData.Enqueue(tempData);
		}
		
		private class MuzzleClimbData
		{
			float intensity, totalTime, elapsedTime;
			public float climbAmount;
			public float fovAmount; 
			public float fovScalar;
			
			public MuzzleClimbData(float intensity, float recoveryTime, float fovScalar)
			{
				this.intensity = intensity;
				this.totalTime = recoveryTime;
				this.fovScalar = fovScalar;
			}
			
			public void update()
			{
				elapsedTime += Time.deltaTime;
				
				// Mathf.Min with one value returns it, so linear can pass 1 in the finishing
				// frame.
				float linear = Mathf.Min(elapsedTime/totalTime);
				
				// With a curve unassigned, the previous amount is kept, starting at 0.
				if (SingletonMonoBehaviour<CameraShaker>.Instance.muzzleClimbCurve != null)
				{
					climbAmount = intensity*SingletonMonoBehaviour<CameraShaker>.Instance.muzzleClimbCurve.Evaluate(linear);
				}
				if (SingletonMonoBehaviour<CameraShaker>.Instance.fovMuzzleClimbCurve != null)
				{
					fovAmount = fovScalar*SingletonMonoBehaviour<CameraShaker>.Instance.fovMuzzleClimbCurve.Evaluate(linear);
				}
			}
			
			public bool isDone()
			{
				return elapsedTime >= totalTime;
			}
		}
	}
}
