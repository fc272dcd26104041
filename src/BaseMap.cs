using System.Collections.Generic;
using System;
using UnityEngine;

using MobsterShootout.UI;

#if UNITY_EDITOR
using UnityEditor;
#endif

[ExecuteInEditMode]
public class BaseMap : GluiScrollable
{
	public Vector2			TileSize;
	public Texture2D[]		MapTileTextures;
	public GameObject		MapTilePrefab;
	public GameObject		LocationIconPrefab;
	public GameObject		SplineSegmentPrefab;

	public Vector2			LocationIconSize;

	public DataBundleRecordTable CampaignSchemaTable;
	
	protected CampaignDataTree	iconTree;

	[HideInInspector]
	public static BaseMap CurrentMap = null;

	public float MinYspacing = 100.0f;
	
	public float MaxYspacing = 250.0f;
	
	public bool AutoGenerateMissionLocations = true;

	private int totalTileXCount;
	private int totalTileYCount;

	bool canEnable = false;

	[SerializeField]
	private float splineSegmentSpacing = 40.0f;
	public float SplineSegmentSpacing
	{
		get { return splineSegmentSpacing; }
		set
		{
			// No need to do anything for the same value
			if (splineSegmentSpacing != value)
			{
				// Must save before recalculating
				splineSegmentSpacing = Mathf.Max(5.0f, value);

				// Must recalculate to change spacing!
				ClearSplineSegments();
				GenerateSplineSegments();
			}
		}
	}

	protected string ScrollTarget = string.Empty;

	protected string HighlightedNode = string.Empty;

	private Texture2D PickRandomTileTexture()
	{
		if(MapTileTextures != null && MapTileTextures.Length > 0)
			return MapTileTextures[UnityEngine.Random.Range(0, MapTileTextures.Length)];

		return null;
	}

	protected void GenerateMapTiles()
	{
		if(!Application.isPlaying)
			return;

		totalTileXCount = Mathf.CeilToInt(TotalWidth / TileSize.x);
		totalTileYCount = Mathf.CeilToInt(TotalHeight  / TileSize.y);

		Vector2 centeringOffsetForExtraTileArea = (TileSize - Size) * 0.5f;

		for (int x = 0; x < totalTileXCount; ++x)
		{
			for(int y = -1; y < totalTileYCount + 1; ++y)  
			{
				float tileXPos = ((float)x * TileSize.x) + centeringOffsetForExtraTileArea.x;  
				float tileYPos = ((float) -y * TileSize.y) - centeringOffsetForExtraTileArea.y;  

				// store the tile texture and sprite offset data in the private MapTileData object
				MapTileData tileData = new MapTileData();
				tileData.Texture = PickRandomTileTexture();
				GluiItemCatalog.Item newTile = AddObject(null, GluiItemCatalog.Item.Type.Icon, tileData, new Vector2(tileXPos, tileYPos));
				newTile.size = TileSize;
			}
		}
	}
	
	// Utility functions
	protected List<GluiItemCatalog.Item> AllLocationItems
	{
		get 
		{
			return Items.FindAll(
				delegate(GluiItemCatalog.Item item)
				{
					if (item.data != null)
					{
						return (item.data is CampaignNode);
					}

					return false;
				}
			);
		}
	}

	// overrides
	protected virtual void OnInitialize()
	{

	}

	protected virtual void OnPostInitialize()
	{
	}

	protected virtual void OnMapIconCreated(GluiItemCatalog.Item item, CampaignNode node)
	{
		
	}

	protected virtual void HighlightItem(GluiItemCatalog.Item item, CampaignNode node)
	{

	}

	protected virtual void RemoveHighlight()
	{
		HighlightedNode = string.Empty;
	}

	protected virtual void OnMapIconDestroyed(GluiItemCatalog.Item item, CampaignNode node)
	{
		
	}          

	/// <summary>
	/// Auto-Scrolling Helpers
	/// </summary>
	public virtual void SetScrollTarget(string strFightName, bool bScrollNow)
	{
		SetScrollTarget(strFightName, bScrollNow, 0.75f);
	}
	
	public virtual void SetScrollTarget(string strFightName, bool bScrollNow, float fSpeed)
	{
		string strTargetName = strFightName.ToLower().Replace("localizedstrings.", string.Empty);
		ScrollTarget = strTargetName;
			
		if(bScrollNow)
		{
			GluiItemCatalog.Item fightIcon = GetItemByFightName(ScrollTarget);
			ScrollToItem(fightIcon, fSpeed);
			
			ScrollTarget = string.Empty;
		}
	}

