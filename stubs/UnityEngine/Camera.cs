// Stand-in for the Unity engine's UnityEngine.Camera (perspective and orthographic projection between screen,
// viewport and world), Screen and SystemInfo (the device's values; its id is made once and kept in the device's folder).
using System.Linq;

namespace UnityEngine
{
	public partial class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);
		public float depth;

		/// <summary>The old name of fieldOfView.</summary>
		public float fov { get { return fieldOfView; } set { fieldOfView = value; } }

		/// <summary>Clears the camera's target: nothing is drawn here.</summary>
		public void DoClear() { }

		/// <summary>The first enabled camera tagged "MainCamera".</summary>
		public static Camera main
		{
			get { return allCameras.FirstOrDefault(c => c.CompareTag("MainCamera")); }
		}

		public static Camera[] allCameras
		{
			get { return FindObjectsOfType<Camera>().Where(c => c.enabled).OrderBy(c => c.depth).ToArray(); }
		}

		public Rect pixelRect
		{
			get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); }
		}
		public float pixelWidth { get { return pixelRect.width; } }
		public float pixelHeight { get { return pixelRect.height; } }
		public float aspect { get { Rect r = pixelRect; return r.height > 0f ? r.width / r.height : 1f; } }

		/// <summary>Half the view's width and height at distance 1 (perspective) or in world units (orthographic).</summary>
		private Vector2 HalfExtent
		{
			get
			{
				float h = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
				return new Vector2(h * aspect, h);
			}
		}

		/// <summary>Screen pixels to [-1, 1] across the camera's rect.</summary>
		private Vector2 ToNormalized(Vector3 screen)
		{
			Rect r = pixelRect;
			return new Vector2((screen.x - r.x) / r.width * 2f - 1f, (screen.y - r.y) / r.height * 2f - 1f);
		}

		private Vector3 FromNormalized(float nx, float ny, float z)
		{
			Rect r = pixelRect;
			return new Vector3(r.x + (nx + 1f) * 0.5f * r.width, r.y + (ny + 1f) * 0.5f * r.height, z);
		}

		/// <summary>A ray from the near plane through the screen point.</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector2 n = ToNormalized(position);
			Vector2 h = HalfExtent;
			if (orthographic)
			{
				Vector3 local = new Vector3(n.x * h.x, n.y * h.y, nearClipPlane);
				return new Ray(transform.position + transform.rotation * local, transform.forward);
			}
			Vector3 dir = transform.rotation * new Vector3(n.x * h.x, n.y * h.y, 1f);
			return new Ray(transform.position + dir * nearClipPlane, dir);
		}

		/// <summary>Screen pixels and z, the distance in front of the camera.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			Vector2 h = HalfExtent;
			float scale = orthographic ? 1f : local.z;
			return FromNormalized(local.x / (h.x * scale), local.y / (h.y * scale), local.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector2 n = ToNormalized(position);
			Vector2 h = HalfExtent;
			float scale = orthographic ? 1f : position.z;
			return transform.position + transform.rotation * new Vector3(n.x * h.x * scale, n.y * h.y * scale, position.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			Rect r = pixelRect;
			return ScreenToWorldPoint(new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z));
		}
	}

	/// <summary>The device's screen; the start sets width and height.</summary>
	public static partial class Screen
	{
		public static int width = 960;
		public static int height = 640;
		public static float dpi = 160f;
		public static int sleepTimeout = SleepTimeout.SystemSetting;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	/// <summary>The device's facts; the start may set them.</summary>
	public static partial class SystemInfo
	{
		public static string deviceName = System.Environment.MachineName;
		/// <summary>The device's own id: made at its first start and kept in a file under Application.persistentDataPath.</summary>
		public static string deviceUniqueIdentifier
		{
			get
			{
				string file = System.IO.Path.Combine(Application.persistentDataPath, "DeviceID.txt");
				if (!System.IO.File.Exists(file))
				{
					System.IO.File.WriteAllText(file, System.Guid.NewGuid().ToString("N"));
				}
				return System.IO.File.ReadAllText(file);
			}
		}
		public static bool supportsGyroscope = true;
	}
}
