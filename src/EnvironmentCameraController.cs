using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

//////////////////////////////////////////////////////////////////
//Controls the 3rd person camera and player input
//////////////////////////////////////////////////////////////////
public class EnvironmentCameraController : SingletonMonoBehaviour<EnvironmentCameraController>
{
	/// <summary>
	/// Extra degrees allowed past half the vertical movement limit in accelerometer mode.
	/// </summary>
	const float verticalLimitOffset = 5f;

	private enum EControls
	{
		Default,
		Accelerometer,
		Gyro
	}

	public float cameraSpeedLimit = 100f;
	public float gyroPitchOffset = 40.0f;
	
	public float cameraSpeedLimitTilt = 100.0f;
	public float horizontalMovementRateTilt = 160.0f;
	public float verticalMovementRateTilt = 90.0f;
	public float tiltXOffset = 0.0f;

	public float tiltYOffset = 0.85f;
	
	public float tiltXOffsetAcc = 180.0f;
	public float tiltYOffsetAcc = 35f;	
	public float accInputScaleX = 1.0f;
	public float accInputScaleY = 1.0f;
	public float horizontalMovementRateTiltAcc = 90.0f;
	public float verticalMovementRateTiltAcc = 90.0f;

	public float gunReloadDegreesDown = 60;
	public float gunReloadDegreesUp = 50;
	
	public TaggedAnimPlayer animPlayer;
	
	public bool ignoreInput = false;
	
	bool WasTiltedDown;
	
	//Debug tools
	public bool DrawGizmosWhenUnselected = false;
	
	/// <summary>
	/// Compared against ePlayerRotateMode.BUTTON; it is set only by RecalibrateGyro.
	/// </summary>
	int iGyroMode = 0;
	
	Quaternion virtualRotation = Quaternion.identity;
	private Transform cameraTransform = null;
	private float globalCenterYaw = 0.0f;
	private float cameraInWorldYaw = 0.0f;
	private EControls currentControls = EControls.Default;
	private bool controlsDisabled = false;
	private bool pointingDown = false;
	private bool pointingUp = false;
	private Camera environmentCamera;
	private Camera gunCamera;
	Quaternion quatGyroOriginFwd = Quaternion.identity;
	bool gyroInitialized = false;
	
	// For testing purposes only.
	public static int CHEAT_MODE = 0;

	#region Getters & Setters
	public bool ControlsDisabled
	{
		get { return controlsDisabled; }
		set { controlsDisabled = value; }
	}
	
	public bool PointingDown
	{
		get
		{
			return pointingDown;
		}
	}
	
	public bool PointingUp
	{
		get
		{
			return pointingUp;
		}
	}
	
	public float DebugCameraSpeedLimit
	{
		get
		{
			return cameraSpeedLimit;
		}
		set
		{
			cameraSpeedLimit = value;
		}
	}
	
	
	public float DebugGyroPitchOffset
	{
		get
		{
			return gyroPitchOffset;
		}
		set
		{
			gyroPitchOffset = value;
		}
	}

	public float DebugCameraSpeedLimitTilt
	{
		get
		{
			return cameraSpeedLimitTilt;
		}
		set
		{
			cameraSpeedLimitTilt = value;
		}
	}

	public float DebugHorizontalMovementRateTilt
	{
		get
		{
			return horizontalMovementRateTilt;
		}
		set
		{
			horizontalMovementRateTilt = value;
		}
	}
	 
	public float DebugVerticalMovementRateTilt
	{
		get
		{
			return verticalMovementRateTilt;
		}
		set
		{
			verticalMovementRateTilt = value;
		}
	}
	#endregion
	
	//Used by PlayerUprightWatcher to test if the player is upright in a goal
	public bool TestIfUpright()
	{
		// Gyro input is not read here, as reading it advances the gyro integration by one step.
		// pointingDown is whatever the last rotate step stored.
		if (currentControls != EControls.Gyro)
			GetPlayerInput(true);
		
		Debug.Log("Testing if upright!  Answer: " + (!pointingDown));
		
		return !pointingDown;
	}
	
