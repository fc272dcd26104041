/*
 * UI component with a text, a sprite, warning and error colors, and two buttons. Awake deactivates
 * it recursively and keeps its object across scene loads. HandleAction returns false for every
 * action. HandleLog only checks whether the component is destroyed and then returns.
 */
using UnityEngine;
using System;
using PrivetorLogger.API;

public class DebugIndicator : MonoBehaviour, IGluiActionHandler
{

    public GluiText textMessage;
    public GluiSprite background;

    public Color warningColor;
    public Color errorColor;

    public GluiStandardButtonContainer acceptButton;
    public GluiStandardButtonContainer disableButton;

    public bool HandleAction( string action, GameObject sender, System.Object data )
    {

        return false;
    }

    void Awake()
    {
        MenuUtils.TrySetActiveRecursively( this, false );
        GameObject.DontDestroyOnLoad(gameObject);
    }

    void HandleLog( string logString, string stackTrace, LogType type )
    {
        // Unity's overloaded equality makes this true once the component has been destroyed.
        if ( this == null )
        {
            return;
        }
    }
}
