/*
 * Makes all renderers under a target object glow and pulse by writing two float shader properties
 * every update. A four-state machine (fade in, hold in, fade out, hold out) decides whether the
 * pulse interpolant follows an eased ping-pong timer or is forced to zero. The values of two
 * OneWayFadeEvents are multiplied into the result so the glow ramps on and off. Enable and Disable
 * only change the state; the owner must call update each frame.
 */
using UnityEngine;

// GunGlowEvent uses some global layer events on the shaders on a model.

public class GunGlowEvent : ShaderEvent
{
    // The property in the material where the alpha of the effect is set.
    private string mShaderFadeProperty = null ;
    
    // The property in the material where the scale of the effect is set.
    private string mShaderScaleProperty = null ;
    
    // The current time in the animated glow loop.
    private float mCurrentTime = 0 ;
    
    // How long the period lasts.
    private float mPeriodLength = 0 ;

    // Constant max speed in pulse
    private float animSpeedMax;

    // Current Interpolant Value
    private float Interpolant = 0;

    /// <summary>
    /// Speed multiplier for the timer, set by SetPeriodLengthInterplant. It starts at 0, so the
    /// pulse timer does not advance until that method is called.
    /// </summary>
    private float animSpeed;
    
    private float mMinFadeValue = 0 ;
    private float mMaxFadeValue = 255 ;
    private float mCurrentFadeValue = 0 ;
    
    private float mMinScaleValue = 0 ;
    private float mMaxScaleValue = 255 ;
    private float mCurrentScaleValue = 0 ;
    
    // Fade in.
    private OneWayFadeEvent mFadeIn = null ;

    // FadeOut time.
    private OneWayFadeEvent mFadeOut = null ;
    
    private enum FadeState
    {
        eFadeIn = 0,
        eHoldIn,
        eFadeOut,
        eHoldOut,
    } ;
    
    // Current state we are cycling through.
    private FadeState state = FadeState.eHoldOut ;

    // Bounce direction ( in or out )
    private float pingPongDirection = 1.0f;

    // constructor
    public GunGlowEvent( GameObject obj, string fadeProperty, string scaleProperty, 
                         float MinFadeValue, float MaxFadeValue, 
                         float MinScaleValue, float MaxScaleValue,   
                         float fadeTime, float pulsePeriodBegin, float pulsePeriodEnd ) : base( obj )
    {
        state = FadeState.eHoldOut ;
        
        // The timer runs from 0 up to this half period and back, so at speed 1 a full up-and-down
        // pulse takes pulsePeriodBegin. For example, begin 2 gives a half period of 1.
        mPeriodLength = pulsePeriodBegin * 0.5f ;

        float pulsePeriodEndHalf = pulsePeriodEnd * 0.5f;
        // Speed that shrinks the pulse to pulsePeriodEnd. For example, begin 2 and end 1 give a
        // half period of 1, an end half of 0.5 and a maximum speed of 2.
        animSpeedMax = mPeriodLength / pulsePeriodEndHalf;

        mShaderFadeProperty = fadeProperty ;
        mShaderScaleProperty = scaleProperty ;
        
        mMinFadeValue = MinFadeValue ;
        mMaxFadeValue = MaxFadeValue ;
        
        mMinScaleValue = MinScaleValue ;
        mMaxScaleValue = MaxScaleValue ;
        
        mFadeIn = new OneWayFadeEvent( fadeTime, 0.0f, 1.0f ) ;
        mFadeOut = new OneWayFadeEvent( fadeTime, 1.0f, 0.0f ) ;
    }
    
    // The cycle time of the pulse
    public float PeriodLength
    {
        get { return mPeriodLength ; }
    }

    public void SetPeriodLengthInterplant(float i)
    {
        // Linear blend from speed 1 at i = 0 to animSpeedMax at i = 1. With animSpeedMax 2, i =
        // 0.5 gives 1.5.
        animSpeed = 1.0f - i + animSpeedMax * i;
    }

