using UnityEngine;
using System;
using System.Collections.Generic;
using GripNetwork;

/// <summary>
/// AvatarLantanoBuilder objects are procedurally generated models of our characters comprising of many
/// 'pieces' and a system of animations bound to the 'pieces'. Due to the modular nature of the
/// system, there are many developed utilities for interaction with avatars to facilitate without needing
/// to know explicitly the details of the AvatarLantanoBuilder object.
/// </summary>
public class AvatarLantanoBuilder : Pawn {
    
    // Some inspector settable variables
    public LayerEnum.ELayer layer = LayerEnum.ELayer.Avatar;
    public Vector3 femaleOffset = new Vector3(78, 29, 0);
    public bool BlackAndWhite = false;
    public bool inMenu = false;
    public Shader shader;
    public string sPlayerId;

    public delegate void GameObjectDelegate(GameObject obj);

    // List of loaded avatar visuals.  Used to prevent multi loading of models.
    private List<DataBundleRecordHandle<AvatarVisualsSchema>> loadedItems = new List<DataBundleRecordHandle<AvatarVisualsSchema>>();

    // data for animations
    private AvatarAnimationSchema[] animations = new AvatarAnimationSchema[(int)AvatarAnimationEnum.COUNT];
	private bool bBuilding = false;
	private bool opaque = true; // the currently displayed model is opaque
    private bool attemptToPlayIdle = true;
    private bool playingAnim = false;
    private float currentAlpha = 1; //current opacity of the model

    // Info for loading clothing models
	private ObjectBaseVisuals[] ActiveClothes = new ObjectBaseVisuals[(int)AvatarSlot.NUM];
	private string[] ActualModelTableKey = new string[(int)AvatarSlot.NUM];

    /// <summary>
    /// Set once the skeleton's Animation has been handed to animPlayer.
    /// </summary>
    private bool jointAnimFixed;
    private bool built;

    // Loaded animation sets
    private string loadedAnimationSet = null;
    private List<string> loadedAnimList = new List<string>();

    // char body name
    private string BodyName = "Default";

    // weapon category
    private string WeaponCategory = "Pistol";

    /// <summary>
    /// NOT_A_GUN means no weapon is shown yet, so the first gun always loads its animations.
    /// </summary>
    private GunAnimationCategory currentGunCategory = GunAnimationCategory.NOT_A_GUN;

    private SkeletonData mSkeletonData = new SkeletonData();

    private DynamicAnimationLoader animLoader;

    private TaggedAnimPlayer animPlayer;

    private Animation animationPlayer;

    private Transform avatarTransform; // top level transform of our model
    private GameObject avatarFrame;
    private GameObject avatarSkeleton;

    public override void SetPosition(Vector3 pos){
		base.SetPosition(pos);
		transform.localPosition=pos;
	}

	public override void SetRotation(Quaternion rot){
		base.SetRotation(rot);
		transform.localRotation=rot;
	}

    /// <summary>
    /// Do not use this to alter the scale for the player's avatar.  It will render improperly because of
    /// the scale being in 1 transform higher than where the rendering children transforms reside.
    /// Special function needed to handle this, and it uses the transform of the avatar frame instead.
    /// </summary>
	public override void SetScale(Vector3 scale){
		base.SetScale(scale);
		transform.localScale=scale;
	}
    /// <summary>
		/// Gets an animation state by clip name, intended for use in state animations where an enum name is not useful.
    /// </summary>
    protected AnimationState GetAnimationStateByClip(string strAnimationName){

        //the animation does not exist
        if ((string.IsNullOrEmpty(strAnimationName)) || (animPlayer == null))
            return null;

        return animPlayer.GetAnimationStateByName(strAnimationName);
    }

    /// <summary>
    /// this is needed to update an animation state for transitioning from shootout and safehouse animations
    /// as these states lie within a layer which has its weight set to 0 and are modulated instead of blended
    /// because the legs animations do not have an additive blend in relation to the body
    /// </summary>
    public override AnimationState GetAnimationStateByClip( int iAnimation)
    {
      // iAnimation must be 0–55, and that entry must have been loaded by loadAnimations.
      if (!String.IsNullOrEmpty(animations[iAnimation].animation))
      {
        return animPlayer.GetAnimationStateByName(animations[iAnimation].animation);
      }
      return null;
    }

    /// <summary>
    /// Get the animation clip.  Useful for instances where you need to know the animation length, or need to sample 
    /// </summary>
    /// <param name="iAnimation"> index of animation in animations array</param>
    /// <returns>animation clip associated with given index.  If no animation at index, returns null</returns>
    public override AnimationClip GetAnimationClip(int iAnimation)
    {
		if (IsAvatarTransformSafe() && IsAnimationPlayerSafe() && !String.IsNullOrEmpty(animations[iAnimation].animation))
		{
			return animationPlayer.GetClip(animations[iAnimation].animation);
      }
      return null;
    }
	
