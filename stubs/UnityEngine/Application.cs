// Stand-in for the Unity engine's UnityEngine.Application (level loading of the scenes the start registers, paths,
// platform facts) and PlayerPrefs (kept in a file under Application.persistentDataPath).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public static partial class Application
	{
		private static readonly List<KeyValuePair<string, Action>> sLevels = new List<KeyValuePair<string, Action>>();
		private static readonly List<LevelLoad> sLoads = new List<LevelLoad>();
		private static string sPersistentDataPath;

		private class LevelLoad
		{
			public string Name;
			public bool Additive;
			public AsyncOperation Operation;
		}

		/// <summary>The start's hook: a scene that LoadLevel* can load by name (its index is the order of registration);
		/// build creates its objects.</summary>
		public static void RegisterLevel(string name, Action build)
		{
			sLevels.RemoveAll(l => l.Key == name);
			sLevels.Add(new KeyValuePair<string, Action>(name, build));
		}

		public static string loadedLevelName { get; private set; } = string.Empty;
		public static int loadedLevel { get; private set; } = -1;

		public static void LoadLevel(string name) { Queue(name, false); }
		public static AsyncOperation LoadLevelAdditiveAsync(string name) { return Queue(name, true); }

		/// <summary>A load happens at the start of the next frame (an async one once allowSceneActivation is true).</summary>
		private static AsyncOperation Queue(string name, bool additive)
		{
			var op = new AsyncOperation();
			if (!sLevels.Any(l => l.Key == name))
			{
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				op.isDone = true;
				return op;
			}
			sLoads.Add(new LevelLoad { Name = name, Additive = additive, Operation = op });
			return op;
		}

		/// <summary>Called by the frame loop at the start of each frame: runs the queued loads, in order. A load that is not
		/// additive first destroys every object not kept with DontDestroyOnLoad.</summary>
		internal static void RunLoads()
		{
			while (sLoads.Count > 0)
			{
				LevelLoad load = sLoads[0];
				if (!load.Operation.allowSceneActivation)
				{
					load.Operation.progress = 0.9f;
					return;
				}
				sLoads.RemoveAt(0);
				int index = sLevels.FindIndex(l => l.Key == load.Name);
				if (!load.Additive)
				{
					PlayerLoop.UnloadScene();
					loadedLevelName = load.Name;
					loadedLevel = index;
				}
				sLevels[index].Value();
				load.Operation.progress = 1f;
				load.Operation.isDone = true;
				PlayerLoop.Broadcast("OnLevelWasLoaded", index);
			}
		}

		internal static void Reset()
		{
			sLoads.Clear();
			loadedLevelName = string.Empty;
			loadedLevel = -1;
		}

		/// <summary>Where saves go. Defaults to a folder under the user's temp folder; the start and tests may set another.</summary>
		public static string persistentDataPath
		{
			get
			{
				string path = sPersistentDataPath ?? Path.Combine(Path.GetTempPath(), "unity-standin", "persistent");
				Directory.CreateDirectory(path);
				return path;
			}
			set { sPersistentDataPath = value; }
		}

		public static string temporaryCachePath { get { return Path.Combine(Path.GetTempPath(), "unity-standin", "cache"); } }
		public static string dataPath { get { return AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\'); } }
		public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }
		public static bool isEditor;
		public static bool isPlaying = true;
		public static SystemLanguage systemLanguage = SystemLanguage.English;

		/// <summary>The start's hook: the device sends the game to the background (true) or back (false); the running
		/// scripts get OnApplicationPause.</summary>
		public static void SetPaused(bool paused) { PlayerLoop.Broadcast("OnApplicationPause", paused); }
	}

	public enum SystemLanguage
	{
		Chinese = 6,
		English = 10,
		French = 14,
		German = 15,
		Italian = 21,
		Japanese = 22,
		Korean = 23,
		Portuguese = 28,
		Russian = 30,
		Spanish = 34,
		Unknown = 42
	}

	public enum LogType
	{
		Error = 0,
		Assert = 1,
		Warning = 2,
		Log = 3,
		Exception = 4
	}

	/// <summary>Preferences kept in memory and written by Save to PlayerPrefs.txt under Application.persistentDataPath
	/// (one "type key value" line each, tab-separated, escaped).</summary>
	public static partial class PlayerPrefs
	{
		private static Dictionary<string, object> sPrefs;
		private static string sFile;

		private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		private static Dictionary<string, object> Prefs
		{
			get
			{
				if (sPrefs == null || sFile != FilePath)
				{
					sFile = FilePath;
					sPrefs = new Dictionary<string, object>();
					if (File.Exists(sFile))
					{
						foreach (string line in File.ReadAllLines(sFile, Encoding.UTF8))
						{
							string[] parts = line.Split('\t');
							if (parts.Length == 3)
							{
								sPrefs[Unescape(parts[1])] = Parse(parts[0], Unescape(parts[2]));
							}
						}
					}
				}
				return sPrefs;
			}
		}

		private static object Parse(string type, string value)
		{
			if (type == "int")
			{
				return int.Parse(value, CultureInfo.InvariantCulture);
			}
			return type == "float" ? (object)float.Parse(value, CultureInfo.InvariantCulture) : value;
		}

		private static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

		private static string Unescape(string s)
		{
			var sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\' && i + 1 < s.Length)
				{
					char c = s[++i];
					sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
				}
				else
				{
					sb.Append(s[i]);
				}
			}
			return sb.ToString();
		}

		/// <summary>Drops what was not saved (a fresh player reads the file again).</summary>
		internal static void Reset() { sPrefs = null; }

		private static T Get<T>(string key, T defaultValue)
		{
			object v;
			return Prefs.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
		}

		public static int GetInt(string key) { return Get(key, 0); }
		public static string GetString(string key) { return Get(key, string.Empty); }
		public static void SetInt(string key, int value) { Prefs[key] = value; }
		public static void SetString(string key, string value) { Prefs[key] = value ?? string.Empty; }
		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
		public static void DeleteKey(string key) { Prefs.Remove(key); }
		public static void DeleteAll() { Prefs.Clear(); }

		public static void Save()
		{
			var lines = Prefs.Select(p => (p.Value is int ? "int" : p.Value is float ? "float" : "string") + "\t" + Escape(p.Key) + "\t"
				+ Escape(Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
			File.WriteAllLines(FilePath, lines, new UTF8Encoding(false));
		}
	}
}
