/*
 * Lays out and drives the scrollable map of local fights for the current region. RebuildMap clears
 * the map, caches boss icons, places location icons, then generates tiles and spline segments, and
 * OnEnterMap runs that rebuild before choosing the node to highlight. Main-branch nodes run down
 * the centre one MaxYspacing apart, and a node that opens a branch gets a side column of children.
 * Spline marker offsets are measured once from a temporary prefab instance and kept in static
 * fields shared by every instance. Two ring effects follow the highlighted icon, one for
 * main-branch nodes and one for sub-branch nodes. In the event context, Update sends the player
 * back to the map when the event can no longer be played.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class LocalFightsMap : BaseMap
{
    /// <summary>
    /// Ring effect for a highlighted main-branch icon; created in OnInitialize and shut down in
    /// OnDestroy.
    /// </summary>
    private BoneFXManager fightFocusFX;
    /// <summary>
    /// Ring effect for sub-branch icons; HighlightItem stops both rings before spawning one of
    /// them.
    /// </summary>
    private BoneFXManager subBranchFightFocusFX;
    /// <summary>
    /// Reused spawn parameters, reset before each spawn so values from an earlier spawn don't carry
    /// over.
    /// </summary>
    private SpawnFxParams spawnParams;

    // Pattern for splineOffsets
    static bool splineOffsetsCalculated = false;
    /// <summary>
    /// World-space offset from an icon's root to the splineMarker child of its locked main-branch
    /// marker; it stays zero until splineOffsetsCalculated is set.
    /// </summary>
    static Vector3 normalLockedSplineMarkerOffset = Vector3.zero;
    static Vector3 normalCompleteSplineMarkerOffset = Vector3.zero;
    static Vector3 normalLocationSplineMarkerOffset = Vector3.zero;
    /// <summary>
    /// Branch variants are measured from the Sub_ markers and are used only for nodes placed in a
    /// side column.
    /// </summary>
    static Vector3 branchLockedSplineMarkerOffset = Vector3.zero;
    static Vector3 branchCompleteSplineMarkerOffset = Vector3.zero;
    static Vector3 branchLocationSplineMarkerOffset = Vector3.zero;

    // =========================================================================

    const string splineMarkerPath = "splineMarker";
    /// <summary>
    /// Paths this map itself added to ResourceCache, so UncacheBossFightIcons releases only those
    /// and not icons cached elsewhere. The list is static, so it holds whatever the most recent
    /// CacheBossFightIcons call stored.
    /// </summary>
    static List<string> cachedIconPaths;

    /// <summary>
    /// Both effects are built against this map's GameObject before any icon exists to highlight.
    /// </summary>
    protected override void OnInitialize()
    {
        FXObject effect;

        effect = FXObject.Create("UIEffects", "MapMarkerRing");
        fightFocusFX = new BoneFXManager(effect, gameObject, 1);

        effect = FXObject.Create("UIEffects", "MapMarkerRing_SubBranch");
        subBranchFightFocusFX = new BoneFXManager(effect, gameObject, 1);

        spawnParams = new SpawnFxParams();
    }
    
    protected override void GenerateLocationItems()
    {
        // Layout needs a running game and a selected region; in the editor, or with no region, no
        // items are added.
        if (!Application.isPlaying || !Singleton<CombatContextManager>.Instance.CurrentRegion.HasValue)
        {
            Debug.Log("EARLY OUT");
            return;
        }
        
        // Fixes the random seed for the layout pass so any random values drawn while building
        // repeat on every rebuild; the seed is taken from the clock again at the end.
        UnityEngine.Random.seed = 0;
        // Layout starts at half the map height and moves down; with Size.y = 1000 and MaxYspacing
        // = 200, the first main node lands at y = 300.
        float curY = this.Size.y * 0.5f;
        bool isFirstItem = true;

        //Calculate SplineOffsets
        if (!splineOffsetsCalculated)
        {

            // A throwaway icon is instantiated only to measure where each marker's splineMarker
            // child sits relative to the icon root, and it is destroyed once the six offsets are
            // stored. Because the flag is static, this measuring happens once per run.
            GameObject tempSplineGameObject = Instantiate(LocationIconPrefab) as GameObject;
            MobsterShootout.UI.LocalFightIconItem tempSplineMarker = tempSplineGameObject.GetComponent<MobsterShootout.UI.LocalFightIconItem>();

            //Normal Markers

            normalLockedSplineMarkerOffset = tempSplineMarker.adaptor.Normal_LockedMarker.transform.FindChild(splineMarkerPath).transform.position - tempSplineGameObject.transform.position;
            normalCompleteSplineMarkerOffset = tempSplineMarker.adaptor.Normal_CompleteMarker.transform.FindChild(splineMarkerPath).transform.position - tempSplineGameObject.transform.position;
            normalLocationSplineMarkerOffset = tempSplineMarker.adaptor.Normal_LocationMarker.transform.FindChild(splineMarkerPath).transform.position - tempSplineGameObject.transform.position;

            //Sub Markers
            branchLockedSplineMarkerOffset = tempSplineMarker.adaptor.Sub_LockedMarker.transform.FindChild(splineMarkerPath).transform.position - tempSplineGameObject.transform.position;
            branchCompleteSplineMarkerOffset = tempSplineMarker.adaptor.Sub_CompleteMarker.transform.FindChild(splineMarkerPath).transform.position - tempSplineGameObject.transform.position;
            branchLocationSplineMarkerOffset = tempSplineMarker.adaptor.Sub_LocationMarker.transform.FindChild(splineMarkerPath).transform.position - tempSplineGameObject.transform.position;

            Destroy(tempSplineGameObject);
            splineOffsetsCalculated = true;
        }

        // Only branch-0 nodes move curY; their branched children are placed from inside this
        // callback, so a long side column does not push the next main node down.
        this.ForEachNode(delegate(CampaignNode curFightNode)
            {
                if (curFightNode == null)
                {
                    return;
                }

                // Only populate with fights that are not in a branch
                if (curFightNode.ContextData.GetBranch() != 0)
                {
                    return;
                }
                float xPos = 0.0f;

                // The step comes before placing, so the first node sits one spacing below the
                // starting point rather than at it.
                curY -= MaxYspacing;

                if (isFirstItem)
                {
                    // The first node's y, negated, becomes the scroll minimum; with the numbers
                    // above, MinBounds.y = -300.
                    this.scrollMotion.MinBounds.y = -(curY);
                    isFirstItem = false;
                }

                // Locked takes precedence over complete, so a node flagged as both uses the locked
                // offset.
                if (curFightNode.ContextData.IsLocked)
                {
                    curFightNode.SplineOffset = normalLockedSplineMarkerOffset;
                }
                else if (curFightNode.ContextData.IsComplete)
                {
                    curFightNode.SplineOffset = normalCompleteSplineMarkerOffset;
                }
                else
                {
                    curFightNode.SplineOffset = normalLocationSplineMarkerOffset;
                }

                // Main nodes stay centred horizontally because xPos is always 0.
                GluiItemCatalog.Item locItem = AddObject(null, GluiItemCatalog.Item.Type.Icon, curFightNode, new Vector2(xPos, curY));
                locItem.size = LocationIconSize;

                // A non-null result means this node opens a branch, and every node reached from it
                // is laid out as a side column.
                CampaignNode branchParent = curFightNode.GetBranchedChildNode(curFightNode);

                if (branchParent != null)
                {
                    // The column starts half a spacing below its parent: a parent at y = 300 with
                    // spacing 200 gives children at 200, 0, -200 and so on.
                    float fYOffset = curY - (MaxYspacing / 2.0f);
                    branchParent.ForEachNode(branchParent, delegate(CampaignNode child)
                        {
                            float fPosMultiplier = 1.0f;

                            // Position "L" puts the child on the left, and any other value puts it
                            // on the right; with Size.x = 800 the offset is -240 or +240.
                            if (child.ContextData.GetPosition() == "L")
                            {
                                fPosMultiplier = -1.0f;
                            }

                            float fXOffset = xPos + (fPosMultiplier * this.Size.x * 0.3f);

                            // Children choose their offsets with the same locked, complete or
                            // location rule, but from the branch marker set.
                            if (child.ContextData.IsLocked)
                            {
                                child.SplineOffset = branchLockedSplineMarkerOffset;
                            }
                            else if (child.ContextData.IsComplete)
                            {
                                child.SplineOffset = branchCompleteSplineMarkerOffset;
                            }
                            else
                            {
                                child.SplineOffset = branchLocationSplineMarkerOffset;
                            }

                            locItem = AddObject(null, GluiItemCatalog.Item.Type.Icon, child, new Vector2(fXOffset, fYOffset));
                            locItem.size = LocationIconSize;

                            fYOffset -= MaxYspacing;
                        });
                }
            });

        // Height runs from the start to the last main node plus one screen: three main nodes from
        // 500 end at curY = -100, giving 100 + 1000 = 1100.
        TotalHeight = Mathf.Abs(curY) + Size.y;

        // Seeds from the current tick count, cast to int, so random values drawn after layout vary
        // again.
        UnityEngine.Random.seed = (int)System.DateTime.Now.Ticks;
    }

    /// <summary>
    /// Chooses where the view starts: an instant snap to the last selected fight if it belongs to
    /// the region or event being shown, otherwise to the last open item, otherwise a reset. After a
    /// snap it animates to the first item in newItemList that comes next in the same branch.
    /// </summary>
    protected override void OnScrollDecision(List<GluiItemCatalog.Item> newItemList, GluiItemCatalog.Item lastOpenItem)
    {
        // find the lastest "unlocked" item
        float animationSeconds = SingletonSpawningMonoBehaviour<DesignerVariables>.Instance.GetVariable("MapScrollToNextIconSeconds", 1.0f);
        bool isCampaign = Singleton<CombatContextManager>.Instance.CurrentRegionContext == CombatContextManager.CombatContext.Campaign;

        bool sameContext = false;
        RegionData lastSelectedRegionData = Singleton<CombatContextManager>.Instance.CurrentRegionManager.LastSelectedRegion;
        RegionData currentRegionData = Singleton<CombatContextManager>.Instance.CurrentRegionData;

        // Campaign regions match by record name and events match by schema name; with no last
        // selected region, sameContext stays false and the saved fight is ignored.
        if (lastSelectedRegionData != null && ((isCampaign && lastSelectedRegionData.regionRecord.Name == currentRegionData.regionRecord.Name) || (!isCampaign && lastSelectedRegionData.EventSchema.name == currentRegionData.EventSchema.name)))
        {
            sameContext = true;
        }

        GluiItemCatalog.Item lastSelectedFightItem = null;
        if (sameContext && Singleton<CombatContextManager>.Instance.CurrentRegionManager.LastSelectedFight != null)
        {
            // Looks for the map item whose node's FightData equals the saved fight; items without
            // a CampaignNode or FightData never match.
            lastSelectedFightItem = Items.Find(delegate(GluiItemCatalog.Item item)
                {
                CampaignNode node = item.data as CampaignNode;
                if (node == null)
                    {
                        return false;
                    }

                FightData fightData = node.ContextData as FightData;
                    if (fightData == null)
                    {
                        return false;
                    }

                    return fightData.Equals(Singleton<CombatContextManager>.Instance.CurrentRegionManager.LastSelectedFight);
                });
        }
        if (lastSelectedFightItem != null)
        {
            // center the last selected for instant effect.
            SnapTo(lastSelectedFightItem, GluiScrollable.SelectionSnap.Instant_Center);

            if (newItemList.Count > 0)
            {
                foreach (GluiItemCatalog.Item item in newItemList)
                {
                    CampaignNode node = item.data as CampaignNode;
                    // "Next" means the same branch and an index one higher: last selected index 3
                    // on branch 0 scrolls to the new item at branch 0, index 4. Only the first
                    // match in newItemList is used.
                    if (node != null && node.ContextData.GetBranch() == Singleton<CombatContextManager>.Instance.CurrentRegionManager.LastSelectedFight.GetBranch()
                        && node.ContextData.GetIndex() == Singleton<CombatContextManager>.Instance.CurrentRegionManager.LastSelectedFight.GetIndex() + 1)
                    {
                        ScrollToItem(item, animationSeconds);
                        break;
                    }
                }
            }

        }
        else if (lastOpenItem != null)
        {
            // center the last winnable node for instant effect.
            SnapTo(lastOpenItem, GluiScrollable.SelectionSnap.Instant_Center);

            if (newItemList.Count > 0)
            {
                CampaignNode lastOpenNode = lastOpenItem.data as CampaignNode;
                foreach (GluiItemCatalog.Item item in newItemList)
                {
                    CampaignNode node = item.data as CampaignNode;
                    // Same rule, keyed on the last open node; if that item's data is not a
                    // CampaignNode, nothing is scrolled to after the snap.
                    if (lastOpenNode != null && node != null &&  node.ContextData.GetBranch() == lastOpenNode.ContextData.GetBranch()
                        && node.ContextData.GetIndex() == lastOpenNode.ContextData.GetIndex() + 1)
                    {
                        ScrollToItem(item, animationSeconds);
                        break;
                    }
                }
            }
        }
        else
        {
            // With neither a saved fight in this context nor an open item, the view returns to its
            // default position.
            ResetPosition();
        }
    }

    protected override void OnMapIconCreated(GluiItemCatalog.Item item, CampaignNode node)
    {
        // The comparison uses the lowercased node name, so HighlightedNode matches only when it
        // holds that lower-case form.
        if (this.HighlightedNode == node.Name.ToLower())
        {
            HighlightItem(item, node);
        }
    }

    protected override void HighlightItem(GluiItemCatalog.Item item, CampaignNode node)
    {
        // Both rings stop first, so moving between a main and a sub-branch icon leaves only the
        // new ring spawned.
        subBranchFightFocusFX.StopAll();
        fightFocusFX.StopAll();

        SpawnFxParams.Reset(spawnParams);
        spawnParams.Position = Vector3.zero;

        if (node.ContextData.IsMainBranch())
        {
            fightFocusFX.SetParent(item.GameObject);
            fightFocusFX.Spawn(spawnParams);
        }
        else
        {
            subBranchFightFocusFX.SetParent(item.GameObject);
            subBranchFightFocusFX.Spawn(spawnParams);
        }

    }

    protected override void RemoveHighlight()
    {
        base.RemoveHighlight();

        fightFocusFX.StopAll();
        subBranchFightFocusFX.StopAll();
    }

    protected override void OnMapIconDestroyed(GluiItemCatalog.Item item, CampaignNode node)
    {
        // When the highlighted icon is destroyed, its ring is stopped and handed back to its
        // owner, so it is not left under the icon's GameObject as that object goes away.
        if (this.HighlightedNode == node.Name.ToLower())
        {
            if (node.ContextData.IsMainBranch())
            {
                fightFocusFX.StopAll();
                fightFocusFX.SetParentToOwner();
            }
            else
            {
                subBranchFightFocusFX.StopAll();
                subBranchFightFocusFX.SetParentToOwner();
            }
        }
    }

    protected override void OnEnterMap()
    {
        // Without a selected region nothing is rebuilt and no menu-loaded event is sent.
        if (!Singleton<CombatContextManager>.Instance.CurrentRegion.HasValue)
        {
            return;
        }

        fightFocusFX.StopAll();
        subBranchFightFocusFX.StopAll();

        // Cleared before the rebuild so OnMapIconCreated highlights nothing while icons are being
        // created; the new choice is set afterwards.
        this.HighlightedNode = string.Empty;

        base.OnEnterMap();
        RebuildMap();
        // Don't respond to drags by default until there is no popup.
        SetExclusiveInputObject(null);

        // Highlight the first main branch node that has not been won yet.
        string nodeToHighlight= string.Empty;
        // Takes the first main-branch item, in AllLocationItems order, that is the latest unlock
        // and has no wins; if none qualifies, an empty name is passed on.
        foreach (GluiItemCatalog.Item item in AllLocationItems)
        {
            if (item.data != null && item.data is CampaignNode)
            {
                CampaignNode node = item.data as CampaignNode;
                FightData fight = node.ContextData as FightData;

                if (node.ContextData.IsMainBranch() && node.ContextData.IsLatestUnlock && fight.Wins == 0)
                {
                    nodeToHighlight = node.Name;
                    break;
                }
            }
        }

        SetNodeToHighlight(nodeToHighlight);

        // The menu-loaded event names the campaign map or the events map, depending on the current
        // context.
        if (Singleton<CombatContextManager>.Instance.CurrentRegionContext == CombatContextManager.CombatContext.Campaign)
        {
            SingletonMonoBehaviour<GameEventBroker>.Instance.OnEvent(this, new OnMenuLoadedEventData(OnMenuLoadedEventData.Menu.CampaignLocalFightsMap));
        }
        else
        {
            SingletonMonoBehaviour<GameEventBroker>.Instance.OnEvent(this, new OnMenuLoadedEventData(OnMenuLoadedEventData.Menu.EventsLocalFightsMap));
        }
    }

    protected void RebuildMap()
    {
        // Clear runs first so items from a previous build are gone. Icons are cached before items
        // are created, and the location pass, which sets each node's SplineOffset, runs before
        // spline segments are generated.
        Clear();
        
        CacheBossFightIcons();
        
        GenerateLocationItems();
        GenerateMapTiles();
        GenerateSplineSegments();
    }

    public override void OnDestroy()
    {
        // Each effect is shut down and nulled before the base teardown; the null checks make a
        // second call do nothing.
        if (null != fightFocusFX)
        {
            fightFocusFX.Shutdown();
            fightFocusFX = null;
        }
        if (null != subBranchFightFocusFX)
        {
            subBranchFightFocusFX.Shutdown();
            subBranchFightFocusFX = null;
        }
        base.OnDestroy();

    }

    public override void Update()
    {
        // An event map stays open only while server time is known: a MinValue time clears the
        // region and sends Menu_EnterMap, and the return skips base.Update for that frame.
        if (Singleton<CombatContextManager>.Instance.CurrentRegionContext == CombatContextManager.CombatContext.Event)
        {
            if (Singleton<CombatContextManager>.Instance.CurrentRegion.HasValue && ServerTime.GetCurrentUTCTime() == DateTime.MinValue)
            {
                Singleton<CombatContextManager>.Instance.CurrentRegion = null;
                GluiActionSender.SendGluiAction("Menu_EnterMap");
                return;
            }
        }

        if (Singleton<CombatContextManager>.Instance.CurrentRegionContext == CombatContextManager.CombatContext.Event)
        {
            // Outside a fight, an event that has left its time range also clears the region and
            // stores the EventNoLongerActive flag before leaving.
            if (Singleton<CombatContextManager>.Instance.CurrentRegion.HasValue  && !Singleton<CombatContextManager>.Instance.CurrentFight.HasValue
                && !Singleton<CombatContextManager>.Instance.CurrentEventWithinTimeRange)
            {
                Singleton<CombatContextManager>.Instance.CurrentRegion = null;
                SingletonSpawningMonoBehaviour<GluiPersistentDataCache>.Instance.Save("EventNoLongerActive", true);
                GluiActionSender.SendGluiAction("Menu_EnterMap");
                return;
            }
        }

        base.Update();
    }

    protected override void OnDisable()
    {
        // Icons added during a rebuild are released whenever the map is disabled.
        UncacheBossFightIcons();
        base.OnDisable();
    }

    private void CacheBossFightIcons()
    {
        // With no fight list, cachedIconPaths keeps what it held before.
        if (Singleton<CombatContextManager>.Instance.FightDataList == null)
        {
            return;
        }

        // Each call starts a new list of paths.
        cachedIconPaths = new List<string>();

        // Cache the boss fight icons. These files are to be unloaded when moving away from this map,
        // in OnDisable they will be removed from the cache.
        foreach (FightData fightData in Singleton<CombatContextManager>.Instance.FightDataList)
        {
            if (fightData.IsBossFight)
            {
                // Get the icon that is used for this boss.
                string iconPath = AISchema.GetBossMapIconTexturePath(fightData.fightRecord.AI);
                if (!string.IsNullOrEmpty(iconPath))
                {
                    // Don't cache it if it's already cached.
                    if (null == ResourceCache.GetCachedResource(iconPath))
                    {
                        // Keep track of it for removal later.
                        cachedIconPaths.Add(iconPath);
                        // Add it to the cache.
                        ResourceCache.Cache(iconPath);
                    }
                }
            }
        }
    }

    public static void UncacheBossFightIcons()
    {
        // Does nothing before the first CacheBossFightIcons call.
        if (cachedIconPaths == null)
        {
            return;
        }

        foreach (string iconPath in cachedIconPaths)
        {
            ResourceCache.UnCache(iconPath);
        }
    }

}