	public override void SetTime(float fTime)
	{
		animPlayer.SetTime(fTime);
	}
		
	public override bool PlayAnimation(int iAnimationIndex)
	{
		// FixJointAnimation writes into animPlayer, so the player must be cached first.
		FixAnimPlayer();
		
        FixJointAnimation();
		
		return animPlayer.PlayAnim(animations[iAnimationIndex].animation,animations[iAnimationIndex].blendSpeed,animations[iAnimationIndex].wrapMode);
    }
	
	public override bool IsDoneAnimating()
	{
        if (animPlayer != null) 
			return animPlayer.IsDone();

	    return true;
	}
	
	public override bool IsDoneAnimating(int iAnimationIndex)
	{
		if (animPlayer != null && IsAvatarTransformSafe() && IsAnimationPlayerSafe()) 
		{
			return !(animationPlayer.IsPlaying(getAnimationName((AvatarAnimationEnum) iAnimationIndex)));
		}
		return true;
	}
		
	public override bool IsPlayingAnimation(int iAnimationIndex)
	{
		if (animPlayer != null && IsAvatarTransformSafe() && IsAnimationPlayerSafe()) 
		{
			return animationPlayer.IsPlaying(getAnimationName((AvatarAnimationEnum) iAnimationIndex));
		}
		return false;
	}

    public override void BuildVisuals(params UIDData[] data)
    {
        // At least two entries are needed: [0] is the character and [1] is the gun. Extra entries
        // are ignored, and fewer build nothing.
        if (data.GetLength(0) < 2)
            return;

        UIDData character = data[0];
        UIDData gun = data[1];

        BuildAvatar(character, gun);
    }

    /// <summary>
    /// Obtains the transform of a given bone of the internal skeleton
    /// </summary>
    /// <param name="strBoneName">name string of the given bone</param>
    /// <returns>transform of the given bone.  returns null if no bone with such name exists.</returns>
    public override Transform GetBoneTransform(string strBoneName){

        // This uses a case-insensitive prefix match, so "head" can also return a bone named
        // "Head_end" if that bone is reached first.
        return findChildByName(strBoneName, avatarSkeleton.transform, true);
    }

    public GamespyPlayerID GamespyPlayerID
    {
        get
        {
            // With no id set, this uses the signed-in account's profile. Text that doesn't parse
            // leaves id 0.
            if (string.IsNullOrEmpty(sPlayerId))
            {
                return new GamespyPlayerID(GameSpyAccountManager.SecurityToken.ProfileId);
            }

            GamespyPlayerID playerId = new GamespyPlayerID();
            int.TryParse(sPlayerId, out playerId.id);
            return playerId;
        }
    }

	//---------------------------------------------------
	// Methods
	//---------------------------------------------------
    private void Awake()
	{

    }
    private void Update()
    {  
       if (!built)
       {
           built = true;
       }

        // Retried each frame until an idle starts; AttemptToPlayIdle clears the flag on success.
        if (attemptToPlayIdle)
        {
            AttemptToPlayIdle();                                
        }

        if (!isBuilt)
        {
            setChildrenAlpha(currentAlpha);
        }


        // This is to handle the case where there are unfaded model 
        // when starting up the game
        if ((bBuilding && isBuilt) || (!isPlayingAnimationFromSet))
        {
            bBuilding = false;
            opaque = false;
            currentAlpha = 1;
            setChildrenAlpha(currentAlpha);

            if (!isPlayingAnimationFromSet)
            {
                ForcePlayIdle();
            }
        }

        if (!opaque && !isBuilt && isPlayingAnimationFromSet && currentAlpha < 1)
        {
            attemptToPlayIdle = false;
            currentAlpha += Time.deltaTime;
            if (currentAlpha >= 1.0f)
            {
                currentAlpha = 1;
                opaque = true;
            }

            setChildrenAlpha(currentAlpha);
        }
    }

