using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// Assets kept loaded by path until uncached, so menus can show them without loading on the spot.
/// </summary>
public static class ResourceCache
{
	private static readonly Dictionary<string, SharedResourceLoader.SharedResource> sCache = new Dictionary<string, SharedResourceLoader.SharedResource>();

	/// <summary>
	/// Loads the asset into the cache (once however often it is asked) and returns it.
	/// </summary>
	public static SharedResourceLoader.SharedResource Cache(string path)
	{
		SharedResourceLoader.SharedResource resource;
		if (!sCache.TryGetValue(path, out resource))
		{
			resource = SharedResourceLoader.LoadAsset(path);
			sCache[path] = resource;
		}
		return resource;
	}

	/// <summary>
	/// The cached asset, or null when the path is not cached.
	/// </summary>
	public static SharedResourceLoader.SharedResource GetCachedResource(string path)
	{
		SharedResourceLoader.SharedResource resource;
		sCache.TryGetValue(path, out resource);
		return resource;
	}

	public static void UnCache(string path)
	{
		if (sCache.Remove(path))
		{
			SharedResourceLoader.UnloadAsset(path);
		}
	}

	/// <summary>
	/// Caches the static resources of a record (read by its key), and through its record references
	/// those of the records they name, depth levels down.
	/// </summary>
	public static void LoadCachedResources(object record, DataBundleRecordKey recordKey, int depth)
	{
		if (record == null || DataBundleRecordKey.IsNullOrEmpty(recordKey))
		{
			return;
		}
		foreach (FieldInfo field in record.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			DataBundleFieldAttribute fieldAttribute = field.GetCustomAttribute<DataBundleFieldAttribute>();
			DataBundleSchemaFilterAttribute filter = field.GetCustomAttribute<DataBundleSchemaFilterAttribute>();
			if (fieldAttribute != null && fieldAttribute.StaticResource)
			{
				string path = DataBundleRuntime.Instance.GetValue<string>(record.GetType(), recordKey, field.Name, true, string.Empty);
				if (!string.IsNullOrEmpty(path))
				{
					Cache(path);
				}
			}
			else if (depth > 0 && filter != null && field.FieldType == typeof(DataBundleRecordKey))
			{
				DataBundleRecordKey key = (DataBundleRecordKey)field.GetValue(record);
				if (!DataBundleRecordKey.IsNullOrEmpty(key))
				{
					object child = typeof(DataBundleRuntime).GetMethod("InitializeRecord", new[] { typeof(string), typeof(string) })
						.MakeGenericMethod(filter.Schema).Invoke(DataBundleRuntime.Instance, new object[] { key.Table, key.Key });
					LoadCachedResources(child, key, depth - 1);
				}
			}
		}
	}
}
