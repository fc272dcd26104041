using System;
using UnityEngine;
 
/// <summary>
/// Runs in the editor too, so the viewport is clamped without entering play mode.
/// </summary>
[ExecuteInEditMode]
public class CameraClamp : MonoBehaviour
{
	#region Public Members
	public float minAspect = 0.66666f;
	public float maxAspect = 3.0f / 4.0f;
	#endregion


	#region Private Members
	private Camera mCamera;
	private float mLastAspect;
	private Action mOnAspectChanged;
    #endregion


    #region Method Definitions
    void Start( )
	{
		mCamera = GetComponent< Camera >( );

		if( !mCamera )
		{
			Debug.LogWarning( "CameraClamp script attached to an object that does not contain a camera" );
			return;
		}

		ClampCameraAspect( );
	}

	void Update( )
	{
		if( !mCamera )
		{
			mCamera = GetComponent< Camera >( );

			if( !mCamera )
			{
				Debug.LogWarning( "CameraClamp script attached to an object that does not contain a camera" );
				return;
			}
		}

		// mLastAspect holds the camera's aspect after clamping, which matches the screen ratio
		// only when the rect fills the screen.
		if( (float)Screen.width / Screen.height != mLastAspect )
			ClampCameraAspect( );
	}

	private void ClampCameraAspect( )
	{
		if( !mCamera )
			return;

		// For a full rect at 1080x1920 (0.5625), height becomes 1080 / (1920 x 0.66666 = 1280) =
		// 0.84375 with y about 0.078. A 1200x1200 view gets width 900/1200 = 0.75 and x = 0.125.
		Rect rect = mCamera.rect;

		// Make sure the aspect isn't smaller if a certain aspect to prevent stretching

		// Clamp vertically ( tall )
		if( mCamera.aspect < minAspect || rect.height < 1.0f )
		{
			// Calculate the expected height after vertically clamping
			float realHeight = mCamera.pixelHeight * minAspect;

			// Multiply by scale factor
			rect.height *= ( mCamera.pixelWidth / realHeight );

			// Clamp at maximum height
			if( rect.height > 1.0f )
				rect.height = 1.0f;

			// Center the rectangle
			rect.y = ( 1.0f - rect.height ) / 2.0f;
			rect.x = ( 1.0f - rect.width ) / 2.0f;

			// Update the rectangle
			mCamera.rect = rect;	
		}

		// Clamp horizontally ( wide )
		if( mCamera.aspect > maxAspect || rect.width < 1.0f )
		{
			// Calculate the expected width after horizontally clamping
			float realWidth = mCamera.pixelHeight * maxAspect;

			// Multiply by scale factor
			rect.width *= ( realWidth / mCamera.pixelWidth ) ;

			// Clamp at maximum width
			if( rect.width > 1.0f )
				rect.width = 1.0f;

			// Center the rectangle
			rect.y = ( 1.0f - rect.height ) / 2.0f;
			rect.x = ( 1.0f - rect.width ) / 2.0f;

			// Update the rectangle
			mCamera.rect = rect;
		}

		// Make sure the rect isn't smaller than the screen (beyond a secondary scale relative to the first)
		if( rect.width < 1.0f && rect.height < 1.0f )
		{
			// Both sides are scaled by the same factor until the larger reaches 1, keeping the
			// clamped shape while filling one axis.
			if( rect.width < rect.height )
			{
				float scale = 1.0f / rect.height;

				rect.height = 1.0f;
				rect.width *= scale;
				rect.x = ( 1.0f - rect.width ) / 2.0f;
				rect.y = ( 1.0f - rect.height ) / 2.0f;
			}
			else
			{
				float scale = 1.0f / rect.width;
				
				rect.width = 1.0f;
				rect.height *= scale;
				rect.y = ( 1.0f - rect.height ) / 2.0f;
				rect.x = ( 1.0f - rect.width ) / 2.0f;
			}

			// Update the rectangle
			mCamera.rect = rect;
		}

		// Listeners run after every clamp, even when the rect did not change.
		mLastAspect = mCamera.aspect;

		// Did we have a listener?
		if( mOnAspectChanged != null )
			mOnAspectChanged( );
	}

	/// <summary>
	/// Adding the same callback twice invokes it twice.
	/// </summary>
	public void AddAspectChangedCallback( Action callback )
	{
		mOnAspectChanged += callback;
	}
	#endregion
}