	public Camera EnvironmentCamera
	{
		get { return environmentCamera; }
	}

	public Camera GunCamera
	{
		get { return gunCamera; }
	}
	
	protected override void Awake()
	{
		base.Awake();
	
		// GetInt returns 0 for a missing key, which is Default. The first run therefore detects
		// the hardware and saves the choice.
		currentControls = (EControls)PlayerPrefs.GetInt("controls");
		
		if(currentControls == EControls.Default)
		{
			// if we have a gyro, we use it. if not, we use the accelerometer.
			if(SystemInfo.supportsGyroscope)
			{
				currentControls = EControls.Gyro;
				Debug.Log ("System supports gyro");
			}
			else
			{
				currentControls = EControls.Accelerometer;
				Debug.Log ("System does NOT support gyro");
			}
			
			PlayerPrefs.SetInt("controls", (int)currentControls);
		}
		
		//initialize gyro for controls if we're using that
		if(currentControls != EControls.Accelerometer)
		{
			// Default was resolved above, so this branch means Gyro.
			Input.gyro.enabled = true;
			
			Quaternion tempQuat = Input.gyro.attitude;
			
			globalCenterYaw = MathUtil.Heading(MathUtil.TransformVector(tempQuat, Vector3.down));
		}
		else
			Input.gyro.enabled = false;

		ignoreInput = false;

		// find the cameras among the components of this object
		foreach(Camera comp in GetComponentsInChildren<Camera>())
		{
			// Cameras are matched by exact object name. A renamed child leaves the matching
			// property null.
			if(comp.gameObject.name == "EnvironmentCamera")
				environmentCamera = comp;
			if(comp.gameObject.name == "GunCamera")
				gunCamera = comp;
		}

		DrawGizmosWhenUnselected = false;

		// NOTE: for now, the camera is disabled at startup since the camera settings are not set correctly at this point.
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Runs only once something activates the object again, since Awake deactivates it. It yields
	/// until DataBundleRuntime exists before reading designer variables.
	/// </summary>
	private IEnumerator Start()
	{
		// Awake can get called before DataBundleRuntime has been initialized, so wait for it here.
		while (DataBundleRuntime.Instance==null)
		{
			yield return null;
		}

		LoadDegreesUpDownFromDesignerVariables();
		tiltXOffsetAcc	= SingletonSpawningMonoBehaviour<DesignerVariables>.Instance.GetVariable("TiltXOffsetAcc",	180f, true);
		tiltYOffsetAcc	= SingletonSpawningMonoBehaviour<DesignerVariables>.Instance.GetVariable("TiltYOffsetAcc",	 35f, true);
		
		cameraTransform = transform;
		// Captured once; both rotate paths measure yaw relative to it.
		cameraInWorldYaw = cameraTransform.rotation.eulerAngles.y;
		
		SingletonMonoBehaviour<GameEventBroker>.Instance.SubscribeForEvent<CameraEnablerEventData>(OnCameraEnable);
	}
	
	public void LoadDegreesUpDownFromDesignerVariables()
	{
		SingletonSpawningMonoBehaviour<DesignerVariables>.Instance.TryGetVariable<float>("GunDesignerVariables","ReloadDegreesUp"	,out gunReloadDegreesUp		, 50,true);		
		SingletonSpawningMonoBehaviour<DesignerVariables>.Instance.TryGetVariable<float>("GunDesignerVariables","ReloadDegreesDown",out gunReloadDegreesDown	, 60,true);
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		if (SingletonMonoBehaviour<GameEventBroker>.Exists)
		{
			SingletonMonoBehaviour<GameEventBroker>.Instance.UnsubscribeForEvent<CameraEnablerEventData>(OnCameraEnable);
		}
	}

	protected void OnCameraEnable(object sender, GameEventData eData)
	{
		// The cast assumes this handler only receives CameraEnablerEventData.
		CameraEnablerEventData data = (CameraEnablerEventData)eData;
		// note: don't check for the existence of the environmentCamera/gunCamera since their values are null (can be called when cameras are disabled).
		if (data.mType == CameraEventData.CameraType.Environment)
			EnvironmentCamera.enabled = data.mbEnable;
		else if (data.mType == CameraEventData.CameraType.Gun)
			GunCamera.enabled = data.mbEnable;
	}
	
	//Calculates new system time on every frame to move towards the goal rotation, then limits the movement so that the user can't
	// go beyond X and Y movement
	void FixedUpdate()
	{
		//Be sure we don't attempt to move while input is disabled or before Start has set up the camera
		if (controlsDisabled || cameraTransform == null)
		{
			return;
		}
	
		// Inside FixedUpdate, Time.deltaTime is the fixed timestep used by the gyro integration
		// and by the Slerp in AccRotateTowards.
		Quaternion playerInput = GetPlayerInput(false);
		
		if(currentControls == EControls.Gyro)
		{
			GyroRotateTowards(playerInput);
		}
		else
		{
			AccRotateTowards(playerInput);
		}	
	}
	
	Quaternion GetPlayerInput(bool justGetValues)
	{	
		// justGetValues reads input even while ignoreInput is set.
		if (ignoreInput && !justGetValues)
		{
			return Quaternion.identity;
		}
		else
		{
			switch (currentControls)
			{
				case EControls.Accelerometer:
					Vector3 v = SingletonMonoBehaviour<Accelerometer>.Instance.GetAcceleration();
					// With rates of 90, offsets of 180 and 35 and scales of 1, v = (0.5, -0.5)
					// gives yaw -(45 + 180) = -225 and pitch -45 + 35 = -10.
					float yawAcc	= v.x * horizontalMovementRateTiltAcc * -accInputScaleX + tiltXOffsetAcc * -accInputScaleX;
					float pitchAcc	= v.y * verticalMovementRateTiltAcc * accInputScaleY + tiltYOffsetAcc * accInputScaleY;
					
					return Quaternion.Euler(new Vector3(pitchAcc, yawAcc, 0));
				case EControls.Gyro:
					return getGyro();
				default:
					return Quaternion.identity;
		 	}
		}
	}
	
	public void RecalibrateGyro()
	{
		// The next GyroRotateTowards takes the current heading as the new centre and origin.
		gyroInitialized = false;
		virtualRotation =  Input.gyro.attitude;
		
		if(SingletonSpawningMonoBehaviour<TutorialManager>.Exists && SingletonSpawningMonoBehaviour<TutorialManager>.Instance.CurrentActiveBranchName == "WelcomeToTheGame")
		{
			//Force hybrid mode for first day, so physical movements turn you ONLY while holding down fire.
			iGyroMode = (int)ePlayerRotateMode.BUTTON;
		}
		else
		{
			SingletonSpawningMonoBehaviour<DesignerVariables>.Instance.TryGetVariable<int>("PlayerInput", "GyroMode", out iGyroMode, 0, false);
		}
	}

	/// <summary>
	/// Sets the reload flags from pitch, then aims the camera relative to the heading captured at
	/// (re)initialisation. Pitch is clamped to half the vertical movement limit either side.
	/// </summary>
	void GyroRotateTowards(Quaternion goalRotation)
	{
		//Initial bounds checking
		Vector2 movementLimits = EnvironmentSettings.MovementLimits/2;

		Quaternion quatCurrentAttitude = goalRotation;
		Vector3 vecForward = MathUtil.TransformVector(quatCurrentAttitude, Vector3.forward);
		//Convert the Y and Z coordinates, because the Gyro is based on the side of the phone facing the player
		vecForward = new Vector3(vecForward.x, vecForward.z, vecForward.y);
		
		Vector3 vecUp = MathUtil.TransformVector(quatCurrentAttitude, Vector3.up);
		vecUp = new Vector3(vecUp.x, vecUp.z, vecUp.y);

		float fPitch = MathUtil.Pitch(vecForward);

		// Down must exceed up for the flags to be exclusive. With 60 and 50, a pitch between 50
		// and 60 sets neither.
		if(fPitch > gunReloadDegreesDown)
		{
			pointingDown = true;
		}
		else
		{
			pointingDown = false;
		}

		if(fPitch < gunReloadDegreesUp)
		{
			pointingUp = true;
		}
		else
		{
			pointingUp = false;
		}

		// In button mode the camera freezes while tilted down, and tilting back up re-centres on
		// the current heading.
		if ( iGyroMode == (int)ePlayerRotateMode.BUTTON )
		{
			if(pointingDown)
			{
				WasTiltedDown = true;
				return;
			}
			
			if(WasTiltedDown)
			{
				gyroInitialized = false;
			}
			
			WasTiltedDown = false;
		}

		float fHeading = MathUtil.Heading(vecForward);

		if(!gyroInitialized)
		{
			globalCenterYaw = fHeading; 
		}

		float fAngleDiff = MathUtil.RotationDir(globalCenterYaw, fHeading);

		fAngleDiff += cameraInWorldYaw;
	
		//Dead zone, so that you can't fly into orbit or into the core (you'd either die or would remain stationary)
		if(fPitch < EnvironmentSettings.DeadZoneDegrees - 90 || //straight up
			fPitch > 90 - EnvironmentSettings.DeadZoneDegrees) //straight down
		{
			// The reload flags are already updated, so they keep working inside the dead zone
			// while the camera holds still.
			return;
		}

		// Applied after the dead-zone test, so that test uses raw pitch.
		fPitch -= gyroPitchOffset;

		//Restrict the y movement to an understandable point to the player (only move 180 degrees about the sphere, vs 360)
		fPitch = Mathf.Clamp(fPitch, -movementLimits.y, movementLimits.y);

		Quaternion quat = Quaternion.identity;

		Quaternion quatCurrentFwdPlay_m_quatGyroOriginFwdINV = Quaternion.AngleAxis(fAngleDiff, Vector3.up) *		//Apply horizontal rotation
			Quaternion.AngleAxis(fPitch, Vector3.right) * quat;													//Apply vertical rotation

		// Only the first step after (re)initialising stores the origin; later steps are measured
		// from it.
		if(!gyroInitialized)
		{
			quatGyroOriginFwd = quatCurrentFwdPlay_m_quatGyroOriginFwdINV;
			gyroInitialized = true;
		}

		Vector3 vecOriginLookVector = MathHelper.GetLookVectorFromQuaternion(quatGyroOriginFwd);
		Vector3 vecLookVector = MathHelper.GetLookVectorFromQuaternion(quatCurrentFwdPlay_m_quatGyroOriginFwdINV);

		//1) Figure out the rotation needed to get from OriginFwd to CurrentFwd
		//2) Decompose the rotation in 2 rotations: about the UP and Right axes.
		
		//1)
		Quaternion quatRotationNeededToLookAtCurrentDir = Quaternion.FromToRotation(vecOriginLookVector, vecLookVector);
		
		//2)
		Vector3 vecPitchYawRot = quatRotationNeededToLookAtCurrentDir.eulerAngles;
		// Only the yaw part of the origin-to-current rotation is kept. Pitch and roll come from
		// the current rotation with its yaw zeroed.
		vecPitchYawRot.x = 0.0f;
		vecPitchYawRot.z = 0.0f;
		Quaternion quatPitchYawRot = Quaternion.Euler(vecPitchYawRot);
		vecPitchYawRot = quatCurrentFwdPlay_m_quatGyroOriginFwdINV.eulerAngles;
		vecPitchYawRot.y = 0.0f;
		Quaternion quatRollRot = Quaternion.Euler(vecPitchYawRot);

		//Change the camera's rotation to the desired value
		transform.localRotation = Quaternion.LookRotation(Vector3.right) * quatPitchYawRot * quatRollRot;



		LimitHorizontalMovement();
	}
	
	Quaternion getGyro()
	{ 		

		Quaternion angularRate = Quaternion.Euler (Input.gyro.rotationRate*Time.deltaTime*Mathf.Rad2Deg);

		virtualRotation *= angularRate;
		
		return virtualRotation;
	}

	void AccRotateTowards(Quaternion goalRotation)
	{	
		// Yaw is shifted by +90 in the editor and by -90 on device.
		if (Application.isEditor)
			 goalRotation.eulerAngles = new Vector3 ( goalRotation.eulerAngles.x, goalRotation.eulerAngles.y + 90, goalRotation.eulerAngles.z);
		else 
			goalRotation.eulerAngles = new Vector3 ( goalRotation.eulerAngles.x, goalRotation.eulerAngles.y - 90, goalRotation.eulerAngles.z);

		// Slerp clamps t to 1. With a 0.02 second step and a limit of 100 (t = 2), the camera
		// reaches the goal every step.
		cameraTransform.localRotation = Quaternion.Slerp(cameraTransform.localRotation, goalRotation, Time.deltaTime*cameraSpeedLimit);
		
		Vector2 movementLimits = EnvironmentSettings.MovementLimits;
		
		float newXAngle = cameraTransform.localRotation.eulerAngles.x;
		float newYAngle = cameraTransform.localRotation.eulerAngles.y - cameraInWorldYaw;

		// eulerAngles lie in 0 to 360, so only the yaw difference can go negative.
		if(newXAngle < 0)
			newXAngle += 360;
		
		if(newYAngle < 0)
			newYAngle += 360;

		//For vertically distorting vibration in the gun
		
		if(newXAngle > gunReloadDegreesDown/2 && newXAngle < gunReloadDegreesDown*2 )
		{
			// With gunReloadDegreesDown at 60 the band is 30 to 120 degrees. Looking up yields
			// angles near 360, outside it.
			pointingDown = true;
		}
		else
		{
			pointingDown = false;
		}

		if(newXAngle < gunReloadDegreesUp/2)
		{
			pointingUp = true;
		}
		else
		{
			pointingUp = false;
		}
		/////////////////////////////////////
		
		//We don't want to rotate if you're pitching over the movement limits vertically
		if(newXAngle < 360 - movementLimits.y/2 + verticalLimitOffset && newXAngle > 180) //if looking from 270 - 360 degrees, in increasing rotation (you're looking higher magnitude upwards)
		{		
		    // With MovementLimits.y of 60 and the offset of 5, pitch is held between 335 (up) and
		    // 35 (down). Either clamp also zeroes roll and takes yaw from the world euler angles.
		    Vector3 euler = new Vector3(360 - movementLimits.y/2 + verticalLimitOffset, cameraTransform.eulerAngles.y, 0f);
		    Quaternion verticalLookLimit = Quaternion.Euler(euler);
		    cameraTransform.localRotation = verticalLookLimit;
		}
			
		if(newXAngle > movementLimits.y/2 + verticalLimitOffset && newXAngle < 180) //If you're looking low enough angle to the ground, you'll max out the vertical limit and then be forced to
		//Only move horizontally
		{		
		    Vector3 euler = new Vector3(movementLimits.y/2 + verticalLimitOffset, cameraTransform.eulerAngles.y, 0f);
		    Quaternion verticalLookLimit = Quaternion.Euler(euler);
		    cameraTransform.localRotation = verticalLookLimit;
		}

		LimitHorizontalMovement();
	}

	// Only allow a limited number of degrees to either side.
	public void LimitHorizontalMovement()
	{
		// These variables are all for debugging visualization
		Vector3 vecUnused;
		Vector3 vecLeftLimit;
		Vector3 vecRightLimit;
		LimitHorizontalMovement(out vecUnused, out vecLeftLimit, out vecRightLimit);
	}
	
	// These in/out params are only used for debugging from calling methods that need to around.
	public void LimitHorizontalMovement(out Vector3 vecCamProjectedFwd, out Vector3 vecLeftLimit, out Vector3 vecRightLimit)
	{
		Vector2 movementLimits = EnvironmentSettings.MovementLimits;

		// NOTE: Sometimes, camera's myCenter<-->projectedFwdVector is exactly opposite of the right limit (or slightly over the line on the wrong side).
		//		 It's best to be consistent where we clamp. Since we always keep the camera's projected down and right vectors to the right
		//			of the myCenter<-->Frwd vector, it seems like it was probably a rounding error, but whatever...it makes the numbers look
		//			weird when debugging hierarchy.
		// So we calculate our own rotations to the left and right to insure we're within the limits.
		// For the sake of selecting the closer vector, we rotate 90 degrees (since all their X values are the same).
		float fAngleToAddForClampingLimits = 90;

		Vector3 vecCameraPos = this.cameraTransform.position;
		Vector3 vecForward = this.cameraTransform.forward;
		// The extra 90 degrees puts the centre on Vector3.right and its side reference on
		// -forward. With MovementLimits.x of 120, the limits sit at yaw 30 and 150.
		vecLeftLimit = Quaternion.AngleAxis(0 - movementLimits.x / 2 + fAngleToAddForClampingLimits, Vector3.up) * Vector3.forward; vecLeftLimit.Normalize();
		Vector3 vecClampExactCenter = Quaternion.AngleAxis(0 + fAngleToAddForClampingLimits, Vector3.up) * Vector3.forward; vecClampExactCenter.Normalize();
		Vector3 vecClampExactCenterRight = Quaternion.AngleAxis(0 + fAngleToAddForClampingLimits, Vector3.up) * Vector3.right; vecClampExactCenterRight.Normalize();
		vecRightLimit = Quaternion.AngleAxis(0 + movementLimits.x / 2 + fAngleToAddForClampingLimits, Vector3.up) * Vector3.forward; vecRightLimit.Normalize();

		// NOTE: we project the point all the way forward since when we're pointing down,
		//			we don't want the forward vector to be 0 (no, do that always project)
		Vector3 vecCameraProjectedAhead = MathHelper.ProjectPointOntoPlane(vecCameraPos, Vector3.up, vecCameraPos + vecForward);

		vecCamProjectedFwd = vecCameraProjectedAhead - vecCameraPos; vecCamProjectedFwd.Normalize();
		// Both limits have the same dot with the centre, so the camera is outside once its angle
		// to the centre reaches half the limit.
		float fLeftLimitDot = Vector3.Dot(vecClampExactCenter, vecLeftLimit);

		if (Vector3.Dot(vecClampExactCenter, vecCamProjectedFwd) <= fLeftLimitDot)
		{
			bool bIsLessThanIt = false;
			// A non-positive dot with the side reference picks the left limit.
			if (Vector3.Dot(vecForward, vecClampExactCenterRight) <= 0)
			{
				bIsLessThanIt = true;
			}
			
			Quaternion quatTargetRot = Quaternion.identity;

			if (bIsLessThanIt)
			{
				quatTargetRot = Quaternion.LookRotation(vecLeftLimit, Vector3.up);
			}
			else
			{
				quatTargetRot = Quaternion.LookRotation(vecRightLimit, Vector3.up);
			}
			
			Quaternion quatCurrentCamRotation = this.cameraTransform.localRotation;
			// Only yaw is replaced; pitch and roll are kept.
			Vector3 vecCamRot = quatCurrentCamRotation.eulerAngles; vecCamRot.y = quatTargetRot.eulerAngles.y; quatCurrentCamRotation = Quaternion.Euler(vecCamRot);
			this.cameraTransform.localRotation = quatCurrentCamRotation;
		}
	}
}
