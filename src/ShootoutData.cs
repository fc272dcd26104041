/*
 * Holds shootout session state: the game mode, whether the opponent is ready, and the local and
 * opponent sync times. All four are plain get/set properties without validation. Access goes
 * through the lazy static instance property. It first reuses the cached component, then searches
 * the scene, and only then creates a new object kept across scene loads.
 */
using UnityEngine;
using System;

public class ShootoutData : MonoBehaviour
{
    #region Private Fields
    private bool otherPlayerReadyToPlay = false;
    private EGameModeType currentGameMode = EGameModeType.SPSingle;
    /// <summary>
    /// Both sync times stay at DateTime.MinValue until something assigns them.
    /// </summary>
    private DateTime syncTime = DateTime.MinValue;
    private DateTime opponentSyncTime = DateTime.MinValue;
    #endregion Private Fields

    #region Properties
    public EGameModeType GameModeType
    {
        get
        {
            return currentGameMode;
        }
        set
        {
            currentGameMode = value;
        }
    }
    
    public bool OtherPlayerReadyToPlay
    {
        get
        {
            return otherPlayerReadyToPlay;
        }
        set
        {
            otherPlayerReadyToPlay = value;
        }
    }
    
    public DateTime SyncTime
    {
        get
        {
            return syncTime;
        }
        set
        {
            syncTime = value;
        }
    }

    public DateTime OpponentSyncTime
    {
        get
        {
            return opponentSyncTime;
        }
        set
        {
            opponentSyncTime = value;
        }
    }
    #endregion Properties

    private static ShootoutData sInstance = null;

    public static ShootoutData instance
    {
        get 
        {
            // Unity's overloaded equality makes a destroyed cached component compare equal to
            // null, which triggers a new search.
            if( sInstance == null )
            {
                sInstance = (ShootoutData)FindObjectOfType(typeof(ShootoutData));
            }
            
            if(sInstance == null)
            {
                GameObject go = new GameObject("ShootoutData");
                sInstance = (ShootoutData)go.AddComponent(typeof(ShootoutData));
                // Only an object created here is marked to survive scene loads. An instance found
                // in the scene keeps its own lifetime.
                DontDestroyOnLoad(go);
            }
            
            return sInstance;
        }
    }
}
