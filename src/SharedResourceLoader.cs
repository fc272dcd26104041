using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads assets by Resources path and shares them: each LoadAsset of a path counts one user, each
/// UnloadAsset drops one, and the asset is let go when none is left.
/// </summary>
public static class SharedResourceLoader
{
	public class SharedResource
	{
		public string Path { get; private set; }
		public Object Resource { get; private set; }
		internal int Users;

		internal SharedResource(string path, Object resource)
		{
			Path = path;
			Resource = resource;
		}
	}

	private static readonly Dictionary<string, SharedResource> sResources = new Dictionary<string, SharedResource>();

	public static SharedResource LoadAsset(string path)
	{
		SharedResource shared;
		if (!sResources.TryGetValue(path, out shared))
		{
			shared = new SharedResource(path, Resources.Load(path));
			sResources[path] = shared;
		}
		shared.Users++;
		return shared;
	}

	public static void UnloadAsset(string path)
	{
		SharedResource shared;
		if (path == null || !sResources.TryGetValue(path, out shared))
		{
			return;
		}
		shared.Users--;
		if (shared.Users <= 0)
		{
			sResources.Remove(path);
			if (shared.Resource != null && !(shared.Resource is GameObject))
			{
				Resources.UnloadAsset(shared.Resource);
			}
		}
	}
}