    // Attempts to play the idle animation.
    public void AttemptToPlayIdle()
    {
        // make sure we've cached the animation player
        FixAnimPlayer();

        // play idle, which will be handled by the state and auxilary  
        if (animPlayer != null)
        {

            // Returns false until BuildAvatar's callback has created the skeleton, so the idle
            // waits until then.
            if (IsAvatarTransformSafe())
            {
                if (inMenu)
                {
                    animPlayer.SetBaseAnim(getAnimationName(AvatarAnimationEnum.safehouse_idle));
                    // The flag clears only on success, so Update retries each frame. The zero
                    // blend makes the looping idle start at once.
                    if (animPlayer.PlayAnim(getAnimationName(AvatarAnimationEnum.safehouse_idle), 0, WrapMode.Loop))
                        attemptToPlayIdle = false;
                }
                else
                {
                    animPlayer.SetBaseAnim(getAnimationName(AvatarAnimationEnum.shootout_idle));
                    if (animPlayer.PlayAnim(getAnimationName(AvatarAnimationEnum.shootout_idle), 0, WrapMode.Loop))
                        attemptToPlayIdle = false;
                }
            }
        }
        else
        {
            // Because Update calls this every frame while the flag is set, this error repeats
            // until a TaggedAnimPlayer exists.
            Debug.LogError("TaggedAnimPlayer Not Found!");
        }
    }
    
    // Force animation playback...Used if there is a need to idle immediately.
    public void ForcePlayIdle()
    {
        string strPlayIdle;
        if (inMenu)
        {
            strPlayIdle = getAnimationName(AvatarAnimationEnum.safehouse_idle);
        }
        else
        {
            strPlayIdle = getAnimationName(AvatarAnimationEnum.shootout_idle);
        }

        // This plays the idle on the Animation component directly, bypassing TaggedAnimPlayer. It
        // only does so when the idle clip is loaded.
        if (IsAvatarTransformSafe() && IsAnimationPlayerSafe() && animationPlayer.GetClipCount() > 0 && animationPlayer.GetClip(strPlayIdle) != null)
        {
            // PlayNow starts at once instead of queueing, and StopSameLayer stops the other clips
            // on this layer.
            animationPlayer.PlayQueued(strPlayIdle, QueueMode.PlayNow, PlayMode.StopSameLayer);
        }
    }


    //This hack is needed due to the Pawns awake method being called, then updated from the prefab settings afterward, overriding the anim player settings
    public bool IsAvatarTransformSafe()
    {
        // avatarTransform is filled lazily from the skeleton once BuildAvatar's callback has
        // created it.
        if (avatarTransform == null && avatarSkeleton != null)
        {
            avatarTransform = avatarSkeleton.transform;
        }
        return (avatarTransform != null);
    }

    // Used to make transition-able avatars
    private void setChildrenAlpha(float alpha)
    {
		currentAlpha = alpha;
		Renderer[] childRenderers = gameObject.GetComponentsInChildren<Renderer>();
		foreach(Renderer renderer in childRenderers)
		{
			if (renderer != null)
			{
				// Reading renderer.materials gives each renderer its own material instances, so
				// the fade doesn't change shared material assets.
				Material[] mats = renderer.materials;
				foreach(Material mat in mats)
				{
					mat.SetFloat("_AlphaOverride", currentAlpha);
				}
			}
		}
    }

    //This hack is needed due to the Pawns awake method being called, then updated from the prefab settings afterward, overriding the anim player settings
    private void FixJointAnimation()
    {
        if (!jointAnimFixed)
        {
            // This is to hack around issues in the designer trying to set the joint animation
            Animation[] childAnimations = gameObject.GetComponentsInChildren<Animation>();
            // Takes the first Animation on a GameObject named exactly "skeleton". The flag is set
            // only when one is found, so the search repeats on later plays until then.
            foreach (Animation SkeletonAnimation in childAnimations)
            {
                if ((SkeletonAnimation).gameObject.name == "skeleton")
                {
                    animPlayer.jointAnimation = SkeletonAnimation;
                    jointAnimFixed = true;
                    return;
                }
            }
        }
    }

    private void FixAnimPlayer()
    {
        if (animPlayer == null)
        {
            animPlayer = GetComponentInChildren<TaggedAnimPlayer>();
        }
    }

    private void FixAnimLoader()
    {
		if(animLoader == null)
		{
			animLoader = gameObject.GetComponentInChildren<DynamicAnimationLoader>();
		}
    }

    /// <summary>
    /// retrieves the animation given the AvatarAnimationEnum
    /// </summary>
    public string getAnimationName(AvatarAnimationEnum anim)
    {
        // The entry for anim must have been filled by loadAnimations first.
        return animations[(int)anim].animation;
    }

    /// <returns>The animation requested</returns>
    public AvatarAnimationSchema getAnimation(AvatarAnimationEnum anim)
    {
        return animations[(int)anim];
    }

    // set animation body
    public void setAnimationSetBody(string body)
    {
        BodyName = body;
    }

    // set animation weapon category
    public void setAnimationSetWeaponCategory(string category)
    {
        WeaponCategory = category;
    }

    // load animations
    public void loadAnimations(string body, string weapon)
    {
        setAnimationSetBody(body);
        setAnimationSetWeaponCategory(weapon);
        loadAnimations();
    }

