/*
 * Keeps the alert screen's string values, one slot per FieldName, each with a ready flag, plus an
 * enemy-shooting flag. SetField and SetShootingEnabled send Unity NetworkView RPCs to other peers
 * only, so the caller's own copy does not change. On the receiving peer, the RPC handler stores
 * the value and marks its slot ready. SetFieldLocal calls that handler directly, with the same
 * effect and no network traffic. Awake must run before any other call, because it sizes the arrays
 * and fetches the NetworkView.
 */
using System;
using UnityEngine;

public class AlertScreenData : MonoBehaviour
{
    #region Enums
    public enum FieldName
    {
        EquippedGun,
        EquippedConsumable,

        EnemyEquippedGun,
        EnemyEquippedConsumable,
    }

    public enum EShootoutLaunchedFrom
    {
        None = 0,
        QuickMatch_MainMenu,
        QuickMatch_Lineup,
        Lineup,
        HitList,
        Challenged,
        QuickMatch_Results
    }
    #endregion Enums

    #region Properties
    public static EShootoutLaunchedFrom ShootoutLaunchedFromLocation = EShootoutLaunchedFrom.None;
    public bool EnemyShootingEnabled { get; set; }
    #endregion Properties

    #region Private Fields
    private NetworkView globalNetworkView;
    private string[] field;
    private bool[] ready;
    #endregion Private Fields

    #region MonoBehaviour APIs
    // Use this for initialization
    void Awake()
    {
        // The array size follows the enum, so adding a FieldName value adds a slot. The four
        // values give four slots.
        int numFields = Enum.GetNames( typeof(FieldName) ).Length;
        field = new string[numFields];
        ready = new bool[numFields];

        globalNetworkView = gameObject.GetComponent<NetworkView>();
    }
    #endregion MonoBehaviour APIs

    #region Public API
    public void Reset()
    {
        EnemyShootingEnabled = false;
        int numFields = Enum.GetNames( typeof(FieldName) ).Length;
        // Only the flags are cleared. Old strings stay in field, and GetField keeps returning them
        // until they are overwritten.
        ready = new bool[numFields];
    }

    /**
     * returns true if all fields have been set
     */
    public bool Ready()
    {
        // True only when every slot has been set since Awake or the last Reset. For example,
        // setting three of the four slots leaves it false.
        foreach( bool b in ready )
        {
            if( !b )
            {
                return false;
            }
        }

        return true;
    }

    public string GetField( FieldName fieldName )
    {
        return field[(int)fieldName];
    }

    public void SetField( FieldName fieldName, string val )
    {
        globalNetworkView.RPC( "AlertScreenDataSetFieldInternal", RPCMode.Others, (int)fieldName, val );
    }

    // Use this when you want to set the data in a "loopback" manner where the data doesnt
    // need to be sent over the net, but you still need to match the behavior
    public void SetFieldLocal( FieldName fieldName, string val )
    {
        AlertScreenDataSetFieldInternal( (int)fieldName, val );
    }

    public void SetShootingEnabled()
    {
        globalNetworkView.RPC( "SetEnemyShootingEnabledInternal", RPCMode.Others);
    }
    #endregion Public API

    #region RPCs
    [RPC]
    void AlertScreenDataSetFieldInternal( int fieldName, string val )
    {
        // Indexes outside the arrays, such as a bad value from a remote peer, are dropped without
        // storing anything.
        if( fieldName < 0 || fieldName >= field.Length || fieldName >= ready.Length )
        {
            return;
        }

        field[fieldName] = val;
        ready[fieldName] = true;
    }

    [RPC]
    void SetEnemyShootingEnabledInternal( )
    {
        EnemyShootingEnabled = true;
    }
    #endregion RPCs
}
