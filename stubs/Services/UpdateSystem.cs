// Stand-in for the update system: fills the bundle cache from the app's own bundles (StreamingAssets/AssetBundles) and
// from the update server (AWSServerConfig.DownloadUrl), each a folder with bundles.txt ("name version" a line) beside
// the bundle files; a newer version replaces the cached one. Shows the update popups while it checks and downloads;
// each request to the server takes at least a frame.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class UpdateSystem : MonoBehaviour
{
	public enum ErrorType
	{
		AppBundleMissing,
		ServerUnreachable,
		DownloadFailed
	}

	public class UpdateError
	{
		public ErrorType type;
		public string bundleName;
		public int bundleVersion;
	}

	public UpdateError Error { get; private set; }

	public IEnumerator InitializeCacheWithAppBundleAssets(bool force)
	{
		Error = null;
		string folder = Path.Combine(Application.streamingAssetsPath, "AssetBundles");
		Dictionary<string, int> bundles = BundleLoader.ReadBundleList(Path.Combine(folder, "bundles.txt"));
		foreach (KeyValuePair<string, int> bundle in bundles)
		{
			if (!force && BundleLoader.AssetInfo.TryGetValue(bundle.Key, out int cached) && cached >= bundle.Value)
			{
				continue;
			}
			string path = Path.Combine(folder, bundle.Key);
			if (!File.Exists(path))
			{
				Error = new UpdateError { type = ErrorType.AppBundleMissing, bundleName = bundle.Key, bundleVersion = bundle.Value };
				yield break;
			}
			Directory.CreateDirectory(BundleLoader.CacheFolder);
			File.Copy(path, Path.Combine(BundleLoader.CacheFolder, bundle.Key), true);
			BundleLoader.AssetInfo[bundle.Key] = bundle.Value;
			yield return null;
		}
		BundleLoader.SaveAssetInfo();
	}

	/// <summary>Downloads every bundle that the server has in a newer version than the cache.</summary>
	public IEnumerator BeginUpdate(bool showPopups)
	{
		Error = null;
		if (showPopups)
		{
			GluiActionSender.SendGluiAction("Popup_CheckingForUpdates", gameObject, null);
		}
		WWW list = new WWW(AWSServerConfig.DownloadUrl + "bundles.txt");
		do
		{
			yield return null;
		}
		while (!list.isDone);
		List<KeyValuePair<string, int>> newer = new List<KeyValuePair<string, int>>();
		if (!string.IsNullOrEmpty(list.error))
		{
			Error = new UpdateError { type = ErrorType.ServerUnreachable, bundleName = "bundles.txt" };
		}
		else
		{
			foreach (string line in list.text.Split('\n'))
			{
				string[] words = line.Split(new char[] { ' ', '\t', '\r' }, System.StringSplitOptions.RemoveEmptyEntries);
				if (words.Length == 2 && (!BundleLoader.AssetInfo.TryGetValue(words[0], out int cached) || cached < int.Parse(words[1])))
				{
					newer.Add(new KeyValuePair<string, int>(words[0], int.Parse(words[1])));
				}
			}
		}
		if (showPopups)
		{
			GluiActionSender.SendGluiAction("Popup_Back", gameObject, null);
			if (newer.Count > 0)
			{
				GluiActionSender.SendGluiAction("Popup_DynamicUpdate", gameObject, null);
			}
		}
		foreach (KeyValuePair<string, int> bundle in newer)
		{
			Debug.Log("UpdateSystem: downloading " + bundle.Key + " version " + bundle.Value);
			WWW www = new WWW(AWSServerConfig.DownloadUrl + bundle.Key);
			do
			{
				yield return null;
			}
			while (!www.isDone);
			if (!string.IsNullOrEmpty(www.error))
			{
				Error = new UpdateError { type = ErrorType.DownloadFailed, bundleName = bundle.Key, bundleVersion = bundle.Value };
				break;
			}
			Directory.CreateDirectory(BundleLoader.CacheFolder);
			File.WriteAllBytes(Path.Combine(BundleLoader.CacheFolder, bundle.Key), www.bytes);
			BundleLoader.AssetInfo[bundle.Key] = bundle.Value;
			BundleLoader.SaveAssetInfo();
		}
		if (showPopups && newer.Count > 0)
		{
			GluiActionSender.SendGluiAction("Popup_Back", gameObject, null);
		}
	}
}
