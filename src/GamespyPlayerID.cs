/*
 * Wraps an integer GameSpy player id in a value type, where 0 marks an unset id. Equality, hashing
 * and the == and != operators compare only the integer, and ToIntArray copies a list's ids into a
 * plain int array in the same order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Gamespy.Common;

public struct GamespyPlayerID
{
	public int id;
	
	public GamespyPlayerID(int id)
	{
		this.id = id;
	}
	
	
	public bool IsValid()
	{
		return id != 0;
	}
	
	public override string ToString()
	{
		return id.ToString();
	}

    public override bool Equals(object obj)
    {
        // Null or any non-GamespyPlayerID argument throws instead of returning false.
        if (obj == null || obj.GetType() != typeof(GamespyPlayerID ) )
        {
            throw new Exception("Supplied object MUST be a GamespyPlayerID");
        }

        return ( (GamespyPlayerID) obj).id == id;
    }

    public override int GetHashCode()
    {
        return id;
    }

    public static int[] ToIntArray( List<GamespyPlayerID> list )
    {
        int[] returnArray = new int[ list.Count ];
        for ( int i = 0 ; i < list.Count ; i++ )
        {
            returnArray[ i ] = list[ i ].id;
        }

        return returnArray;

    }

    public static bool operator==( GamespyPlayerID a , GamespyPlayerID b )
    {
        return a.id == b.id;
    }

    public static bool operator!=( GamespyPlayerID a , GamespyPlayerID b )
    {
        return a.id != b.id;
    }
}
