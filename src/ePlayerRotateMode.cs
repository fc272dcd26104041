/// <summary>
/// How the device's turns aim the camera (the designer variable PlayerInput.GyroMode): always, or, in the hybrid
/// mode of the first fights, not while the device points down to reload and from a new centre after.
/// </summary>
public enum ePlayerRotateMode
{
	GYRO,
	BUTTON
}