    // Turn the effect on.
    public void Enable()
    {
        // Calling Enable while already fading in or holding does not restart the fade.
        if( state == FadeState.eHoldIn || state == FadeState.eFadeIn )
           return ;
        
        // Both fades are reset because update multiplies their values. Otherwise a fade-out left
        // over from an earlier Disable would keep scaling the result.
        mFadeIn.Reset() ;
        mFadeOut.Reset() ;
        
        // Start the fadein
        state = FadeState.eFadeIn ;
    }
    
    // Turn the effect off.
    public void Disable()
    {
        if( state == FadeState.eHoldOut || state == FadeState.eFadeOut )
           return ;
        
        // Only the fade-out restarts. If this is called mid fade-in, the fade-in value stays where
        // it was, and the product fades down from there.
        mFadeOut.Reset() ;
        
        state = FadeState.eFadeOut ;
    }
    
    public override void update()
    {
        base.update() ;
        
        // shouldDie comes from the base update. Once it is set, no shader values are written.
        if( shouldDie == true )
           return ; 
        
        mCurrentTime += Time.deltaTime * pingPongDirection * animSpeed;

        // The timer clamps and reverses at both ends. For example, with a period of 1, at 0.95
        // plus a step of 0.1 it clamps to 1 and starts counting down.
        if( mCurrentTime > PeriodLength )
        {
           mCurrentTime = PeriodLength ;
           pingPongDirection = -1f;
        }
        
        if( mCurrentTime < 0 )
        {
           mCurrentTime = 0 ;
           pingPongDirection = 1f;
        }

        switch( state )
        {
            case FadeState.eFadeIn:
                {
                    updateFadeIn() ;
                    break;
                }
            case FadeState.eFadeOut:
                {
                    updateFadeOut() ;
                    break ;
                }
            case FadeState.eHoldIn:
                {
                    UpdatePulse() ;
                    break ;
                }
            case FadeState.eHoldOut:
                {
                    MakeSureEffecctIsNotVisible();
                    break ;
                }
        }
        

        float valueScaleFadeInOut = mFadeIn.Value * mFadeOut.Value ;
       
        // For example, min 0, max 255, Interpolant 0.5 and a fade product of 1 give 127.5. A
        // product of 0 gives 0, whatever the pulse.
        mCurrentFadeValue = Mathf.Lerp( mMinFadeValue, mMaxFadeValue, Interpolant) * valueScaleFadeInOut;
        mCurrentScaleValue = Mathf.Lerp( mMinScaleValue, mMaxScaleValue, Interpolant) * valueScaleFadeInOut;
        
        GameObject targetObj = (GameObject)mObj.Target ;
        if( targetObj != null )
        {
            Renderer[] rendArray =  targetObj.GetComponentsInChildren<Renderer>();
            foreach( Renderer rend in rendArray )
            {
                // Accessing Renderer.material gives each renderer its own material instance, so
                // the values do not change the shared material.
                rend.material.SetFloat( mShaderFadeProperty, mCurrentFadeValue ) ;
                rend.material.SetFloat( mShaderScaleProperty, mCurrentScaleValue ) ;
            }
        }
    }
    
    private void updateFadeIn()
    {
        mFadeIn.update() ;
        
        UpdatePulse() ;
        
        if( mFadeIn.isComplete == true )
        {
            state = FadeState.eHoldIn ;
        }
    }
    
    private void updateFadeOut()
    {
        mFadeOut.update() ;
        
        UpdatePulse() ;
        
        if( mFadeOut.isComplete == true )
        {
            state = FadeState.eHoldOut ;
        }
    }

    void UpdatePulse()
    {
        // The ratio runs from 0 to 1 as the timer moves through the half period, and the ease
        // curve smooths both ends.
        Interpolant = MathHelper.EaseInOutQuad( 0, 1, mCurrentTime / PeriodLength ) ;
    }

    void MakeSureEffecctIsNotVisible()
    {
        // During hold-out, the lerps return the min values, scaled by the fade product.
        Interpolant = 0;
    }
}