	protected virtual void ForEachNode(Action<CampaignNode> nodeFunc)
	{
		// Ensure that the IconTree is updated before Performing this function
		if(iconTree == null)
		{
			if (Singleton<CombatContextManager>.Instance.CurrentNodeList != null)
			{
				iconTree = new CampaignDataTree();
			}
			else
			{
				return;
			}
		}

		iconTree.ForEachNode(nodeFunc);
	}

	public virtual void SetNodeToHighlight(string strFightName)
	{
		SetNodeToHighlight(strFightName, false);
	}

	public virtual void SetNodeToHighlight(string strFightName, bool bForce)
	{
		HighlightedNode = strFightName.ToLower().Replace("localizedstrings.", string.Empty);

		if(String.IsNullOrEmpty(HighlightedNode))
		{
			// justRemove Highlight
			RemoveHighlight();
			return;
		}
		else if(!bForce)
			return;

		List<GluiItemCatalog.Item> campaignIcons = AllLocationItems;
		
		for(int i = 0; i <  campaignIcons.Count; ++i)
		{
			GluiItemCatalog.Item item = campaignIcons[i];
			if(item.GameObject != null)
			{
				IGluiElement_DataAdaptor dapts = item.GameObject.GetComponent(typeof(IGluiElement_DataAdaptor))  as IGluiElement_DataAdaptor;
				
				if (dapts   != null)   
				{
					CampaignNode curNode = item.data as CampaignNode;

					if(curNode.Name.ToLower()== HighlightedNode)
					{
						HighlightItem(item, curNode);
						break;
					}
				}
			}
		}
	}

	protected virtual void  OnScrollDecision(List<GluiItemCatalog.Item> lastNewItem, GluiItemCatalog.Item lastOpenItem)
	{
	}
		
	// place for children classes to add their 'special' items
	protected virtual void GenerateLocationItems()
	{
	}

	protected virtual void OnEnterMap()
	{
		if(Singleton<CombatContextManager>.Instance.CurrentNodeList != null)
			iconTree = new CampaignDataTree();

		CurrentMap = this;
	}
	
	public GameObject GetGameObjectForNodeByIndex(int iDesiredIndex)
	{
		foreach(GluiItemCatalog.Item iconItem in AllLocationItems)
		{
			if(iconItem.data is CampaignNode)
			{
				CampaignNode node = iconItem.data as CampaignNode;
				if(node.ContextData.GetIndex() == iDesiredIndex)
					return iconItem.GameObject;
			}
		}
		
		return null;
	}
	
	public GameObject GetGameObjectForNodeByName(string strDesiredNodeName)
	{
		strDesiredNodeName = strDesiredNodeName.ToLower();
		foreach(GluiItemCatalog.Item iconItem in AllLocationItems)
		{
			if(iconItem.data is CampaignNode)
			{
				CampaignNode node = iconItem.data as CampaignNode;
				if(node.ContextData.GetName().ToLower() == strDesiredNodeName)
					return iconItem.GameObject;
			}
		}
		
		return null;
	}

	protected virtual void GenerateSplineSegments()
	{
		ForEachNode(
				delegate(CampaignNode curFightNode)
				{
					
					foreach(CampaignNode childFightNode in curFightNode.mChildren)
					{
						// pretty hacky for duplicate nodes
						if(childFightNode.ContextData.IsStartOfGroup)
						{
							continue;
						}

						if((childFightNode.ContextData.GetBranch() == 0) && (curFightNode.ContextData.GetBranch() != 0))
						{
							// we found the entrance node
							continue;
						}
						
						if(curFightNode != null && childFightNode != null)
						{
							DrawSplineSegment(curFightNode, childFightNode);
						}
					}
				}
		);

	}

	public GluiItemCatalog.Item GetItemFromFightNode(CampaignNode n)
	{
		List<GluiItemCatalog.Item> campaignIcons = AllLocationItems;
		foreach (GluiItemCatalog.Item i in campaignIcons)
		{
			CampaignNode curNode = i.data as CampaignNode;
			if (curNode == n)
			{
				return i;
			}
		}

		return null;
	}

