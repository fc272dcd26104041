// Stand-in for the update system's bundle loader: loads asset bundles from the bundle cache that UpdateSystem fills,
// keeps them by name and unloads them.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class BundleLoader
{
	private static readonly Dictionary<string, AssetBundle> sBundles = new Dictionary<string, AssetBundle>();
	private static Dictionary<string, int> sAssetInfo;

	public static string CacheFolder
	{
		get { return Path.Combine(Application.persistentDataPath, "BundleCache"); }
	}

	/// <summary>The cached bundles and their versions, as the cache's bundles.txt lists them ("name version" a line).</summary>
	public static Dictionary<string, int> AssetInfo
	{
		get
		{
			if (sAssetInfo == null)
			{
				sAssetInfo = ReadBundleList(Path.Combine(CacheFolder, "bundles.txt"));
			}
			return sAssetInfo;
		}
	}

	public static Dictionary<string, int> ReadBundleList(string path)
	{
		Dictionary<string, int> list = new Dictionary<string, int>();
		if (File.Exists(path))
		{
			foreach (string line in File.ReadAllLines(path))
			{
				string[] words = line.Split(new char[] { ' ', '\t' }, System.StringSplitOptions.RemoveEmptyEntries);
				if (words.Length == 2)
				{
					list[words[0]] = int.Parse(words[1]);
				}
			}
		}
		return list;
	}

	public static void SaveAssetInfo()
	{
		Directory.CreateDirectory(CacheFolder);
		List<string> lines = new List<string>();
		foreach (KeyValuePair<string, int> entry in AssetInfo)
		{
			lines.Add(entry.Key + " " + entry.Value);
		}
		File.WriteAllLines(Path.Combine(CacheFolder, "bundles.txt"), lines);
	}

	public static IEnumerator LoadBundle(string bundleName)
	{
		if (sBundles.ContainsKey(bundleName))
		{
			yield break;
		}
		if (!AssetInfo.ContainsKey(bundleName))
		{
			Debug.LogError("BundleLoader: no cached bundle " + bundleName);
			yield break;
		}
		WWW www = new WWW(new System.Uri(Path.Combine(CacheFolder, bundleName)).AbsoluteUri);
		while (!www.isDone)
		{
			yield return null;
		}
		if (!string.IsNullOrEmpty(www.error))
		{
			Debug.LogError("BundleLoader: " + www.error);
			yield break;
		}
		sBundles[bundleName] = www.assetBundle;
	}

	public static IEnumerator UnloadAllBundles()
	{
		foreach (AssetBundle bundle in sBundles.Values)
		{
			bundle.Unload(true);
		}
		sBundles.Clear();
		yield return null;
	}

	/// <summary>Forgets the cached bundle list; it is read again when next needed.</summary>
	public static void UnloadAssetInfo()
	{
		sAssetInfo = null;
	}

	/// <summary>Assets are loaded through Resources here, never out of a bundle, so there is no bundle copy to free.</summary>
	public static void UnloadAsset(string assetPath)
	{
	}
}