    public void loadAnimationsWithBody(string body)
    {
        setAnimationSetBody(body);
        loadAnimations();
    }

    public void loadAnimationsWithWeapon(string weapon)
    {
        setAnimationSetWeaponCategory(weapon);
        loadAnimations();
    }

    public void loadAnimations()
    {
		// The state is reset before the same-set check, so calling this with an unchanged set
		// still restarts the idle attempt.
		playingAnim = false;
		attemptToPlayIdle = true;
		opaque = false;
		currentAlpha = 1f;
		setChildrenAlpha(currentAlpha);

        // hard coded gender for now
        string gender = "male";


        // The set key is built from the fields, e.g. "male" + "Default" + "Pistol" gives
        // "maleDefaultPistol". It names both the record table and the animation bundle.
        string targetAnimationSet = gender + BodyName + WeaponCategory;

        // do not load the same animation set more than once
        if (!string.IsNullOrEmpty(loadedAnimationSet) &&
            targetAnimationSet == loadedAnimationSet)
        {
            return;
        }
        else
        {
            // The key is recorded before loading, so a set that fails to load is not tried again
            // under the same key.
            loadedAnimationSet = targetAnimationSet;
        }

        AvatarAnimationSchema[] animationTable = DataBundleRuntime.Instance.InitializeRecords<AvatarAnimationSchema>(targetAnimationSet);
        List<string> animList = new List<string>(); // temp animation list
        foreach (AvatarAnimationSchema animation in animationTable)
        {
            // Skips null rows and the COUNT row. The array is never cleared, so any slot this
            // table omits keeps the previous set's entry.
            if (animation == null || animation.name == (AvatarAnimationEnum.COUNT))
                continue;

            if (inMenu)
            {
                // In the menu, only the row whose enum value is 0 is stored and loaded.
                if (animation.name == AvatarAnimationEnum.safehouse_idle)
                {
                    animations[(int)animation.name] = animation;
                    animList.Add(animation.animation);
                }
            }
            else
            {
                animations[(int)animation.name] = animation;
                animList.Add(animation.animation);
            }
        }

        // load all the animations associated with this animation set 
        FixAnimLoader();
		if(animLoader != null)
		{
            // The previous set's clips are unloaded before the new ones load. The bundle is tried
            // first, and individual resources only if no bundle exists.
            animLoader.UnloadAnimations(loadedAnimList);

            // first try to load the animations as bundle if they exist
            if (!animLoader.LoadAnimationsFromBundle(targetAnimationSet))
            { 
                // if the animations don't exist as a bundle, load them as individual resources
                animLoader.LoadAnimations(animList, null);
            }
             
            loadedAnimList = animList;

            if (!(isPlayingAnimationFromSet))
            {
                attemptToPlayIdle = true;
                opaque = false;
                currentAlpha = 1.0f;
            }
        }
		else
		{
			Debug.LogWarning("NO Anim loader found");
            if (IsAvatarTransformSafe())
            {
                if (inMenu)
                {
                    avatarTransform.gameObject.animation.Play(getAnimationName(AvatarAnimationEnum.safehouse_idle));
                }
                else
                {
                    avatarTransform.gameObject.animation.Play(getAnimationName(AvatarAnimationEnum.shootout_idle));
                }
            }
		}
    }

    /// <summary>
    /// Sets the scale uniformly to a single value
    /// </summary>
    /// <param name="fScale">the value the scale s set to</param>
    public void SetUniformScale(float fScale)
    {
        SetScale(new Vector3(fScale, fScale, fScale));
    }

