/*
 * Drives one fight's icon on a campaign map from a CampaignNode whose ContextData is FightData.
 * SetData stores the node and then runs three steps. Initialize picks the main-branch or
 * sub-branch root and copies its markers and button into shared fields. ProcessLocationData sets
 * those markers, the gun requirement art, the boss texture and the button lock. RefreshMapIcons
 * passes the node to the MapIcons under the chosen root. GetBossSprite and GetMapIcons follow
 * whichever branch SetData last prepared, and ResetMapIcons clears that icon data again.
 */
using System;
using UnityEngine;

namespace MobsterShootout.UI
{
  [Serializable]
  public class DataAdaptor_LocalFightIconItem : DataAdaptorBase
  {
    public CampaignNode node { get; protected set; }

    /// <summary>
    /// Not assigned in the inspector; Initialize takes it from the active root's
    /// GluiStandardButtonContainer, and it is null if that root has none.
    /// </summary>
    [HideInInspector]
    public GluiStandardButtonContainer ItemButton;
    
    public GameObject NormalFightRootObject;
    public GameObject Normal_CompleteMarker;
    public GameObject Normal_LocationMarker;
    public GameObject Normal_LockedMarker;

    public GameObject SubFightRootObject;
    public GameObject Sub_CompleteMarker;
    public GameObject Sub_LocationMarker;
    public GameObject Sub_LockedMarker;

    /// <summary>
    /// Cast from node.ContextData, so it is null when the node carries anything other than
    /// FightData.
    /// </summary>
    protected FightData fightData;
    /// <summary>
    /// Shared with the other methods: Initialize fills these from the Normal_ or Sub_ fields, so
    /// they always point to the markers of the branch being shown.
    /// </summary>
    protected GameObject CompleteMarker;
    protected GameObject LocationMarker;
    protected GameObject LockedMarker;
    /// <summary>
    /// Loaded only for sub-branch fights; SetData clears it first so a main-branch fight never
    /// keeps the gun visual of a fight shown earlier.
    /// </summary>
    protected GunTypeVisualsSchema mGunTypeVisual;

    public int? CombatContextIndex => fightData.MapIndex;

    public override void SetData(object data)
    {
      // Anything that is not a CampaignNode is logged and ignored, leaving the earlier node and
      // markers in place.
      if(data == null || !(data is CampaignNode) )
      {
        Debug.LogWarning("DataAdaptor_LocalFightIconItem.SetData called with invalid CampaignNode.");
        return;
      }

      node = data as CampaignNode;
      fightData = node.ContextData as FightData;
      mGunTypeVisual = null;

      // Order matters: Initialize chooses the marker set and button that ProcessLocationData
      // writes to, and RefreshMapIcons then initializes the icons with the new node.
      Initialize();
      ProcessLocationData();
      RefreshMapIcons();
    }

    private void Initialize()
    {
      // Main-branch fights use the normal root; any other branch switches to the sub root and also
      // loads the gun type visuals named by the record's gun requirement.
      if( fightData.IsMainBranch() )
      {
        NormalFightRootObject.SetActive(true);
        SubFightRootObject.SetActive(false);
        ItemButton = NormalFightRootObject.GetComponent<GluiStandardButtonContainer>();

        CompleteMarker = Normal_CompleteMarker;
        LocationMarker = Normal_LocationMarker;
        LockedMarker = Normal_LockedMarker;
      }
      else
      {
        NormalFightRootObject.SetActive(false);
        SubFightRootObject.SetActive(true);
        ItemButton = SubFightRootObject.GetComponent<GluiStandardButtonContainer>();

        CompleteMarker = Sub_CompleteMarker;
        LocationMarker = Sub_LocationMarker;
        LockedMarker = Sub_LockedMarker;

        mGunTypeVisual = DataBundleRuntime.Instance.InitializeRecord<GunTypeVisualsSchema>("GunTypeVisuals", fightData.fightRecord.Gun_Requirement);
      }
    }

    public void RefreshMapIcons()
    {
      var mapIcons = GetMapIcons();
      if ( mapIcons == null )
      {
        return;
      }

      foreach( var icon in mapIcons )
      {
        icon.Initialize(node);
      }
    }

    public void ResetMapIcons()
    {
      if ( ApplicationUtilities.HasShutdown )
      {
        return;
      }

      var mapIcons = GetMapIcons();
      if ( mapIcons == null )
      {
        return;
      }

      foreach( var icon in mapIcons )
      {
        icon.ResetData();
      }

      // The boss sprite sits under whichever marker is active, so its texture is cleared
      // separately from the MapIcon data.
      var boss = GetBossSprite();
      if( boss != null )
      {
        boss.Texture = null;
      }
    }

