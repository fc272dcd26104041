/*
 * Tints every renderer under a game object by lerping its _Color from the original to the target
 * color, using the interpolant of a FadeInOutEvent that is advanced on each update.
 */
using UnityEngine;

public class DiffuseFadeInOutShaderEvent : ShaderEvent
{
    private enum FadeState
    {
        eFadeIn,
        eHold,
        eFadeOut
    }

    private Color mOriginalColor;
    private Color mTargetColor;
    private Color mCurrentColor;
    private FadeInOutEvent mFadeEvent;

    public DiffuseFadeInOutShaderEvent(GameObject obj, Color originalColor, Color targetColor, float fadeInTime, float holdTime, float fadeOutTime) : base(obj)
    {
        mOriginalColor = originalColor;
        mTargetColor = targetColor;
        mFadeEvent = new FadeInOutEvent(fadeInTime, holdTime, fadeOutTime);
    }

    public override void update()
    {
        base.update();

        mFadeEvent.update();

        // Once the fade event completes or the base class sets shouldDie, no color is written, so
        // the renderers keep the last lerped color.
        if (shouldDie || mFadeEvent.isComplete)
        {
            return;
        }

        mCurrentColor = Color.Lerp(mOriginalColor, mTargetColor, mFadeEvent.interpolant);

        Renderer[] renderers = ((GameObject)mObj.Target).GetComponentsInChildren<Renderer>();
        foreach (Renderer renderer in renderers)
        {
            renderer.material.SetColor("_Color", mCurrentColor);
        }
    }
}