	public void BuildAvatar(UIDData body, UIDData gun)
	{
		built = true;
		bBuilding = true;
		opaque = true;
		currentAlpha = 1f;
		loadedItems.Clear();
		
		// The skeleton record key is always "male_skeleton".
		string meshString = "male_" + "skeleton";
		Action<AvatarVisualsSchema> loadItemCallback = delegate(AvatarVisualsSchema data) {
			// This callback can run after BuildAvatar returns. A rebuild first sends RemovePart
			// for all 11 slots, then destroys the old frame.
			if(avatarFrame != null)
			{
				// Send remove part events for all parts so items are un-equipped properly
				for(int i=0; i<(int)AvatarSlot.NUM; i++)
				{
					RemovePart((AvatarSlot)i);
				}
				ObjectUtils.DestroyImmediate(avatarFrame);
				avatarFrame = null;
			}
			avatarFrame = Instantiate(data.Model1,transform.position,Quaternion.identity) as GameObject;
			avatarFrame.transform.parent = transform;
			avatarFrame.transform.localPosition = Vector3.zero;
			avatarFrame.transform.localRotation = Quaternion.identity;
			// The frame gets a uniform scale from clothingScale1. SetScale acts on this
			// component's transform instead.
			avatarFrame.transform.localScale = new Vector3(data.clothingScale1, data.clothingScale1, data.clothingScale1);
			avatarFrame.name = "avatarFrame";
			// avatarSkeleton must be found before the attach points and parts below, because mesh
			// attachment and bone lookup use it.
			avatarSkeleton = avatarFrame.transform.FindChild("skeleton").gameObject;
			SlotAttachSchema[] attachLocations = DataBundleRuntime.Instance.InitializeRecords<SlotAttachSchema>("AttachLocations");
			// Attach points must be set before any part is equipped, because attachMesh reads
			// them.
			foreach (SlotAttachSchema slotAttachRecord in attachLocations)
			{
				setAttachPoint(slotAttachRecord.slot, slotAttachRecord.boneName);
			}
			// The body's components 0, 1 and 2 are the head, torso and legs, in that order.
			BuildBodyPart(body.GetComponent(0), AvatarSlot.Head);
			BuildBodyPart(body.GetComponent(1), AvatarSlot.Torso);
			BuildBodyPart(body.GetComponent(2), AvatarSlot.Legs);
			// The gun goes last; equipping it can reload the weapon animation set.
			BuildGun(gun);
		};
	
		// Load avatar model
		DataBundleRecordHandle<AvatarVisualsSchema> meshRecordHandle = new DataBundleRecordHandle<AvatarVisualsSchema>("Skeleton",meshString);
		meshRecordHandle.Load(loadItemCallback);
		loadedItems.Add(meshRecordHandle);
	}

	private void RemovePart(AvatarSlot slot)
	{
		removePiecesBySlot(slot);
		ActiveClothes[(int)slot] = null;
	}

	public void BuildBodyPart(UIDComponent partID, AvatarSlot slot)
	{
		string tableRow = string.Empty;
		switch(slot)
		{
		case AvatarSlot.Head:
			tableRow = "Heads";
			break;
		case AvatarSlot.Torso:
			tableRow = "Torso";
			break;
		case AvatarSlot.Legs:
			tableRow = "Legs";
			break;
		}
		
		EquipItem(tableRow,partID.StringValue);
	}
	
	public void BuildGun(UIDData gunData)
	{
		GunAssetSchema gunAsset = GunAssetSchema.GetGunAssetsFromUid(gunData.UID);
		GunVisualsSchema gunVisual = gunAsset.GetGunVisuals();
		EquipItem(gunVisual);
	}
	
    /// <summary>
    /// This equips a given item.  Item is specified by table and item name.
    /// </summary>
    /// <param name="tableName">The name of the table;</param>
    /// <param name="itemName">The name of the item in the table.</param>
    public void EquipItem(string tableName, string itemName)
    {
        if (String.IsNullOrEmpty(itemName))
            return;

        //look in the table for the item and get its record
        AvatarVisualsSchema itemRecord = DataBundleRuntime.Instance.InitializeRecord<AvatarVisualsSchema>(tableName, itemName);                

        //now update the model with the selected item
        EquipItem(itemRecord);
    }
    

    /// <summary>
    /// This equips a given item.  Item is specified by its key.
    /// </summary>
    /// <param name="key">A primary key specifiing the item to be equipped</param>
    public void EquipItem(string key)
    {
        if (String.IsNullOrEmpty(key))
            return;

        //look in the table for the item and get its record
        AvatarVisualsSchema itemRecord = DataBundleRuntime.Instance.InitializeRecord<AvatarVisualsSchema>(key);

        //now update the model with the selected item
        EquipItem(itemRecord);
    }

    /// <summary>
    /// This equips a given item which is passed as a record.
    /// </summary>
    /// <param name="itemRecord">The record containing the item to be equipped</param>
    public void EquipItem(ObjectBaseVisuals itemRecord)
    {
        if (itemRecord != null)
        {
            UpdateItem(itemRecord, 1);
        }
        else
        {
            Debug.Log("itemRecord = null");
        }
    }