    public MapIcon[] GetMapIcons()
    {
      MapIcon[] mapIcons = null;
      if ( fightData != null )
      {
        if ( fightData.IsMainBranch() )
        {
          // includeInactive finds icons under disabled children too; the result stays null while
          // fightData is unset.
          mapIcons = NormalFightRootObject.GetComponentsInChildren<MapIcon>(includeInactive:true);
        }
        else
        {
          mapIcons = SubFightRootObject.GetComponentsInChildren<MapIcon>(includeInactive:true);
        }
      }

      return mapIcons;
    }

    void ProcessLocationData()
    {
      bool isLocked = fightData.IsLocked;
      bool isLatestUnlock = fightData.IsLatestUnlock;
      bool isComplete = fightData.IsComplete;
      // Complete takes precedence over locked, then latest unlock; the latest-unlock case and the
      // plain unlocked case show the same location marker.
      if( isComplete )
      {
        ItemButton.Locked = false;
        CompleteMarker.SetActive(true);
        LockedMarker.SetActive(false);
        LocationMarker.SetActive(false);
      }
      else if( isLocked)
      {
        ItemButton.Locked = true;
        CompleteMarker.SetActive(false);
        LockedMarker.SetActive(true);
        LocationMarker.SetActive(false);
      }
      else if( isLatestUnlock )
      {
        ItemButton.Locked = false;
        CompleteMarker.SetActive(false);
        LockedMarker.SetActive(false);
        LocationMarker.SetActive(true);
      }
      else
      {
        ItemButton.Locked = false;
        CompleteMarker.SetActive(false);
        LockedMarker.SetActive(false);
        LocationMarker.SetActive(true);
      }

      // Gun art exists only for sub-branch fights; the sprite and text are looked up under the
      // complete or location marker, so a locked-only fight gets neither.
      if( mGunTypeVisual != null )
      {
        GluiSprite gunTypeSprite = null;
        GluiText gunText = null;
        if(CompleteMarker.activeSelf)
        {
          gunTypeSprite = this.GetChildObjectFromGameObject<GluiSprite>(CompleteMarker, "sprite_gunType") as GluiSprite;
          if( fightData.IsBossFight )
          {
            gunText = this.GetChildObjectFromGameObject<GluiText>(CompleteMarker, "Boss/text_guntype") as GluiText;
          }
          else
          {
            gunText = this.GetChildObjectFromGameObject<GluiText>(CompleteMarker, "battleArt/text_guntype") as GluiText;
          }
        }
        else if(LocationMarker.activeSelf)
        {
          gunTypeSprite = this.GetChildObjectFromGameObject<GluiSprite>(LocationMarker, "battleArt/sprite_gunType") as GluiSprite;
          if( fightData.IsBossFight )
          {
            gunText = this.GetChildObjectFromGameObject<GluiText>(LocationMarker, "Boss/text_guntype") as GluiText;
          }
          else
          {
            gunText = this.GetChildObjectFromGameObject<GluiText>(LocationMarker, "battleArt/text_guntype") as GluiText;
          }
        }

        if( gunTypeSprite != null )
        {
          gunTypeSprite.ApplyGluiAtlasedTexture(mGunTypeVisual.Icon);
          GluiAtlasedTextureSchema icon = mGunTypeVisual.Icon.InitializeRecord<GluiAtlasedTextureSchema>();
          if( icon != null )
          {
            gunTypeSprite.Size = new Vector2(icon.ActualSizeX, icon.ActualSizeY);
          }
          // Locked fights tint the icon white, open unfinished fights tint it black, and completed
          // unlocked fights keep the sprite's current color.
          if( isLocked )
          {
            gunTypeSprite.Color = new Color(1.0f, 1.0f, 1.0f);
          }
          else if(!isComplete)
          {
            gunTypeSprite.Color = new Color(0.0f, 0.0f, 0.0f);
          }
        }

        if( gunText != null )
        {
          if(DataBundleRecordKey.IsNullOrEmpty(mGunTypeVisual.stringRef))
          {
            gunText.Text = string.Empty; 
          }
          else
          {
            gunText.Text = StringUtils.GetStringFromStringRef(mGunTypeVisual.stringRef);
          }
        }
      }

      // Boss art comes only from textures already in ResourceCache; with no path or cache entry
      // the sprite keeps its current texture.
      if( fightData.IsBossFight )
      {
        // Set boss icon if successfully retrieved from cache
        GluiSprite bossSprite = GetBossSprite();
        if( bossSprite != null )
        {
          string bossMapIconPath = AISchema.GetBossMapIconTexturePath(fightData.fightRecord.AI);
          if (bossMapIconPath != null)
          {
            SharedResourceLoader.SharedResource cachedResource = ResourceCache.GetCachedResource(bossMapIconPath);
            if (cachedResource != null)
            {
              Texture2D bossTexture = cachedResource.Resource as Texture2D;
              if (bossTexture != null)
              {
                bossSprite.Texture = bossTexture;
              }
            }
          }
        }
      }

      // Starts false before the lookup; with grinding off, a completed fight on any branch other
      // than 0 is locked here, after the gun sprite color was already chosen.
      bool enableGrindingOnSubBranches = false;
      SingletonSpawningMonoBehaviour<DesignerVariables>.Instance.TryGetVariable<bool>("DesignerVariables", "EnableGrindingOnSubBranches", out enableGrindingOnSubBranches);

      if(!enableGrindingOnSubBranches && fightData.GetBranch() != 0 && isComplete)
      {
        isLocked = true;
      }

      // Overrides the Locked values set above, so the button's final state is isLocked after the
      // grinding rule, and its release action becomes Menu_MissionPreview.
      if( ItemButton != null )
      {
        ItemButton.onReleaseActions = new string[] { "Menu_MissionPreview" };
        ItemButton.Locked = isLocked;
      }

      SetFightName();
    }

