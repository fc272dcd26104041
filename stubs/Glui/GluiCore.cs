// Stand-in for the Glui UI framework's services: GluiCore (the UI camera, the cursor, strings), GluiPersistentDataCache (values kept across
// screens by key) and GluiSoundSender (a widget's sound event).
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class GluiCore
{
	/// <summary>The camera that draws the UI: the scene's main camera.</summary>
	public static Camera Camera
	{
		get { return Camera.main; }
	}

	/// <summary>The screen point of the first touch, or of the mouse; true while it is down.</summary>
	public static bool GetCursor(out Vector2 position)
	{
		if (Input.touchCount > 0)
		{
			position = Input.GetTouch(0).position;
			return true;
		}
		position = Input.mousePosition;
		return Input.GetMouseButton(0);
	}

	private static DataBundle.DataBundleTable sStrings;

	/// <summary>The English text of a key of the LocalizedStrings table; the key itself when it has none.</summary>
	public static string FindString(string key)
	{
		if (sStrings == null)
		{
			string path = Path.Combine(DataBundleRuntime.TablesFolder, "TaggedString", "LocalizedStrings.tsv");
			sStrings = File.Exists(path) ? DataBundle.DataBundleTable.Load(path) : new DataBundle.DataBundleTable("LocalizedStrings", new[] { "Tag\tEnglish" });
		}
		string[] row = sStrings.GetRow(key);
		string text = row == null ? null : sStrings.GetCell(row, "English");
		return string.IsNullOrEmpty(text) ? key : text;
	}
}

/// <summary>Values that screens leave for later screens, by key; the scene's one instance, made when first asked for.</summary>
public class GluiPersistentDataCache : MonoBehaviour
{
	private static GluiPersistentDataCache sInstance;
	private readonly Dictionary<string, object> mData = new Dictionary<string, object>();

	public static GluiPersistentDataCache Instance
	{
		get
		{
			if (sInstance == null)
			{
				sInstance = FindObjectOfType<GluiPersistentDataCache>();
			}
			if (sInstance == null)
			{
				GameObject go = new GameObject("GluiPersistentDataCache");
				DontDestroyOnLoad(go);
				sInstance = go.AddComponent<GluiPersistentDataCache>();
			}
			return sInstance;
		}
	}

	public void Save(string key, object data)
	{
		mData[key] = data;
	}

	/// <summary>Null when nothing is kept under the key.</summary>
	public object GetData(string key)
	{
		object data;
		return mData.TryGetValue(key, out data) ? data : null;
	}

	public void Remove(string key)
	{
		mData.Remove(key);
	}
}

public static class GluiSoundSender
{
	/// <summary>The last sound event sent, and the object that sent it.</summary>
	public static string LastSound;
	public static GameObject LastSender;

	public static void SendGluiSound(string soundEvent, GameObject sender)
	{
		if (!string.IsNullOrEmpty(soundEvent))
		{
			LastSound = soundEvent;
			LastSender = sender;
		}
	}
}