    public bool isBuiltAndVisible
    {
        get
        {
            return true;
        }
    }
    public bool isBuilt
    {
        get
        {
            // for lantano this is true because we never build the avatar, it already exists
            // in the prefab
            return true;    
        } 
    }
    public bool isDoneLoading
    {
        get
        {
            return true;     
        }
    }
    public bool hasAnimations
    {
        get
        {
            // Slot 0 is filled by both menu and full loads, so this becomes true after any
            // successful table load.
            return (animations[0] == null) ? false : true;
        }
    }
    public bool hasLoadedAnimations
    {

        get
        {
			if(IsAvatarTransformSafe() && IsAnimationPlayerSafe() && animationPlayer.GetClipCount() > 0)
			{
				return true;
			}

			return false;
        }

    }
    public bool isPlayingAnimation
    {
        get
        {
            
            // already playing an animation, no reason to check...
            if (playingAnim)
                return true;
            
            // check to see if the avatar is playing an animation
            // if so, appropriate flags get set so future calls do not
            // need to do the same checks
            if (IsAvatarTransformSafe() && IsAnimationPlayerSafe() && animationPlayer.isPlaying)
            {
                // Latched like isPlayingAnimationFromSet; only loadAnimations resets playingAnim
                // to false.
                playingAnim = true;
                return true;
            }

            // no animations playing
            return false;
        }

    }
    public bool isPlayingAnimationFromSet
    {
        get
        {

            // already playing an animation, no reason to check...
            if (playingAnim)
                return true;

            // check to see if the avatar is playing an animation
            // if so, appropriate flags get set so future calls do not
            // need to do the same checks
            if (IsAvatarTransformSafe() && IsAnimationPlayerSafe() && animationPlayer.isPlaying)
            {
                for (int i = 0; i < (int)AvatarAnimationEnum.COUNT; i++)
                {
                    if (animationPlayer.IsPlaying(getAnimationName((AvatarAnimationEnum)i)))
                    {
                        // In combat, any set animation except index 20 counts as playing; in the
                        // menu only index 20 counts.
                        if (!inMenu && i != (int)AvatarAnimationEnum.portrait_idle ||
                            inMenu && i == (int)AvatarAnimationEnum.portrait_idle)
                        {
                            // Latched: once true, later calls return early without checking, until
                            // loadAnimations clears playingAnim.
                            playingAnim = true;
                            return true;
                        }
                    }
                }
            }

            // no animations playing
            return false;
        }

    }
    //THE FOLLOWING ARE ALL THE FUNCTIONS THAT DO THE ACTUAL PIECE BUILDING.

    // Update an item given the new item and a new alpha value.
    private void UpdateItem(ObjectBaseVisuals vis, float alphaOverride)
    {
		if(vis == null)
			return; // No item to update

        //ensure the models are built
        if (ActualModelTableKey.GetLength(0) == 0)
            ActualModelTableKey = new string[(int)AvatarSlot.NUM];

        if (vis.GetSlot(0) == AvatarSlot.Num_BodyParts)
        {
            // Equipping a weapon of the category already shown skips the animation reload; the
            // new weapon model is still attached below.
            if (!(currentGunCategory != GunAnimationCategory.NOT_A_GUN && currentGunCategory == vis.GetAnimationCategory()))
            {
                currentGunCategory = vis.GetAnimationCategory();

                // The category's enum name becomes WeaponCategory, so it is part of the animation set
                // key.
                loadAnimationsWithWeapon(vis.GetAnimationCategory().ToString());
            }
        }

		// With no primary model the slot is emptied. setMeshContent then refuses the null model,
		// but the name is still recorded.
		if(!vis.HasModel(0))
		{
            removePiecesBySlot(vis.GetSlot(0));
		}
		ActualModelTableKey[(int)vis.GetSlot(0)] = vis.GetName();
		setMeshContent(vis.GetSlot(0), vis.GetModel(0), vis.GetScale(0));
        ActiveClothes[(int)vis.GetSlot(0)] = vis;

        // One record can fill up to three slots. Every slot it fills points back to the same
        // record and name.
        if (vis.HasModel(1))
        {
            setMeshContent(vis.GetSlot(1), vis.GetModel(1), vis.GetScale(1));
            ActiveClothes[(int)vis.GetSlot(1)] = vis;
            ActualModelTableKey[(int)vis.GetSlot(1)] = vis.GetName();
        }
		
        if (vis.HasModel(2))
        {    
            setMeshContent(vis.GetSlot(2), vis.GetModel(2), vis.GetScale(2));
            ActiveClothes[(int)vis.GetSlot(2)] = vis;
            ActualModelTableKey[(int)vis.GetSlot(2)] = vis.GetName();
        }
        
    }	
    
    /**
     * Sets the content of a specified avatar mesh slot
     * 
     * @param slot - the slot where the mesh will be attached
     * @param pieceResource - the object resource to be attached
     * @return - whether or not setMesh was successful
     */
    public bool setMeshContent(AvatarSlot slot, GameObject pieceResource, float scale)
    {
        //Set Mesh
        if ((int)slot >= (int)AvatarSlot.NUM || pieceResource == null)
            return false;

        return setMesh(slot, pieceResource, scale);
    }
    
