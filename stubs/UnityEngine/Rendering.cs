// Stand-in for the Unity engine's rendering types as plain data holders (nothing is drawn): Renderer, MeshRenderer,
// SkinnedMeshRenderer, LineRenderer, TrailRenderer, Material, Shader, Texture, Texture2D, RenderTexture, Mesh,
// MeshFilter, LightmapData/LightmapSettings, QualitySettings.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
	public partial class Renderer : Component
	{
		[SerializeField] private bool mEnabled = true;
		private bool mInstanced;
		public Material[] sharedMaterials = { new Material((Shader)null) { name = "Default-Material" } };

		public bool enabled { get { return mEnabled; } set { mEnabled = value; } }

		public Material sharedMaterial
		{
			get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; }
			set { if (sharedMaterials.Length == 0) sharedMaterials = new Material[1]; sharedMaterials[0] = value; }
		}

		/// <summary>The renderer's own copies of its materials (made on first use), as in the engine.</summary>
		public Material material
		{
			get { Instance(); return sharedMaterial; }
			set { sharedMaterial = value; mInstanced = true; }
		}

		public Material[] materials
		{
			get { Instance(); return sharedMaterials.ToArray(); }
			set { sharedMaterials = value.ToArray(); mInstanced = true; }
		}

		private void Instance()
		{
			if (!mInstanced)
			{
				mInstanced = true;
				sharedMaterials = sharedMaterials.Select(m => m == null ? null : new Material(m) { name = m.name + " (Instance)" }).ToArray();
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public Transform[] bones = new Transform[0];
		public bool updateWhenOffscreen;
	}

	public class LineRenderer : Renderer
	{
		public Color startColor = Color.white, endColor = Color.white;
		public float startWidth = 1f, endWidth = 1f;
		public Vector3[] positions = new Vector3[0];

		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
		public void SetVertexCount(int count) { Array.Resize(ref positions, count); }
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
	}

	public class TrailRenderer : Renderer
	{
		public float time = 5f;
	}

	public partial class Material : Object
	{
		private readonly Dictionary<string, object> mProperties;

		public Shader shader;
		public int renderQueue = 2000;

		public Material(Shader shader)
		{
			this.shader = shader;
			mProperties = new Dictionary<string, object>();
		}

		public Material(Material source)
		{
			shader = source.shader;
			renderQueue = source.renderQueue;
			name = source.name;
			mProperties = new Dictionary<string, object>(source.mProperties);
		}
		public void SetColor(string property, Color value) { mProperties[property] = value; }
		public void SetFloat(string property, float value) { mProperties[property] = value; }
	}

	/// <summary>
	/// Find never returns null here, unlike Unity, where Shader.Find returns null for a name that
	/// has no shader.
	/// </summary>
	public class Shader : Object
	{
		/// <summary>There are no shader files: every name names a shader.</summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public enum TextureFormat
	{
		Alpha8 = 1,
		RGB24 = 3,
		RGBA32 = 4,
		ARGB32 = 5
	}

	public partial class Texture2D : Texture
	{
		private Color[] mPixels;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

		/// <summary>
		/// The mipmap argument is ignored and no mip levels are kept, unlike Unity, which builds a
		/// mip chain when the argument is true.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			base.width = width;
			base.height = height;
			this.format = format;
			mPixels = new Color[width * height];
		}

		public TextureFormat format { get; private set; }
		public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < width && y < height) mPixels[y * width + x] = color; }
		/// <summary>
		/// Empty here, whereas Unity uploads the changed pixels to the GPU; EncodeToPNG reads the
		/// pixels whether or not Apply has run.
		/// </summary>
		public void Apply() { }

		/// <summary>Reads from the active render target; nothing is drawn here, so what it reads is clear.</summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
			for (int y = 0; y < (int)source.height; y++)
			{
				for (int x = 0; x < (int)source.width; x++)
				{
					SetPixel(destX + x, destY + y, Color.clear);
				}
			}
		}

		/// <summary>The pixels as an 8-bit RGBA PNG file.</summary>
		public byte[] EncodeToPNG()
		{
			var raw = new MemoryStream();
			for (int y = height - 1; y >= 0; y--)
			{
				raw.WriteByte(0);
				for (int x = 0; x < width; x++)
				{
					Color c = mPixels[y * width + x];
					foreach (float f in new[] { c.r, c.g, c.b, c.a })
					{
						raw.WriteByte((byte)Mathf.RoundToInt(Mathf.Clamp01(f) * 255f));
					}
				}
			}
			var packed = new MemoryStream();
			using (var z = new ZLibStream(packed, CompressionLevel.Optimal, true))
			{
				raw.WriteTo(z);
			}
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			var header = new List<byte>();
			header.AddRange(BigEndian(width));
			header.AddRange(BigEndian(height));
			header.AddRange(new byte[] { 8, 6, 0, 0, 0 });
			Chunk(png, "IHDR", header.ToArray());
			Chunk(png, "IDAT", packed.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		private static byte[] BigEndian(int v) { return new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }; }

		private static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] body = type.Select(c => (byte)c).Concat(data).ToArray();
			uint crc = 0xFFFFFFFF;
			foreach (byte b in body)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++)
				{
					crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
				}
			}
			s.Write(BigEndian(data.Length), 0, 4);
			s.Write(body, 0, body.Length);
			s.Write(BigEndian((int)~crc), 0, 4);
		}
	}

	public class RenderTexture : Texture
	{
		/// <summary>The render target that ReadPixels reads from.</summary>
		public static RenderTexture active;
		public int depth;

		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
			this.depth = depth;
		}
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector3[] normals = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public Color[] colors = new Color[0];
		public int[] triangles = new int[0];
		public Bounds bounds;

		internal Mesh Copy()
		{
			return new Mesh { name = name + " Instance", vertices = vertices.ToArray(), normals = normals.ToArray(), uv = uv.ToArray(),
				colors = colors.ToArray(), triangles = triangles.ToArray(), bounds = bounds };
		}
	}

	public class MeshFilter : Component
	{
		private bool mInstanced;
		/// <summary>
		/// Starts as an empty Mesh here, whereas a MeshFilter added in Unity has a null sharedMesh.
		/// </summary>
		public Mesh sharedMesh = new Mesh();

		/// <summary>The filter's own copy of its mesh (made on first use), as in the engine.</summary>
		public Mesh mesh
		{
			get
			{
				if (!mInstanced && sharedMesh != null)
				{
					sharedMesh = sharedMesh.Copy();
				}
				mInstanced = true;
				return sharedMesh;
			}
			set { sharedMesh = value; mInstanced = true; }
		}
	}

	public class LightmapData
	{
	}

	public static class LightmapSettings
	{
		public static LightmapData[] lightmaps = new LightmapData[0];
	}

	public static class QualitySettings
	{
		public static string[] names = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
		private static int sLevel = 3;

		/// <summary>
		/// Always returns 3 here, because nothing sets sLevel, whereas Unity returns the project's
		/// current quality level.
		/// </summary>
		public static int GetQualityLevel() { return sLevel; }
	}
}