    /// <summary>
    /// FindChild takes a slash-separated path relative to parent; the result is null when the path
    /// or component is missing, and callers cast it back with as.
    /// </summary>
    private UnityEngine.Object GetChildObjectFromGameObject<T>(GameObject parent, string path) where T : UnityEngine.Component
    {
      UnityEngine.Object iconResult = null;
      Transform element = parent.transform.FindChild(path);
      if(element != null )
      {
        iconResult = element.GetComponent<T>();
      }

      return iconResult;
    }

    private void SetFightName()
    {
      if(CombatContextManager.CHEAT_DEBUG_FIGHTS != 0 && ItemButton != null)
      {
        string name = "DEBUG_FIGHT_TEXT";
        // Reuses an existing DEBUG_FIGHT_TEXT child so repeated SetData calls don't stack labels;
        // a new one is placed at local offset (0, -50, -75).
        Transform nameTransform = ItemButton.transform.FindChild(name);
        if(nameTransform == null)
        {
          GameObject nameInstance = new GameObject(name);
          nameInstance.AddComponent<GluiText>();
          nameInstance.transform.parent = ItemButton.transform;
          nameInstance.transform.localPosition = new Vector3(0.0f, -50.0f, -75.0f);
          nameInstance.transform.localScale = Vector3.one;
          nameTransform = nameInstance.transform;
        }
        
        GluiText nameText = nameTransform.gameObject.GetComponent<GluiText>();
        if( nameText == null )
        {
          nameText = nameTransform.gameObject.AddComponent<GluiText>();
        }

        // For tier 2, key Standard_Campaign_Boss1 and expected level 12 this builds "D:2
        // Standard_Campaign_Boss1 epl:12", which Replace shortens to "D:2 _Boss1 epl:12".
        string fightInfo = "D:" + Singleton<CombatContextManager>.Instance.CurrentRegionDifficultyTier + " " + fightData.fightRecord.Name.Key + " epl:" + fightData.fightRecord.GetExpectedPlayerLevel_ForFightTier(Singleton<CombatContextManager>.Instance.CurrentRegionDifficultyTier);
        fightInfo = fightInfo.Replace("Standard_Campaign", string.Empty);

        nameText.Text = fightInfo;
        nameText.Localize = false;
        nameText.Shrink = true;
        nameText.Size = new Vector2(200.0f, 100.0f);
      }
    }

    /// <summary>
    /// Searches the first active marker in the order complete, location, locked; the locked marker
    /// uses a different path, and no active marker gives null.
    /// </summary>
    private GluiSprite GetBossSprite()
    {
      GluiSprite bossSprite = null;
      if(CompleteMarker.activeSelf)
      {
        bossSprite = this.GetChildObjectFromGameObject<GluiSprite>(CompleteMarker, "Boss/sprite_boss") as GluiSprite;
      }
      else if(LocationMarker.activeSelf)
      {
        bossSprite = this.GetChildObjectFromGameObject<GluiSprite>(LocationMarker, "Boss/sprite_boss") as GluiSprite;
      }
      else if(LockedMarker.activeSelf)
      {
        bossSprite = this.GetChildObjectFromGameObject<GluiSprite>(LockedMarker, "bossMarkerLocked/sprite_boss") as GluiSprite;
      }

      return bossSprite;
    }
  }
}