    /**
     * Sets the content of a specified avatar mesh slot
     * 
     * @param slot - the slot where the mesh will be attached
     * @param pieceResourcePath - the path where the object resource may be found
     * @return - whether or not setMesh was successful
     */
    public bool setMesh(AvatarSlot slot, string pieceResourcePath, float scale)
    {
        //Set Mesh
        if ((int)slot >= (int)AvatarSlot.NUM || pieceResourcePath.Length == 0)
            return false;

        // The path is relative to a Resources folder; an asset that is missing or not a GameObject
        // returns false.
        GameObject mesh = Resources.Load(pieceResourcePath) as GameObject;
        if (mesh == null)
            return false; //Mesh does not exist.

        return setMesh(slot, mesh, scale);
    }
    
    /**
     * Sets the content of a specified avatar mesh slot
     * 
     * @param slot - the slot where the mesh will be attached
     * @param resource - the object resource to be attached
     * @return - whether or not setMesh was successful
     */
    private bool setMesh(AvatarSlot slot, GameObject resource, float scale)
    {        
        // Unity's overloaded == makes this true once the component has been destroyed.
        if (this == null)
            return false;
        
        //Remove pieces in slot.
        this.removePiecesBySlot(slot);        
        
        if (resource == null)
            return false;

        //Clone the object - so everything doesn't overlap.   
        GameObject mesh = Instantiate(resource) as GameObject;
        
        //Grab a listing of all the skinned mesh renderers.
        SkinnedMeshRenderer[] smrs = mesh.GetComponentsInChildren<SkinnedMeshRenderer>();
        if (smrs.GetLength(0) > 0)
        {
            this.processSkinnedMesh(slot,avatarSkeleton, mesh);
        }

        MeshRenderer[] mrs = mesh.GetComponentsInChildren<MeshRenderer>();
        if (mrs.GetLength(0) > 0)
        {
            this.attachMesh(slot,avatarSkeleton, mesh, scale);
        }

        return true;
    }
    
	private void processSkinnedMesh(AvatarSlot slot, GameObject rootObj, GameObject childObj)
    {
        if (rootObj == null)
        {
            return;
        }
        if (childObj == null)
        {
            return;
        }
        
        //Now we want to set the child to match the root's settings
        childObj.transform.parent = rootObj.transform;
        childObj.transform.localScale = Vector3.one;
        childObj.transform.localPosition = Vector3.zero;
        childObj.transform.localRotation = Quaternion.identity;
        
        //Handle the issue of separate layers per body
        childObj.layer = rootObj.layer;

        //Setup the metadata
        AvatarPieceMetadata meta = childObj.AddComponent<AvatarPieceMetadata>();
        meta.mSlot = slot;
        
        //Get all the skinned mesh items.
        SkinnedMeshRenderer[] childSMRs = childObj.GetComponentsInChildren<SkinnedMeshRenderer>();
        
        //Reset it's bones
        foreach (SkinnedMeshRenderer childSMR in childSMRs)
        {
            Transform[] newBones = new Transform[childSMR.bones.Length];
            for(int t = 0; t < childSMR.bones.Length; t++)
            {
                // Rebinds each bone by exact name to the shared skeleton, so the piece deforms
                // with it. A bone name that isn't found becomes null.
                newBones[t] = findChildByName(childSMR.bones[t].name, rootObj.transform);
            }
            childSMR.bones = newBones;
            
            //Set the child SMR's layer
            childSMR.gameObject.layer = rootObj.layer; // Set the layer to the root layer      
            // Keeps skinned bounds updated while offscreen, so an animated piece is not culled by
            // stale bounds.
            childSMR.updateWhenOffscreen = true;
        }
        
        //Update material alphas
        setAllMaterialAlpha(currentAlpha);
    }
    
    private void attachMesh(AvatarSlot slot, GameObject rootObj, GameObject childObj, float scale)
    {

        if (rootObj == null)
        {
            return;
        }
        if (childObj == null)
        {
            return;
        }

        //Find the attachment point
        Transform attachPoint = mSkeletonData.getAttachPoint(slot);

        // setAttachPoint stores null when the bone isn't found, so such slots attach to the
        // skeleton root.
        if (attachPoint == null)
        {
            //No attachment point in root was found, we'll just use the root itself.
            attachPoint = rootObj.transform;
        }

        // Scales below 0.001, including zero and negatives, are treated as 1. The same value is
        // passed to the shader as _CodeScale.
        if (scale < .001f)
        {
            scale = 1;
        }
        
        //Now we want to set the child to match the transform
        childObj.transform.parent = attachPoint;
        childObj.transform.localPosition = Vector3.zero;
        childObj.transform.localRotation = Quaternion.identity;
        childObj.transform.localScale = Vector3.one * scale;
   
        //Handle the issue of separate layers per body
        childObj.layer = rootObj.layer;
        
        //Setup the metadata
        AvatarPieceMetadata meta = childObj.AddComponent<AvatarPieceMetadata>();
        meta.mSlot = slot;

        //Get all the mesh filters.
        MeshRenderer[] childRenderers = childObj.GetComponentsInChildren<MeshRenderer>();
        
        //Reset it's bones
        foreach (MeshRenderer childRenderer in childRenderers)
        {

            //Set the child renderer's layer
            childRenderer.gameObject.layer = rootObj.layer; // Set the layer to the root layer   
            Material[] attachMaterials = childRenderer.materials;
            foreach(Material mat in attachMaterials)
            {
                mat.SetFloat("_CodeScale", scale);
            }
        }
        
        //Update material alpha
        setAllMaterialAlpha(currentAlpha);
    }

