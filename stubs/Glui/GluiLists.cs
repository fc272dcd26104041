// Stand-in for the Glui UI framework's lists: GluiItemCatalog items, GluiScrollable (an item a data object, made from its
// type's template), GluiScrollList, the data-source lists (GluiList_Base, GluiList_ReUseItems, IGluiDataSource) and the
// data adaptors (GluiElement_DataAdaptor<T>, DataAdaptorBase) that give an item's widgets their data.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GluiItemCatalog
{
	public class Item
	{
		public enum Type
		{
			Icon
		}

		public Type type;
		public object data;
		public GameObject GameObject;
		public Vector2 Position;
		public Vector2 size;
	}
}

public class GluiDataScan_AdditionalParameters
{
}

public interface IGluiDataSource
{
	void Get_GluiData(string dataFilterKey, string dataFilterKeySecondary, GluiDataScan_AdditionalParameters additionalParameters, out object[] records);
}

public interface IGluiElement_DataAdaptor
{
	void SetGluiCustomElementData(object data);
}

[Serializable]
public class DataAdaptorBase
{
	public virtual void SetData(object data)
	{
	}
}

/// <summary>A list item's component: hands the item's data to its adaptor, which sets the widgets.</summary>
public class GluiElement_DataAdaptor<T> : MonoBehaviour, IGluiElement_DataAdaptor where T : DataAdaptorBase, new()
{
	public T adaptor = new T();

	public void SetGluiCustomElementData(object data)
	{
		adaptor.SetData(data);
	}

	public virtual void OnDisable()
	{
	}
}

/// <summary>A scrolling area of items at positions; each item shows its own object or one made from its data type's template.</summary>
public class GluiScrollable : MonoBehaviour
{
	public enum SelectionSnap
	{
		Instant_Center,
		Animated_Center
	}

	public class ScrollMotion
	{
		public Vector2 MinBounds;
		public Vector2 MaxBounds;
		public Vector2 Position;
		internal Vector2 From;
		internal Vector2 To;
		internal float Seconds;
		internal float Elapsed = -1f;

		public bool IsAutoScrolling()
		{
			return Elapsed >= 0f;
		}
	}

	public Vector2 Size;
	public float TotalWidth;
	public float TotalHeight;
	public bool ReuseGameObjects;
	public ScrollMotion scrollMotion = new ScrollMotion();
	public event Action<GluiItemCatalog.Item> OnGameObjectAssigned;
	public event Action<GluiItemCatalog.Item> OnGameObjectRemoved;
	private readonly List<GluiItemCatalog.Item> mItems = new List<GluiItemCatalog.Item>();
	private readonly Dictionary<Type, GameObject> mTemplates = new Dictionary<Type, GameObject>();
	private GameObject mExclusiveInputObject;

	public List<GluiItemCatalog.Item> Items
	{
		get { return mItems; }
	}

	protected virtual void Awake()
	{
	}

	protected virtual void Start()
	{
	}

	protected virtual void OnEnable()
	{
	}

	protected virtual void OnDisable()
	{
	}

	public virtual void OnDestroy()
	{
	}

	public virtual void Update()
	{
		if (!scrollMotion.IsAutoScrolling())
		{
			return;
		}
		scrollMotion.Elapsed += Time.deltaTime;
		float t = scrollMotion.Seconds > 0f ? Mathf.Clamp01(scrollMotion.Elapsed / scrollMotion.Seconds) : 1f;
		scrollMotion.Position = scrollMotion.From + (scrollMotion.To - scrollMotion.From) * t;
		if (t >= 1f)
		{
			scrollMotion.Elapsed = -1f;
			OnEndAutoScroll();
		}
	}

	protected virtual void OnStartAutoScroll()
	{
	}

	protected virtual void OnEndAutoScroll()
	{
	}

	public void SetTypeTemplate(Type type, GameObject template)
	{
		mTemplates[type] = template;
	}

	public void RemoveTypeTemplate(Type type)
	{
		mTemplates.Remove(type);
	}

	public GluiItemCatalog.Item AddObject(GameObject obj)
	{
		return AddObject(obj, GluiItemCatalog.Item.Type.Icon, null, new Vector2(0f, -Items.Count * Size.y));
	}

	public GluiItemCatalog.Item AddObject(GameObject obj, Vector2 position)
	{
		return AddObject(obj, GluiItemCatalog.Item.Type.Icon, null, position);
	}

	public GluiItemCatalog.Item AddObject(GameObject obj, GluiItemCatalog.Item.Type type, object data)
	{
		return AddObject(obj, type, data, new Vector2(0f, -Items.Count * Size.y));
	}

