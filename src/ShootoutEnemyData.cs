using System;
using UnityEngine;

/// <summary>
/// Holds opponent stats as strings sent over a NetworkView. The arrays are indexed by FieldName,
/// whose members must stay 0 to n-1.
/// </summary>
public class ShootoutEnemyData : MonoBehaviour
{
    #region Enums
    public enum FieldName
    {
        Bounty,
        GamespyPlayerID,
        Name,
        
        TotalHPBonus,
        TotalSpeedBonus,
        TotalLuck,
        Level,
        
        GlickoRating,
        GlickoRatingDeviation,
        
        AnalyticsString,
        KillstreakLife,
    }
    #endregion Enums

    #region Private Fields
    private NetworkView globalNetworkView;
    private string[] field;
    private bool[] ready;
    /// <summary>
    /// Starts true, and Reset sets it to false until the opponent reports its level loaded.
    /// </summary>
    private bool levelLoaded = true;
    #endregion Private Fields

    #region MonoBehaviour APIs
    // Use this for initialization
    void Awake()
    {
        int numFields = Enum.GetNames( typeof(FieldName) ).Length;
        field = new string[numFields];
        ready = new bool[numFields];

        globalNetworkView = gameObject.GetComponent<NetworkView>();
    }
    #endregion MonoBehaviour APIs

    #region Public API
    public void Reset()
    {
        // Only the ready flags and levelLoaded are reset. Field strings keep their last values.
        int numFields = Enum.GetNames( typeof(FieldName) ).Length;
        ready = new bool[numFields];
        levelLoaded = false;
    }

    /**
     * returns true if all fields have been set
     */
    public bool Ready()
    {
        // Ready can be called before Awake has allocated the flags; it reports false in that case.
        if( ready != null )
        {
            foreach( bool fieldReady in ready )
            {
                if( !fieldReady )
                {
                    return false;
                }
            }
            
            return true;
        }
        else
        {
            return false;
        }
    }

    public bool LevelLoaded()
    {
        return levelLoaded;
    }

    public string GetField( FieldName fieldName )
    {
        return field[(int)fieldName];
    }

    public void SetField( FieldName fieldName, string val )
    {
        // The value goes to the other peers only. The local arrays are unchanged.
        globalNetworkView.RPC( "ShootoutEnemyDataSetFieldInternal", RPCMode.Others, (int)fieldName, val );
    }
    
    // Use this when you want to set the data in a "loopback" manner where the data doesnt
    // need to be sent over the net, but you still need to match the behavior
    public void SetFieldLocal( FieldName fieldName, string val )
    {
        ShootoutEnemyDataSetFieldInternal( (int)fieldName, val );
    }
    
    public void SetLevelLoaded()
    {
        // Sets levelLoaded on the remote side only; this instance's flag is untouched.
        globalNetworkView.RPC( "SetLevelLoadedInternal", RPCMode.Others );
    }
    #endregion Public API
    
    #region RPCs
    [RPC]
    void ShootoutEnemyDataSetFieldInternal( int fieldName, string val )
    {
        // The index can arrive over the network, so out-of-range values are ignored.
        if( fieldName < 0 || fieldName >= field.Length || fieldName >= ready.Length )
        {
            return;
        }

        field[fieldName] = val;
        ready[fieldName] = true;
    }
    
    [RPC]
    void SetLevelLoadedInternal( )
    {
        Debug.Log( "SetLevelLoadedInternal" );
        levelLoaded = true;
    }
    #endregion RPCs
}
