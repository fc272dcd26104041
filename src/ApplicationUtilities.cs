using UnityEngine;

/// <summary>
/// The application's own object: it sets up the ad placements at launch, fetches the Tapjoy points and asks for the
/// launch placement on resume,
/// receives the native dialogs' answers by name, and remembers the app's shutdown and the Play Games icon position.
/// </summary>
public class ApplicationUtilities : SingletonSpawningMonoBehaviour<ApplicationUtilities>
{
	public static bool HasShutdown;

	/// <summary>The unscaled y offset at which the Play Games icons were last placed.</summary>
	public static float PGSPosition;

	/// <summary>Tapjoy points are fetched on resume only once the start menu has done so first.</summary>
	public bool mDelayTapjoyAnalytics = true;

	public static bool PGSSupported
	{
		get { return AJavaTools.Properties.IsBuildGoogle(); }
	}

	/// <summary>The screen's density against the 160 dpi baseline that the overlay icon sizes are given in.</summary>
	public float ScreenScale()
	{
		return Screen.dpi / 160f;
	}

	protected override void Awake()
	{
		base.Awake();
		DontDestroyOnLoad(gameObject);
		Singleton<GSPlayHavenManager>.Instance.Initialize();
	}

	private void OnApplicationPause(bool paused)
	{
		if (!paused && !mDelayTapjoyAnalytics)
		{
			AAds.Tapjoy.GetPoints();
		}
		if (!paused)
		{
			PlayHavenEvents.OnGameResume();
		}
	}

	protected override void OnApplicationQuit()
	{
		HasShutdown = true;
		base.OnApplicationQuit();
	}
}
