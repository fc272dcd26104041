// Stand-in for the Unity engine's UnityEngine.Physics ray casts against collider bounds, with Ray, RaycastHit, Bounds,
// LayerMask, Collider (BoxCollider, SphereCollider, CapsuleCollider).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static partial class Physics
	{
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance) { return Raycast(ray, out hit, distance, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask)
		{
			RaycastHit[] hits = RaycastAll(ray, distance, layerMask);
			hit = hits.Length > 0 ? hits[0] : default(RaycastHit);
			return hits.Length > 0;
		}

		/// <summary>Every enabled collider of an active object on a layer of the mask that the ray meets within distance,
		/// nearest first.</summary>
		public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask)
		{
			var hits = new List<RaycastHit>();
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
			{
				RaycastHit hit;
				if (c.enabled && ((1 << c.gameObject.layer) & layerMask) != 0 && c.Raycast(ray, out hit, distance))
				{
					hits.Add(hit);
				}
			}
			// Sorts the hits nearest first, so Raycast returns the closest one; Unity's RaycastAll
			// leaves the order of its results undefined.
			return hits.OrderBy(h => h.distance).ToArray();
		}
	}

	public struct Ray
	{
		private Vector3 mOrigin;
		private Vector3 mDirection;

		public Ray(Vector3 origin, Vector3 direction) { mOrigin = origin; mDirection = direction.normalized; }

		public Vector3 origin { get { return mOrigin; } set { mOrigin = value; } }
		public Vector3 direction { get { return mDirection; } set { mDirection = value.normalized; } }
		public Vector3 GetPoint(float distance) { return mOrigin + mDirection * distance; }
		public override string ToString() { return "Origin: " + mOrigin + ", Dir: " + mDirection; }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;
	}

	public struct Bounds
	{
		public Vector3 center;
		public Vector3 extents;

		public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }

		public void SetMinMax(Vector3 min, Vector3 max) { extents = (max - min) * 0.5f; center = min + extents; }
		public void Encapsulate(Vector3 p) { SetMinMax(Vector3.Min(min, p), Vector3.Max(max, p)); }

		/// <summary>Slab test; distance is where the ray enters (0 when it starts inside).</summary>
		public bool IntersectRay(Ray ray, out float distance)
		{
			float near = 0f, far = Mathf.Infinity;
			distance = 0f;
			for (int i = 0; i < 3; i++)
			{
				float o = ray.origin[i], d = ray.direction[i], lo = min[i], hi = max[i];
				if (Mathf.Abs(d) < 1E-8f)
				{
					if (o < lo || o > hi)
					{
						return false;
					}
					continue;
				}
				float t1 = (lo - o) / d, t2 = (hi - o) / d;
				near = Mathf.Max(near, Mathf.Min(t1, t2));
				far = Mathf.Min(far, Mathf.Max(t1, t2));
				if (near > far)
				{
					return false;
				}
			}
			distance = near;
			return true;
		}

		public override string ToString() { return "Center: " + center + ", Extents: " + extents; }
	}

	public struct LayerMask
	{
		/// <summary>The project's layer names (the engine's built-in ones; the start names the game's own).</summary>
		public static readonly string[] layerNames = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
			"", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "" };

		public static int NameToLayer(string layerName) { return string.IsNullOrEmpty(layerName) ? -1 : System.Array.IndexOf(layerNames, layerName); }
	}

	/// <summary>A collider: its world bounds follow the transform. Ray casts meet those bounds (a sphere for SphereCollider).</summary>
	public partial class Collider : Component
	{
		[SerializeField] private bool mEnabled = true;

		public bool enabled { get { return mEnabled; } set { mEnabled = value; } }
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

		public virtual bool Raycast(Ray ray, out RaycastHit hit, float distance)
		{
			hit = default(RaycastHit);
			Bounds b = bounds;
			float d;
			// A ray that starts inside the bounds hits here at distance 0, whereas Unity's ray
			// casts do not detect a collider that contains the ray's origin.
			if (!b.IntersectRay(ray, out d) || d > distance)
			{
				return false;
			}
			Vector3 p = ray.GetPoint(d);
			Vector3 n = Vector3.zero;
			float best = Mathf.Infinity;
			for (int i = 0; i < 3; i++)
			{
				float toMin = Mathf.Abs(p[i] - b.min[i]), toMax = Mathf.Abs(p[i] - b.max[i]);
				if (Mathf.Min(toMin, toMax) < best)
				{
					best = Mathf.Min(toMin, toMax);
					n = Vector3.zero;
					n[i] = toMin < toMax ? -1f : 1f;
				}
			}
			hit = new RaycastHit { collider = this, point = p, normal = n, distance = d };
			return true;
		}

		/// <summary>The world box around a local box of the transform.</summary>
		protected Bounds WorldBox(Vector3 localCenter, Vector3 localSize)
		{
			Bounds local = new Bounds(localCenter, localSize);
			Bounds world = new Bounds(transform.TransformPoint(localCenter), Vector3.zero);
			for (int i = 0; i < 8; i++)
			{
				Vector3 corner = new Vector3((i & 1) == 0 ? local.min.x : local.max.x, (i & 2) == 0 ? local.min.y : local.max.y, (i & 4) == 0 ? local.min.z : local.max.z);
				world.Encapsulate(transform.TransformPoint(corner));
			}
			return world;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		/// <summary>
		/// The ray meets the axis-aligned world box around a rotated box, so it can hit empty
		/// corners that Unity, which tests the oriented box itself, would miss.
		/// </summary>
		public override Bounds bounds { get { return WorldBox(center, size); } }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		private float WorldRadius
		{
			get { Vector3 s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))); }
		}

		public override Bounds bounds { get { float r = WorldRadius; return new Bounds(transform.TransformPoint(center), Vector3.one * (2f * r)); } }

		public override bool Raycast(Ray ray, out RaycastHit hit, float distance)
		{
			hit = default(RaycastHit);
			Vector3 c = transform.TransformPoint(center);
			float r = WorldRadius;
			Vector3 oc = ray.origin - c;
			float b = Vector3.Dot(oc, ray.direction), disc = b * b - (oc.sqrMagnitude - r * r);
			if (disc < 0f)
			{
				return false;
			}
			float d = -b - Mathf.Sqrt(disc);
			if (d < 0f)
			{
				// A ray starting inside the sphere hits at distance 0 here, unlike Unity, which
				// does not detect a collider around the ray's origin.
				d = oc.sqrMagnitude <= r * r ? 0f : -1f;
			}
			if (d < 0f || d > distance)
			{
				return false;
			}
			Vector3 p = ray.GetPoint(d);
			hit = new RaycastHit { collider = this, point = p, normal = (p - c).normalized, distance = d };
			return true;
		}
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2f;
		public int direction = 1;

		public override Bounds bounds
		{
			get
			{
				Vector3 size = Vector3.one * (2f * radius);
				size[direction] = Mathf.Max(height, 2f * radius);
				// Ray casts meet this axis-aligned box rather than the rounded capsule shape that
				// Unity tests.
				return WorldBox(center, size);
			}
		}
	}
}
