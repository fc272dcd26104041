using UnityEngine;

public class SpriteAnimation : MonoBehaviour 
{
    // Here is an array of sprites to play from the first element to the last.
    public Texture2D[] animationSprite;
    
    private int nCurrentElement = 0;
    public float m_fTimeToWait;
    private float m_fCurrentFrameTime;
    Rect drawRect;
    
    private bool mDonePlaying = false;
    
    // The current frame index plus the fraction of the current frame already played.
    public float CurrentFrame
    {
        get
        {
            // Example: element 2 with 0.05 s played of a 0.1 s frame gives 2.5. A zero
            // m_fTimeToWait makes this non-finite.
            return nCurrentElement + (m_fCurrentFrameTime / m_fTimeToWait);
        }
    }

    public float NumberOfFrames
    {
        get
        {
            return animationSprite.Length;
        }
    }

    #region Built-in Unity Methods
    // Use this for initialization
    void Start() 
    {                
        if(animationSprite.Length > 0)
        {           
            float x = Screen.width / 2f;
            float y =  Screen.height / 2f;

            float halfWidth = animationSprite[0].width / 2f;
            float halfHeight = animationSprite[0].height / 2f;

            // Centred on screen and sized from the first sprite; every frame is stretched to this
            // size.
            drawRect = new Rect(x - halfWidth, y - halfHeight , animationSprite[0].width, animationSprite[0].height);
            mDonePlaying = false;
        }
    }
    
    /// <summary>
    /// At most one frame advances per Update and leftover time is dropped, so a long frame gap
    /// never skips sprites.
    /// </summary>
    void Update()
    {
        //Keep track of the time
        m_fCurrentFrameTime += Time.deltaTime;
        
        //Pass through if we are past the time to wait
        if (m_fCurrentFrameTime >= m_fTimeToWait) 
        {
            //Reset the frame time and increment the nCurrentElement
            m_fCurrentFrameTime = 0.0f;
            nCurrentElement++;
            
            if (nCurrentElement >= animationSprite.Length)
            {
                nCurrentElement = 0;
                // Playback wraps to the first sprite and keeps going; the flag only records that
                // one full pass happened.
                mDonePlaying = true;
            }
        }
    }

    public void Reset()
    {
        // mDonePlaying is not cleared here, so IsDonePlaying stays true once the first pass has
        // finished.
        nCurrentElement = 0;
        m_fCurrentFrameTime = 0.0f;
    }

    public bool IsDonePlaying()
    {
        return mDonePlaying;
    }

    void OnGUI()
    {
        // Base case to stop if we have an empty array.
        if (animationSprite.Length > 0)
        {
            GUI.depth = 1;
            
            // Keep the index of the array within range.
            if (nCurrentElement >= 0 && nCurrentElement < animationSprite.Length)
            {
                // Continue to recalculate the dimension in this time of the loop.
                float x = Screen.width / 2f;
                float y = Screen.height / 2f;

                float halfWidth = animationSprite[0].width / 2f;
                float halfHeight = animationSprite[0].height / 2f;
        
                drawRect = new Rect(x - halfWidth, y - halfHeight , animationSprite[0].width, animationSprite[0].height);
                
                // Draw the texture stretched to the rect, which has the size of the first sprite.
                GUI.DrawTexture(drawRect, animationSprite[nCurrentElement], ScaleMode.StretchToFill);
            }
            else
            {
                nCurrentElement = 0;
            }

            GUI.depth = 0;
        }
    }
    #endregion
}