	private void DrawSplineSegment(CampaignNode currentNode, CampaignNode childNode)
	{
		float segmentLength = splineSegmentSpacing; // the diameter of a reward icon (in unity units)
		float halfSegmentLength = segmentLength * 0.5f;
		
		GluiItemCatalog.Item currentItem = GetItemFromFightNode(currentNode);
		GluiItemCatalog.Item childItem = GetItemFromFightNode(childNode);
		if (currentItem == null || childItem == null)
		{
			return; // nothing to do here
		}

		// get the current and child node (in world unity coordinates, not gui coordinates)
		Vector3 startPos3 = currentItem.Position + new Vector2(currentNode.SplineOffset.x, currentNode.SplineOffset.y);
		Vector3 endPos3 = childItem.Position + new Vector2(childNode.SplineOffset.x, childNode.SplineOffset.y);

		// connect start(current) and end (child) to each other, and find the distance
		Vector3 distanceVector = endPos3 - startPos3;
		float splineLength = distanceVector.magnitude; // the length of the entire spline segment
		
		// how many segments do we need to draw this distanceVector? (round down so the segments don't overlap)
		int segmentCount = Mathf.FloorToInt(splineLength / segmentLength);
		
		float arctan = Mathf.Atan2(distanceVector.y, distanceVector.x);
		Quaternion q = Quaternion.Euler(0, 0, Mathf.Rad2Deg * arctan);
		
		
		// for each seg...
		for (int i = 0; i < segmentCount; ++i)
		{
			// (i * segmentLength + halfSegmentLength) bumps it out half a segment so the spheres don't overlap.
			Vector2 segmentPos = (Vector2)MathHelper.GetPointOnLine(startPos3, endPos3, (i * segmentLength + halfSegmentLength) / splineLength);
			AddObject(null, GluiItemCatalog.Item.Type.Icon, q, segmentPos);
		}
	}
	
	private void ClearSplineSegments()
	{
		RemoveTypeTemplate(typeof(Quaternion));
		SetTypeTemplate(typeof(Quaternion), SplineSegmentPrefab);

		List<GluiItemCatalog.Item> splineItems = Items.FindAll(
			delegate(GluiItemCatalog.Item item)
			{
				return (item.data != null && item.data.GetType() == typeof(Quaternion));
			});

		foreach (GluiItemCatalog.Item splineItem in splineItems)
		{
			RemoveItem(splineItem);
		}
	}
		
	protected override void Awake()
	{
		base.Awake();

		if(!Application.isPlaying)
			return;

		ReuseGameObjects = true;

		scrollMotion.MinBounds.x = 0.0f;
		scrollMotion.MaxBounds.x = 0.0f;
		

		OnGameObjectAssigned += BaseMap_OnGameObjectAssigned;	
		OnGameObjectRemoved += BaseMap_OnGameObjectRemoved;

		// This will initialize the DataBundleRuntime in the game engine.
		// But not in the editor...hopefully it should already be initialized by then.
		if (DataBundleRuntime.Instance == null)
		{
			DataBundleRuntime.Initialize();
		}
			
		OnInitialize();
		
		// bind the GluiScrollable class to the custom BaseMap object prefabs
		SetTypeTemplate(typeof(CampaignNode), LocationIconPrefab);
		SetTypeTemplate(typeof(MapTileData), MapTilePrefab);
		SetTypeTemplate(typeof(Quaternion), SplineSegmentPrefab);
		
		// Load all the maps and spot all the locations	
		GenerateLocationItems();

		// Generate the backgrounds tiles
		GenerateMapTiles();
			
		// fill in empty space on the 'spline' with spline segments
		GenerateSplineSegments();
				OnPostInitialize();
			


	}

	protected override void Start()
	{
		if(!Application.isPlaying)
			return;

		base.Start();
		canEnable = true;
		OnSafeEnable();
	}
	
	public override void OnDestroy()
	{
		base.OnDestroy();
	}
	
	private void OnSafeEnable()
	{
		if(!Application.isPlaying)
			return;
		
		if( !canEnable )
		{
			return;
		}

		UIUtilities.CheckForFinishedUpgradesAndModifiers();
		
	}
	
