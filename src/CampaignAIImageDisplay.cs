/*
 * Shows a boss image texture on a sprite for a campaign fight. SetFightData hides the sprite,
 * reads the boss texture from the map story sequencer's context, then shows it. OnEnable, when
 * UseCurrentFightData is set, takes the fight from the combat context manager; otherwise it hides
 * the sprite. The fight data only gates the display and no field of it is read.
 */
using UnityEngine;

public class CampaignAIImageDisplay : CampaignDisplay
{
    public GluiSprite Sprite;
    
    public bool UseCurrentFightData = true;
    
    /// <summary>
    /// Fight info to draw the image from
    /// </summary>
    private LocationSchema mFightData;
    
    private Texture2D mTexture;
    
    /// <summary>
    /// Initialize the campaign AI image from data
    /// </summary>
    /// <param name="fightData">the location schema to initialize with</param>
    public override void SetFightData(LocationSchema fightData)
    {
        mFightData = fightData;

        ResetSprite();
        
        // The texture is read again on every SetFightData call; until the first call mTexture
        // stays null and Setup shows nothing.
        mTexture = Singleton<MapStorySequencer>.Instance.mContextInformation.BossImageTexture;
        
        Setup(mFightData);
    }
    
    private void OnEnable()
    {
        if (Sprite == null)
        {
            return;
        }
        
        // Only use the data set if set
        if (UseCurrentFightData == false)
        {
            ResetSprite();
            return;
        }

        if (Singleton<CombatContextManager>.Exists == false || Singleton<CombatContextManager>.Instance.CurrentFightData == null)
        {
            return;
        }

        mFightData = Singleton<CombatContextManager>.Instance.CurrentFightData.fightRecord;

        if (mFightData == null)
        {
            return;
        }

        Setup(mFightData);
    }

    private void Setup(LocationSchema fightData)
    {
        // A missing texture leaves the sprite's visibility as it was: hidden after SetFightData,
        // unchanged after OnEnable.
        if (Sprite == null || fightData == null || mTexture == null)
        {
            return;
        }

        Sprite.Visible = true;
        Sprite.Texture = mTexture;
    }

    private void ResetSprite()
    {
        Sprite.Visible = false;
    }

    private void OnDisable()
    {
        // Cleared so the next enable reads the current fight again.
        mFightData = null;
    }
}
