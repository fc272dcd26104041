/*
 * Previews avatar animations on a test character. Start initializes the data bundles and spawns an
 * AITestCharacter at CharacterSpawnPoint from the three UID fields, and GenerateNewAI tears the
 * previous character down before building a new one. PlayAnimation selects a clip by enum name and
 * caches its AnimationState, which the length and name getters read, and Update pushes ScrubTime
 * into the character each frame while scrubbing is enabled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CharacterAnimationViewer : MonoBehaviour
{
    public string AI_UID = "100";
    public string Character_UID = "000.020.000.00";
    public string Gun_UID = "1.100.1";
    public GameObject CharacterSpawnPoint;

    public bool EnableScrub;
    public float ScrubTime;

    private GameObject mAIRootObj = null;
    private AITestCharacter mAi = null;
    public AnimationState mAnimState = null;
    public AvatarAnimationEnum mSelectedAnim = AvatarAnimationEnum.COUNT;

    void Start()
    {
        DataBundleRuntime.Initialize();
        GenerateNewAI();
    }
	
	void OnDestroy()
    {
	
	}
	
	void Update()
    {
        // Scrubbing only starts once PlayAnimation has cached a clip's state.
        if(mAnimState != null && EnableScrub)
            mAi.SetTime(ScrubTime);
	}
	
	public void GenerateNewAI()
    {
        // Shutting down first keeps at most one AI root object in the scene.
        ShutdownAI();
        SetupAI(AI_UID, Character_UID, Gun_UID);
    }

    protected void SetupAI(string strAiUID, string strCharacterUID, string strGunUID)
    { 
        mAIRootObj = new GameObject("AI");
        mAi = mAIRootObj.AddComponent<AITestCharacter>();
        mAi.Initialize(strAiUID, strCharacterUID, strGunUID, "0", null);

        // Initial placement & rotation placement.
        mAIRootObj.transform.position = CharacterSpawnPoint.transform.position;
        mAIRootObj.transform.rotation = CharacterSpawnPoint.transform.rotation;
    }

    protected void ShutdownAI()
    {
        if(mAi != null)
        {
            mAi.Shutdown();
            mAi = null;
        }
        if(mAIRootObj != null)
        {
            Destroy(mAIRootObj);
            mAIRootObj = null;
        }
    }

    public bool AIIsLoaded()
    {
        if(mAi != null)
            return true;
        return false;
    }

    public List<string> GetAnimationNameList()
    {
        string[] strNames = Enum.GetNames(typeof(AvatarAnimationEnum));
        List<string> vecList = new List<string>(strNames);
        // COUNT is the default "nothing selected" value of mSelectedAnim, not a playable clip, so
        // it is dropped from the list.
        vecList.Remove( AvatarAnimationEnum.COUNT.ToString() );
        return vecList;
    }

    public void PlayAnimation(string strAnimName)
    {
        // Enum.Parse throws on a name that is not an enum member, and mAi must already exist;
        // AIIsLoaded tells whether it does.
        mSelectedAnim = (AvatarAnimationEnum)Enum.Parse(typeof(AvatarAnimationEnum), strAnimName);
        mAi.PlayAnimation((int)mSelectedAnim);
        mAnimState = mAi.GetAnimationStateByClip((int)mSelectedAnim);
    }

    public float GetSelectedAnimTimeLength()
    {
        // -1 signals that no clip has been selected yet.
        if(mAnimState == null)
            return -1.0f;
        return mAnimState.length;
    }

    public string GetSelectedAnimName()
    {
        if(mAnimState == null)
            return string.Empty;
        return mAnimState.name;
    }

}
