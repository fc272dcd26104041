// Stand-in for the Glui UI framework's GluiStackMachine: the screens opened by action name. A screen is a copy
// ("<name>(Clone)") of the prefab registered under that name (Resources): a menu replaces the menu, a popup opens over
// it (closed, it shows again the persistent screens that were shown when it opened), and "<name>_Active" /
// "<name>_Inactive" show and hide a persistent screen. Any other action is offered to the
// handlers of its states (its children: the screens, and states such as the loading screen), top first, then to its own
// (an action sent from outside the screens, such as one with no sender). A popup is a screen named "Popup_..." that is
// not one of the menuScreens.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GluiStackMachine : MonoBehaviour
{
	public const string MenuBack = "Menu_Back";
	public const string PopupBack = "Popup_Back";
	public const string PopupTop = "Popup_Top";

	/// <summary>Names of the screens that stay up across menus and are switched by the _Active and _Inactive actions.</summary>
	public List<string> persistentScreens = new List<string>();

	/// <summary>Names of the screens that are menus of the machine though named as popups.</summary>
	public List<string> menuScreens = new List<string>();

	private readonly List<string> mMenuHistory = new List<string>();
	private GameObject mMenu;
	private readonly List<GameObject> mPopups = new List<GameObject>();
	private readonly Dictionary<string, GameObject> mPersistent = new Dictionary<string, GameObject>();
	/// <summary>The persistent screens shown when each popup opened.</summary>
	private readonly Dictionary<GameObject, GameObject[]> mShownUnder = new Dictionary<GameObject, GameObject[]>();

	public bool Initialized { get; private set; }

	/// <summary>The open screens, bottom first: the menu, the shown persistent screens, then the popups.</summary>
	public IEnumerable<GameObject> OpenScreens
	{
		get
		{
			List<GameObject> open = new List<GameObject>();
			if (mMenu != null)
			{
				open.Add(mMenu);
			}
			open.AddRange(mPersistent.Values.Where(go => go != null && go.activeSelf));
			open.AddRange(mPopups.Where(go => go != null));
			return open;
		}
	}

	private void Start()
	{
		Initialized = true;
	}

	/// <summary>Takes the screen actions, and offers any other to its states that the sender is not in.</summary>
	public bool HandleAction(string action, GameObject sender, object data)
	{
		mPopups.RemoveAll(go => go == null);
		switch (action)
		{
			case PopupBack:
				return ClosePopups(1);
			case PopupTop:
				return ClosePopups(mPopups.Count);
			case MenuBack:
				if (mPopups.Count > 0)
				{
					return ClosePopups(1);
				}
				if (mMenuHistory.Count > 1)
				{
					mMenuHistory.RemoveAt(mMenuHistory.Count - 1);
					OpenMenu(mMenuHistory[mMenuHistory.Count - 1]);
				}
				return true;
		}
		foreach (string name in persistentScreens)
		{
			if (action == name + "_Active" || action == name + "_Inactive")
			{
				SetPersistent(name, action == name + "_Active");
				return true;
			}
		}
		if (Prefab(action) == null)
		{
			return OfferToStates(action, sender, data);
		}
		if (action.StartsWith("Popup_") && !menuScreens.Contains(action))
		{
			GameObject[] shown = mPersistent.Values.Where(go => go != null && go.activeSelf).ToArray();
			GameObject popup = Open(action);
			mPopups.Add(popup);
			mShownUnder[popup] = shown;
			return true;
		}
		int at = mMenuHistory.IndexOf(action);
		if (at >= 0)
		{
			mMenuHistory.RemoveRange(at, mMenuHistory.Count - at);
		}
		mMenuHistory.Add(action);
		OpenMenu(action);
		return true;
	}

	private bool OfferToStates(string action, GameObject sender, object data)
	{
		for (int i = transform.childCount - 1; i >= -1; i--)
		{
			Transform state = i >= 0 ? transform.GetChild(i) : transform;
			if (!state.gameObject.activeInHierarchy || (sender != null && sender.transform.IsChildOf(state)))
			{
				continue;
			}
			foreach (IGluiActionHandler handler in state.GetComponents<IGluiActionHandler>())
			{
				if (((Behaviour)handler).enabled && handler.HandleAction(action, sender, data))
				{
					return true;
				}
			}
		}
		return false;
	}

	private GameObject Prefab(string name)
	{
		return Resources.Load(name, typeof(GameObject)) as GameObject;
	}

	private GameObject Open(string name)
	{
		GameObject go = (GameObject)Instantiate(Prefab(name));
		go.transform.parent = transform;
		return go;
	}

	private void OpenMenu(string name)
	{
		ClosePopups(mPopups.Count);
		Close(mMenu);
		mMenu = Open(name);
	}

	private bool ClosePopups(int count)
	{
		for (int i = 0; i < count && mPopups.Count > 0; i++)
		{
			GameObject top = mPopups[mPopups.Count - 1];
			mPopups.RemoveAt(mPopups.Count - 1);
			foreach (GameObject persistent in mShownUnder[top])
			{
				persistent.SetActive(true);
			}
			mShownUnder.Remove(top);
			Close(top);
		}
		return true;
	}

	private static void Close(GameObject go)
	{
		if (go != null)
		{
			go.SetActive(false);
			Destroy(go);
		}
	}

	private void SetPersistent(string name, bool active)
	{
		GameObject go;
		mPersistent.TryGetValue(name, out go);
		if (go == null && active && Prefab(name) != null)
		{
			mPersistent[name] = Open(name);
		}
		else if (go != null)
		{
			go.SetActive(active);
		}
	}
}