	protected override void OnEnable()
	{
		if(!Application.isPlaying && !GeneralConfig.isBatchModeBuild)
			return;

		base.OnEnable();
		
		UIUtilities.TrySetPersistentMenusActive( true );

		List<GluiItemCatalog.Item> newFightIcons = new List<GluiItemCatalog.Item>();

		GluiItemCatalog.Item firstUnlockedIcon = null;
		GluiItemCatalog.Item lastUnlockedIcon = null;

		OnEnterMap();

		List<GluiItemCatalog.Item> campaignIcons = AllLocationItems;
		for(int i = 0; i < campaignIcons.Count; ++i)
		{
			GluiItemCatalog.Item item = campaignIcons[i];
			if(item.GameObject != null)
			{
				IGluiElement_DataAdaptor dapts = item.GameObject.GetComponent(typeof(IGluiElement_DataAdaptor))  as IGluiElement_DataAdaptor;
				
				if (dapts   != null)   
				{
					CampaignNode curNode = item.data as CampaignNode;

					dapts.SetGluiCustomElementData(item.data);
					
					OnMapIconCreated(item, curNode);
				}
			}

			if(item.data != null && item.data is CampaignNode)
			{
				CampaignNode node = item.data as CampaignNode;
				ICampaignDataNode dataNode = node.ContextData;
				bool bIsNew = dataNode.IsNew;
				bool bIsLocked = dataNode.IsLocked;


				if(bIsNew)
				{
					newFightIcons.Add(item);
				}

				if(bIsLocked == false)
				{
					if (dataNode.GetBranch() != 0)
					{
						continue;
					}

					firstUnlockedIcon = item;

					if (dataNode.IsLatestUnlock == true)
					{
						lastUnlockedIcon = campaignIcons[i];
					}
				}
			}
		}
		if (lastUnlockedIcon == null && campaignIcons != null && campaignIcons.Count >= 1)
		{
			lastUnlockedIcon = campaignIcons[campaignIcons.Count - 1];
		}

		// Set max bounds to be just past the last unlocked icon

		if(lastUnlockedIcon != null)
		{
			scrollMotion.MaxBounds.y = -lastUnlockedIcon.Position.y;
		}

		// default to scroll last new fight, or first not locked fight first
		if (string.IsNullOrEmpty(ScrollTarget))
		{
			OnScrollDecision(newFightIcons, firstUnlockedIcon);		
		}
		else
		{
			GluiItemCatalog.Item fightIcon = GetItemByFightName(ScrollTarget);
			if (fightIcon != null)
			{
				ScrollToItem( fightIcon, 0.75f );
			}

			ScrollTarget = string.Empty;
		}

		OnSafeEnable();

		GluiActionSender.SendGluiAction("LOADING_SCREEN_BEGIN_FADE_OUT", this.gameObject, null);
	}

	protected override void OnStartAutoScroll()
	{
		SingletonMonoBehaviour<GameEventBroker>.Instance.OnEvent(this, new OnMapScrollEventData(OnMapScrollEventData.EventType.Started));
	}
	
	protected override void OnEndAutoScroll()
	{
		SingletonMonoBehaviour<GameEventBroker>.Instance.OnEvent(this, new OnMapScrollEventData(OnMapScrollEventData.EventType.Done));
	}
	
	protected GluiItemCatalog.Item GetItemByFightName(string strFightName)
	{
		GluiItemCatalog.Item termItem = null;
		foreach(GluiItemCatalog.Item item in AllLocationItems)
		{
			CampaignNode node = (CampaignNode)item.data;
			if(node != null)
			{
				if(node.Name.ToLower() == strFightName)
				{
					termItem = item;
					break;
				}
			}
		}
		
		return termItem;
		
	}
	
	protected override void OnDisable() 
	{
		CurrentMap = null;

		base.OnDisable();
	}
	
	private void BaseMap_OnGameObjectAssigned(GluiItemCatalog.Item item)
	{
		if(item == null || item.GameObject == null || item.data == null)
			return;
		
		if(item.data.GetType() == typeof(MapTileData))
		{
			MapTileData mapTileData = (MapTileData)item.data;
			GluiSprite spriteComponent = item.GameObject.GetComponent<GluiSprite>();
			spriteComponent.Texture = mapTileData.Texture;
		}
		else if(item.data.GetType() == typeof(CampaignNode))
		{
			CampaignNode node = item.data as CampaignNode;
			IGluiElement_DataAdaptor dataAdapter = item.GameObject.GetComponent(typeof(IGluiElement_DataAdaptor))  as IGluiElement_DataAdaptor;
			if(dataAdapter != null)
			{
				dataAdapter.SetGluiCustomElementData(node);
				OnMapIconCreated(item, node);
			}
			
		}
		else if(item.data.GetType() == typeof(Quaternion))
		{
			item.GameObject.transform.rotation = (Quaternion) item.data;
		}
		else
		{
			IGluiElement_DataAdaptor dapts = item.GameObject.GetComponent(typeof(IGluiElement_DataAdaptor))  as IGluiElement_DataAdaptor;
			
			if (dapts   != null)   
			{
				dapts.SetGluiCustomElementData(item.data);
			}
		}
	}
	
	private void BaseMap_OnGameObjectRemoved(GluiItemCatalog.Item item)
	{
		if(item == null || item.GameObject == null || item.data == null)
			return;
		
		if(item.data.GetType() == typeof(CampaignNode))
		{
			CampaignNode node = item.data as CampaignNode;
			OnMapIconDestroyed(item, node); 
		}

	}
	
	public bool IsAutoScrolling()
	{
		if(scrollMotion == null)
			return false;
		
		return scrollMotion.IsAutoScrolling();
	}
	
	private struct MapTileData
	{
		public Texture2D Texture;
	}



}
