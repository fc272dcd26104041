// Stand-in for the Unity engine's UnityEngine.Resources, TextAsset, WWW and AssetBundle: text assets are read from the
// output folder's Resources/ (the game's src/Resources), prefabs and other assets are those the start registers, and
// WWW reads file:// URLs from disk (there is no network).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public static partial class Resources
	{
		private static readonly string[] sTextExtensions = { ".txt", ".xml", ".bytes", ".csv", ".json", ".html", ".htm", ".yaml", "" };
		private static readonly Dictionary<string, Func<Object>> sBuilders = new Dictionary<string, Func<Object>>();
		private static readonly Dictionary<string, Object> sLoaded = new Dictionary<string, Object>();

		/// <summary>The folder text assets are read from.</summary>
		public static string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources");

		/// <summary>The start's hook: the asset under a path (a prefab, a texture...), built on its first load. Objects
		/// that the builder creates are assets: outside the scene, never awoken; Instantiate makes scene copies.</summary>
		public static void Register(string path, Func<Object> build)
		{
			sBuilders[path] = build;
			sLoaded.Remove(path);
		}

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		/// <summary>A registered asset of the type, else a text asset of the type from the Resources folder, else null.</summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			Object asset = Registered(path);
			if (asset != null && systemTypeInstance.IsInstanceOfType(asset))
			{
				return asset;
			}
			if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
			{
				return null;
			}
			foreach (string ext in sTextExtensions)
			{
				string file = Path.Combine(folder, path + ext);
				if (File.Exists(file))
				{
					return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileNameWithoutExtension(path) };
				}
			}
			return null;
		}

		private static Object Registered(string path)
		{
			Object asset;
			if (sLoaded.TryGetValue(path, out asset) && asset != null)
			{
				return asset;
			}
			Func<Object> build;
			if (!sBuilders.TryGetValue(path, out build))
			{
				return null;
			}
			asset = PlayerLoop.BuildAsset(build);
			sLoaded[path] = asset;
			return asset;
		}

		/// <summary>Forgets built assets (a fresh player builds them again); registrations stay.</summary>
		internal static void Reset() { sLoaded.Clear(); }

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true, progress = 1f }; }
		public static void UnloadAsset(Object assetToUnload) { }
	}

	public partial class TextAsset : Object
	{
		private readonly byte[] mBytes;

		public TextAsset() : this(new byte[0]) { }
		internal TextAsset(byte[] bytes) { mBytes = bytes; }
		public string text { get { return new UTF8Encoding(false).GetString(mBytes).TrimStart('\uFEFF'); } }
		public override string ToString() { return text; }
	}

	/// <summary>A download: file:// URLs are read from disk at once; other URLs fail (there is no network).</summary>
	public partial class WWW : IDisposable
	{
		private readonly byte[] mBytes;

		public WWW(string url)
		{
			this.url = url;
			isDone = true;
			progress = 1f;
			if (!url.StartsWith("file://"))
			{
				error = "Could not resolve host: " + url;
				return;
			}
			string path = Uri.UnescapeDataString(url.Substring("file://".Length));
			if (File.Exists(path))
			{
				mBytes = File.ReadAllBytes(path);
			}
			else
			{
				error = "Couldn't open file " + path;
			}
		}

		public string url { get; private set; }
		public bool isDone { get; private set; }
		public float progress { get; private set; }
		public string error { get; private set; }
		public byte[] bytes { get { return mBytes ?? new byte[0]; } }
		public string text { get { return mBytes == null ? string.Empty : new UTF8Encoding(false).GetString(mBytes); } }
		public AssetBundle assetBundle { get { return mBytes == null ? null : new AssetBundle { name = Path.GetFileName(url) }; } }

		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }
		public void Dispose() { }
	}

	/// <summary>A bundle read from disk. Its contents are engine-packed data that is not read here: it holds no assets.</summary>
	public class AssetBundle : Object
	{
		public void Unload(bool unloadAllLoadedObjects) { }
	}
}