    public void removePiecesBySlot(AvatarSlot slot)
    {
        List<GameObject> matches = getPiecesBySlot(slot);
     
        foreach (GameObject go in matches)
        {
            ObjectUtils.DestroyImmediate(go);
        }       
    }

    private List<GameObject> getPiecesBySlot(AvatarSlot slot)
    {
        List<GameObject> matches = new List<GameObject>();
                
        if (this == null)
        {
            return matches;
        }

        if (gameObject != null)
        {
            // true includes inactive children, so disabled pieces are still found and removed.
            AvatarPieceMetadata[] metas = gameObject.GetComponentsInChildren<AvatarPieceMetadata>(true);
            if (metas != null && metas.GetLength(0) > 0)
            {
                foreach (AvatarPieceMetadata meta in metas)
                {
                    if (meta == null)
                    {
                        continue;
                    }
                    
                    if (meta.mSlot == slot)
                    {
                        matches.Add(meta.gameObject);
                    }
                }
            }
        }
        return matches;
    }
    
    private Transform findChildByName(string findName, Transform rootObj)
    {
        return findChildByName(findName, rootObj, false);
    }

    private Transform findChildByName(string findName, Transform rootObj, bool useStartsWith)
    {
        Transform child = null;
        // This is a pre-order depth-first search where the first match wins. Each node is checked
        // for an exact name before the case-insensitive prefix test.
        if (rootObj.name == findName)
        {
            return rootObj.transform;
        }

        if (useStartsWith && rootObj.name.ToLower().StartsWith(findName.ToLower()))
        {
            return rootObj.transform;            
        }
                
        foreach (Transform subTrans in rootObj)
        {
            child = findChildByName(findName, subTrans, useStartsWith);
            if (child)
                return child;
        }
        return null;
    }
       
    public void setAttachPoint(AvatarSlot slot, string boneName)
    {
        // This uses an exact bone name, searched from this object's root.
        mSkeletonData.setAttachPoint(slot, findChildByName(boneName, gameObject.transform));
    }

    public void setAllMaterialAlpha(float alpha)
    {
        
        // This sets the opacity of the materials to something between 0 and 1, which
        // controls how opaque or transparent the model is, where 0 is completely transparent 
        // and 1 is completely opaque
		currentAlpha = alpha;
		Renderer[] childRenderers = gameObject.GetComponentsInChildren<Renderer>();
		foreach(Renderer renderer in childRenderers)
		{
			if (renderer != null)
			{

                
				// Reading renderer.materials gives each renderer its own material instances; this
				// changes every child renderer, the weapon included.
				Material[] mats = renderer.materials;
				foreach(Material mat in mats)
				{
					mat.SetFloat("_AlphaOverride", currentAlpha);
				}
			}
		}
    }

    /// <summary>
    /// ensures the the animation player is found (the first time this is called) and then safe to use afterward
    /// </summary>
    private bool IsAnimationPlayerSafe()
    {
        if (animationPlayer == null)
        {
            // Expects avatarTransform to be set already. Most callers here check
            // IsAvatarTransformSafe first.
            animationPlayer = avatarTransform.GetComponentInChildren<Animation>();
        }
        return (animationPlayer != null);
    }


    private class SkeletonData
    {
        private Transform[] attachPoints;

        public SkeletonData()
        {
            attachPoints = new Transform[(int)AvatarSlot.NUM];
        }

        public void setAttachPoint(AvatarSlot slot, Transform transform)
        {
            // Slots 11 and up are ignored on set and return null on get.
            if ((int)slot < (int)AvatarSlot.NUM)
                attachPoints[(int)slot] = transform;
        }

        public Transform getAttachPoint(AvatarSlot slot)
        {
            if ((int)slot < (int)AvatarSlot.NUM)
                return attachPoints[(int)slot];
            return null;
        }
    }

    // portrait slots, used for portrait support
    internal static AvatarSlot[] portraitFields = {};
}