	/// <summary>Adds an item; with no object given, one is made from the template of the data's type.</summary>
	public GluiItemCatalog.Item AddObject(GameObject obj, GluiItemCatalog.Item.Type type, object data, Vector2 position)
	{
		GluiItemCatalog.Item item = new GluiItemCatalog.Item { type = type, data = data, Position = position };
		mItems.Add(item);
		GameObject template;
		if (obj == null && data != null && mTemplates.TryGetValue(data.GetType(), out template) && template != null)
		{
			obj = (GameObject)Instantiate(template);
		}
		if (obj != null)
		{
			item.GameObject = obj;
			obj.transform.parent = transform;
			obj.transform.localPosition = new Vector3(position.x, position.y, 0f);
			if (OnGameObjectAssigned != null)
			{
				OnGameObjectAssigned(item);
			}
		}
		return item;
	}

	public GluiItemCatalog.Item GetItem(int index)
	{
		return index >= 0 && index < mItems.Count ? mItems[index] : null;
	}

	public void RemoveItem(GluiItemCatalog.Item item)
	{
		if (!mItems.Remove(item) || item.GameObject == null)
		{
			return;
		}
		if (OnGameObjectRemoved != null)
		{
			OnGameObjectRemoved(item);
		}
		item.GameObject.SetActive(false);
		Destroy(item.GameObject);
		item.GameObject = null;
	}

	public void Clear()
	{
		foreach (GluiItemCatalog.Item item in mItems.ToArray())
		{
			RemoveItem(item);
		}
		mItems.Clear();
	}

	public void SnapTo(int index, SelectionSnap snap)
	{
		SnapTo(GetItem(index), snap);
	}

	public void SnapTo(GluiItemCatalog.Item item, SelectionSnap snap)
	{
		if (item != null)
		{
			scrollMotion.Position = -item.Position;
		}
	}

	/// <summary>Scrolls over the given seconds until the item is at the centre.</summary>
	public void ScrollToItem(GluiItemCatalog.Item item, float seconds)
	{
		if (item == null)
		{
			return;
		}
		scrollMotion.From = scrollMotion.Position;
		scrollMotion.To = -item.Position;
		scrollMotion.Seconds = seconds;
		scrollMotion.Elapsed = 0f;
		OnStartAutoScroll();
	}

	public void ResetPosition()
	{
		scrollMotion.Position = Vector2.zero;
		scrollMotion.Elapsed = -1f;
	}

	/// <summary>While set, only this object takes input in the area.</summary>
	public void SetExclusiveInputObject(GameObject obj)
	{
		mExclusiveInputObject = obj;
	}

	/// <summary>True when a finger on the object in the area reaches it (no exclusive object, or it is under that one).</summary>
	public bool Reaches(GameObject obj)
	{
		return mExclusiveInputObject == null || obj.transform.IsChildOf(mExclusiveInputObject.transform);
	}
}

public class GluiScrollList : GluiScrollable
{
	public Vector2 Offset
	{
		get { return scrollMotion.Position; }
		set { scrollMotion.Position = value; }
	}

	/// <summary>Fits the scroll area to the items.</summary>
	public void Reframe()
	{
		TotalHeight = Items.Count * Size.y;
	}
}

/// <summary>A list filled from the IGluiDataSource on it or a parent: one item from the template for each record.</summary>
public class GluiList_Base : MonoBehaviour
{
	public GameObject itemTemplate;
	public string dataFilterKey;
	public string dataFilterKeySecondary;
	private readonly List<GameObject> mItems = new List<GameObject>();

	protected virtual void OnEnable()
	{
		Redraw();
	}

	public void Redraw()
	{
		foreach (GameObject go in mItems)
		{
			go.SetActive(false);
			Destroy(go);
		}
		mItems.Clear();
		IGluiDataSource source = GetComponentInParent<IGluiDataSource>();
		if (source == null || itemTemplate == null)
		{
			return;
		}
		object[] records;
		source.Get_GluiData(dataFilterKey, dataFilterKeySecondary, new GluiDataScan_AdditionalParameters(), out records);
		foreach (object record in records ?? new object[0])
		{
			GameObject go = (GameObject)Instantiate(itemTemplate);
			go.transform.parent = transform;
			mItems.Add(go);
			IGluiElement_DataAdaptor adaptor = go.GetComponentInChildren<IGluiElement_DataAdaptor>();
			if (adaptor != null)
			{
				adaptor.SetGluiCustomElementData(record);
			}
		}
	}
}

public class GluiList_ReUseItems : GluiList_Base
{
}
