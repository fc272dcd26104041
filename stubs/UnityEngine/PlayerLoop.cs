// Stand-in for the Unity engine's player loop: the scene's objects, the MonoBehaviour life cycle (Awake, OnEnable,
// Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy), coroutines and Destroy at the frame's end, one fixed
// frame at a time. The start (Player) and the tests drive it with RunFrame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		private static readonly List<GameObject> sObjects = new List<GameObject>();
		private static readonly List<MonoBehaviour> sBehaviours = new List<MonoBehaviour>();
		private static readonly List<Coroutine> sCoroutines = new List<Coroutine>();
		private static readonly List<Object> sDestroys = new List<Object>();
		private static readonly Dictionary<string, MethodInfo> sMethods = new Dictionary<string, MethodInfo>();

		/// <summary>Calls after each frame's LateUpdate and end-of-frame coroutines (the start hooks its drawing here).</summary>
		public static event Action FrameEnded;

		private static bool sBuildingAsset;

		internal static void Register(GameObject go)
		{
			if (sBuildingAsset)
			{
				go.mIsAsset = true;
			}
			else
			{
				sObjects.Add(go);
			}
		}

		/// <summary>Runs an asset's builder: the objects it creates are assets, outside the scene.</summary>
		internal static Object BuildAsset(Func<Object> build)
		{
			bool was = sBuildingAsset;
			sBuildingAsset = true;
			try
			{
				return build();
			}
			finally
			{
				sBuildingAsset = was;
			}
		}
		internal static IEnumerable<GameObject> AllGameObjects() { return sObjects.Where(g => !g.mDestroyed).ToArray(); }

		/// <summary>Runs one frame.</summary>
		public static void RunFrame()
		{
			Time.Advance();
			Input.NextFrame();
			Application.RunLoads();
			foreach (MonoBehaviour mb in Live())
			{
				if (!mb.mStarted && Runs(mb))
				{
					mb.mStarted = true;
					Invoke(mb, "Start", null);
				}
			}
			Each("FixedUpdate");
			Each("Update");
			RunCoroutines(false);
			Animation.Tick(Time.deltaTime);
			Each("LateUpdate");
			RunCoroutines(true);
			RunDestroys();
			if (FrameEnded != null)
			{
				FrameEnded();
			}
		}

		/// <summary>Runs frames until the given game seconds have passed.</summary>
		public static void RunFor(float seconds)
		{
			float end = Time.unscaledTime + seconds;
			do
			{
				RunFrame();
			}
			while (Time.unscaledTime < end - 1E-4f);
		}

		/// <summary>Destroys every object of the scene and clears the clock (a fresh player, for tests).</summary>
		public static void Reset()
		{
			foreach (GameObject go in AllGameObjects().Where(g => g.transform.parent == null))
			{
				DestroyNow(go);
			}
			sObjects.Clear();
			sBehaviours.Clear();
			sCoroutines.Clear();
			sDestroys.Clear();
			Time.time = Time.unscaledTime = Time.timeSinceLevelLoad = 0f;
			Time.frameCount = 0;
			Time.timeScale = 1f;
			Animation.sPlaying.Clear();
			Input.Reset();
			Application.Reset();
			PlayerPrefs.Reset();
			Resources.Reset();
		}

		/// <summary>Destroys what is not kept across a level load.</summary>
		public static void UnloadScene()
		{
			foreach (GameObject go in AllGameObjects().Where(g => g.transform.parent == null && !g.mDontDestroyOnLoad))
			{
				DestroyNow(go);
			}
			Time.timeSinceLevelLoad = 0f;
		}

		private static MonoBehaviour[] Live() { return sBehaviours.Where(b => !b.mDestroyed).ToArray(); }

		private static bool Runs(MonoBehaviour mb) { return !mb.mDestroyed && mb.mAwoken && mb.mEnabled && mb.gameObject.activeInHierarchy; }

		/// <summary>Sends a message to every running script.</summary>
		internal static void Broadcast(string message, object arg)
		{
			foreach (MonoBehaviour mb in Live())
			{
				if (Runs(mb))
				{
					Invoke(mb, message, arg);
				}
			}
		}

		private static void Each(string message)
		{
			foreach (MonoBehaviour mb in Live())
			{
				if (mb.mStarted && Runs(mb))
				{
					Invoke(mb, message, null);
				}
			}
		}

		internal static void Awaken(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || mb.mAwoken || mb.mDestroyed || mb.gameObject.mIsAsset)
			{
				return;
			}
			mb.mAwoken = true;
			sBehaviours.Add(mb);
			Invoke(mb, "Awake", null);
			if (mb.mEnabled && !mb.mDestroyed && mb.gameObject.activeInHierarchy && !mb.mEnableCalled)
			{
				mb.mEnableCalled = true;
				Invoke(mb, "OnEnable", null);
			}
		}

		internal static void Activate(GameObject go)
		{
			if (!go.activeInHierarchy || go.mIsAsset)
			{
				return;
			}
			foreach (Component c in go.AllComponents)
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.mDestroyed)
				{
					continue;
				}
				if (!mb.mAwoken)
				{
					Awaken(mb);
				}
				else if (mb.mEnabled && !mb.mEnableCalled)
				{
					mb.mEnableCalled = true;
					Invoke(mb, "OnEnable", null);
				}
			}
			foreach (Transform child in go.transform)
			{
				Activate(child.gameObject);
			}
		}

		internal static void Deactivate(GameObject go)
		{
			foreach (Transform child in go.transform)
			{
				if (child.gameObject.activeSelf)
				{
					Deactivate(child.gameObject);
				}
			}
			foreach (Component c in go.AllComponents)
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && mb.mEnableCalled)
				{
					mb.mEnableCalled = false;
					StopCoroutines(mb);
					Invoke(mb, "OnDisable", null);
				}
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || !mb.mAwoken || !mb.gameObject.activeInHierarchy)
			{
				return;
			}
			if (mb.mEnabled && !mb.mEnableCalled)
			{
				mb.mEnableCalled = true;
				Invoke(mb, "OnEnable", null);
			}
			else if (!mb.mEnabled && mb.mEnableCalled)
			{
				mb.mEnableCalled = false;
				Invoke(mb, "OnDisable", null);
			}
		}

		internal static void DestroyLater(Object obj)
		{
			if (!ReferenceEquals(obj, null))
			{
				sDestroys.Add(obj);
			}
		}

		private static void RunDestroys()
		{
			foreach (Object obj in sDestroys.ToArray())
			{
				sDestroys.Remove(obj);
				DestroyNow(obj);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.mDestroyed)
			{
				return;
			}
			GameObject go = obj as GameObject;
			if (go != null)
			{
				foreach (Transform child in go.transform)
				{
					DestroyNow(child.gameObject);
				}
				foreach (Component c in go.AllComponents.Reverse())
				{
					DestroyComponent(c);
				}
				if (go.transform.parent != null)
				{
					go.transform.SetParent(null, true);
				}
				go.mDestroyed = true;
				sObjects.Remove(go);
				return;
			}
			Component comp = obj as Component;
			if (comp != null)
			{
				if (comp is Transform)
				{
					// Destroying a Transform destroys its whole game object here, whereas Unity
					// refuses to destroy a Transform component and logs an error.
					DestroyNow(comp.gameObject);
					return;
				}
				DestroyComponent(comp);
				comp.gameObject.mComponents.Remove(comp);
				return;
			}
			obj.mDestroyed = true;
		}

		private static void DestroyComponent(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				if (mb.mEnableCalled)
				{
					mb.mEnableCalled = false;
					Invoke(mb, "OnDisable", null);
				}
				StopCoroutines(mb);
				if (mb.mAwoken)
				{
					Invoke(mb, "OnDestroy", null);
				}
				sBehaviours.Remove(mb);
			}
			c.mDestroyed = true;
		}

		// ---- messages ----

		private static MethodInfo FindMethod(Type type, string name, int argCount)
		{
			string key = type.FullName + ":" + name + ":" + argCount;
			MethodInfo found;
			if (sMethods.TryGetValue(key, out found))
			{
				return found;
			}
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argCount);
				if (found != null)
				{
					break;
				}
			}
			sMethods[key] = found;
			return found;
		}

		/// <summary>Calls a message method by name (private ones too, as the engine does); an IEnumerator result runs as a
		/// coroutine. Returns the method's result.</summary>
		internal static object Invoke(MonoBehaviour mb, string name, object arg)
		{
			MethodInfo m = (arg != null ? FindMethod(mb.GetType(), name, 1) : null) ?? FindMethod(mb.GetType(), name, 0);
			if (m == null)
			{
				return null;
			}
			object result;
			try
			{
				result = m.Invoke(mb, m.GetParameters().Length == 1 ? new object[] { arg } : null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
			// An IEnumerator returned by Awake is also run as a coroutine here, whereas in Unity,
			// Awake cannot act as a coroutine.
			if (result is IEnumerator && (name == "Start" || name == "Awake" || name == "OnEnable"))
			{
				StartCoroutine(mb, (IEnumerator)result);
			}
			return result;
		}

		internal static bool Call(MonoBehaviour mb, string name, object arg)
		{
			if (FindMethod(mb.GetType(), name, arg != null ? 1 : 0) == null && FindMethod(mb.GetType(), name, 0) == null)
			{
				return false;
			}
			Invoke(mb, name, arg);
			return true;
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine { Owner = owner, Routine = routine };
			sCoroutines.Add(co);
			Step(co);
			return co;
		}

		private static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine co in sCoroutines.Where(c => c.Owner == owner).ToArray())
			{
				co.Done = true;
				sCoroutines.Remove(co);
			}
		}

		private static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in sCoroutines.ToArray())
			{
				if (!co.Done && co.AtEndOfFrame == endOfFrame && Ready(co))
				{
					Step(co);
				}
			}
		}

		private static bool Ready(Coroutine co)
		{
			if (co.Waiting is WaitForSeconds)
			{
				return Time.time >= co.WaitUntil - 1E-5f;
			}
			if (co.Waiting is Coroutine)
			{
				return ((Coroutine)co.Waiting).Done;
			}
			if (co.Waiting is AsyncOperation)
			{
				return ((AsyncOperation)co.Waiting).isDone;
			}
			return true;
		}

		private static void Step(Coroutine co)
		{
			co.AtEndOfFrame = false;
			co.Waiting = null;
			bool more;
			try
			{
				more = co.Routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				more = false;
			}
			if (!more)
			{
				co.Done = true;
				sCoroutines.Remove(co);
				return;
			}
			object y = co.Routine.Current;
			if (y is IEnumerator)
			{
				y = StartCoroutine(co.Owner, (IEnumerator)y);
			}
			co.Waiting = y;
			if (y is WaitForSeconds)
			{
				co.WaitUntil = Time.time + ((WaitForSeconds)y).Seconds;
			}
			co.AtEndOfFrame = y is WaitForEndOfFrame;
		}

	}
}
